/*
 * Builds the XML for one node of a menu tree that the UI application loads in a batch. A node
 * either stands for a menu that already exists, emitting only its children with its own uid as
 * their father, or is a new menu emitted inside an add action together with its nested children.
 * AddMenuItem hangs new child nodes under a node and returns them, so deeper levels are built by
 * chaining calls. GetAsXml walks the tree recursively.
 */
namespace SBO.UI
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using SAPbouiCOM;

    public class XmlMenuItem
    {
        public XmlMenuItem(string uniqueUid, string title, int? position, string image)
            : this(uniqueUid, title, position, image, false)
        {
        }
        public XmlMenuItem(string uniqueUid, string title, int? position, string image, bool existingMenuItem)
        {
            this.UniqueUid = uniqueUid;
            this.Title = title;
            this.SubMenus = new List<XmlMenuItem>();
            this.Checked = false;
            this.Enabled = true;
            this.Position = position;
            this.Image = image;
            this.ExistingMenuItem = existingMenuItem;
        }

        internal bool ExistingMenuItem { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; }
        public string Title { get; private set; }
        public string UniqueUid { get; private set; }
        public string Image { get; set; }
        public int? Position { get; set; }

        public string GetAsXml(string fatherUid)
        {
            if (this.ExistingMenuItem)
            {
                //For existing menu items only child items must be displayed
                StringBuilder sb = new StringBuilder();
                if (SubMenus.Count != 0) foreach (XmlMenuItem subMenu in SubMenus) sb.AppendFormat(subMenu.GetAsXml(this.UniqueUid));

                return sb.ToString();
            }

            StringBuilder result = new StringBuilder();
            // A new node whose uid already exists in the application emits nothing. Because its
            // children are written inside this block, its whole subtree is skipped too, so a child
            // added under such a node is not emitted through this path.
            if (!SBO.UI.Connection.SboApplication.Menus.Exists(this.UniqueUid))
            {
                result.AppendFormat("<action type=\"add\">");
                // The title is escaped; the uid goes into attributes without escaping, so quotes,
                // ampersands or angle brackets in it make the batch invalid XML. A null Position gives an
                // empty attribute.
                result.AppendFormat(
                    "<Menu Checked=\"{0}\" Enabled=\"{1}\" FatherUID=\"{2}\" Position=\"{3}\" String=\"{4}\" Type=\"{5}\" UniqueID=\"{6}\">",
                    this.Checked ? "1" : "0",
                    this.Enabled ? "1" : "0",
                    fatherUid,
                    this.Position,
                    System.Security.SecurityElement.Escape(this.Title),
                    SubMenus.Count == 0 ? Convert.ToInt32(BoMenuType.mt_STRING) : Convert.ToInt32(BoMenuType.mt_POPUP),
                    this.UniqueUid);

                // A node with children was written with the popup type and one without with the
                // string type. The children follow inside a Menus element, each getting this uid
                // as its father.
                if (SubMenus.Count != 0)
                {
                    result.AppendFormat("<Menus>");
                    foreach (XmlMenuItem subMenu in SubMenus)
                    {
                        result.AppendFormat(subMenu.GetAsXml(UniqueUid));
                    }

                    result.AppendFormat("</Menus>");
                }
                result.AppendFormat("</Menu>");
                result.AppendFormat("</action>");
            }

            return result.ToString();
        }
        /// <summary>
        /// The list is private, so children can only be added through AddMenuItem, and it starts
        /// empty in the constructor.
        /// </summary>
        private List<XmlMenuItem> SubMenus { get; set; }

        public XmlMenuItem AddMenuItem(string menuUid, string title)
        {
            return this.AddMenuItem(menuUid, title, null, null);
        }

        public XmlMenuItem AddMenuItem(string menuUid, string title, int? position)
        {
            return AddMenuItem(menuUid, title, position, null);
        }

        public XmlMenuItem AddMenuItem(string menuUid, string title, string image)
        {
            return AddMenuItem(menuUid, title, null, image);
        }

        /// <summary>
        /// Creates a new, non-existing child and returns it. The uid is not checked against the
        /// siblings, so repeating one gives two entries.
        /// </summary>
        public XmlMenuItem AddMenuItem(string menuUid, string title, int? position, string image)
        {
            XmlMenuItem result = new XmlMenuItem(menuUid, title, position, image);
            SubMenus.Add(result);
            return result;
        }

        public override string ToString()
        {
            return string.Format("Uid: {0} - Title {1} - [Existing Menu: {2}] ", UniqueUid, Title, this.ExistingMenuItem);
        }
    }
}
