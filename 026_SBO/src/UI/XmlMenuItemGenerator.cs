/*
 * Collects the menu trees an add-on wants and sends them to the UI application in one batch. The
 * generator and both section classes share one list of root nodes. The section properties,
 * AddonMenuItemHeader and GetMenuItem put existing-menu roots into it, and callers hang new items
 * under those roots. Apply turns the whole list into one Application XML document, loads it and
 * checks the batch results. Apply empties the list, so roots must be fetched again before a later
 * Apply.
 */
namespace SBO.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using SBO.QuariFen;

    public class XmlMenuItemGenerator
    {
        private readonly List<XmlMenuItem> _menuItems;

        public XmlMenuItemGenerator(AddonData addonData)
        {
            this.AddonData = addonData;
            _menuItems = new List<XmlMenuItem>();
            // Both section objects receive this same list instance, so the roots they create are
            // seen by Apply here.
            MainMenuSections = new MainMenuSectionsClass(_menuItems);
            TopmenuSections = new TopmenuSectionsClass(_menuItems);


        }

        public AddonData AddonData { get; private set; }

        public MainMenuSectionsClass MainMenuSections { get; private set; }

        public XmlMenuItem AddonMenuItemHeader
        {
            get
            {
                // The root is looked up by uid first, so repeated reads return the same node and
                // its children collect in one place.
                XmlMenuItem menuItem = _menuItems.FirstOrDefault(x => x.UniqueUid == AddonData.ProductIdentifier);
                if (menuItem == null)
                {
                    menuItem = new XmlMenuItem(AddonData.ProductIdentifier, null, null, null, true);
                    _menuItems.Add(menuItem);
                }

                return menuItem;
            }
        }
        public TopmenuSectionsClass TopmenuSections { get; private set; }

        public void Apply()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\" ?>");
            sb.AppendFormat("<Application>");
            sb.AppendFormat("<Menus>");

            foreach (XmlMenuItem xmlMenuItem in _menuItems)
            {
                // Roots get a null father, and existing roots ignore it and pass their own uid to
                // their children.
                sb.AppendFormat(xmlMenuItem.GetAsXml(null));
            }

            sb.AppendFormat("</Menus>");
            sb.AppendFormat("</Application>");

            string batch = sb.ToString();
            _menuItems.Clear();//NOTE: if Apply is called twice, then menu items should all be added again
            SBO.UI.Connection.SboApplication.LoadBatchActions(ref batch);
            // The results come back as XML. Each error element found anywhere in it is copied in
            // brackets, so two errors give [<error .../>][<error .../>] in the exception message.
            var res = SBO.UI.Connection.SboApplication.GetLastBatchResults();
            
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(res);
            XmlNodeList errorList = doc.GetElementsByTagName("error");

             if (errorList.Count > 0)
             {
                 string errorInfo = errorList.Cast<XmlNode>().Aggregate(string.Empty, (current, error) => current + string.Format("[{0}]", error.OuterXml));
                 throw new ApplicationException("Error for last batch result: " + errorInfo);
             }
        }


        /// <summary>
        /// Unlike the section properties, this adds a new root without looking for one with the
        /// same uid, so two calls give two roots, each emitting its own children.
        /// </summary>
        public XmlMenuItem GetMenuItem(string menuUid)
        {
            XmlMenuItem menuItem = new XmlMenuItem(menuUid, null, null, null) { ExistingMenuItem = true };
            _menuItems.Add(menuItem);
            return menuItem;
        }
    }


    public class TopmenuSectionsClass
    {
        private readonly List<XmlMenuItem> _menuItems;

        public TopmenuSectionsClass(List<XmlMenuItem> menuItems)
        {
            _menuItems = menuItems;
        }

        /// <summary>
        /// Menu uid: 1024
        /// </summary>
        public XmlMenuItem Window { get { return AddExistingMenuitem("1024"); } }


        /// <summary>
        /// Finds or adds the existing-menu root for uid, so every read of Window returns the same
        /// node until Apply clears the list.
        /// </summary>
        private XmlMenuItem AddExistingMenuitem(string uid)
        {
            XmlMenuItem menuItem = _menuItems.FirstOrDefault(x => x.UniqueUid == uid);
            if (menuItem == null)
            {
                menuItem = new XmlMenuItem(uid, null, null, null, true);
                _menuItems.Add(menuItem);
            }
            return menuItem;
        }
    }


    public class MainMenuSectionsClass
    {
        private readonly List<XmlMenuItem> _menuItems;

        public MainMenuSectionsClass(List<XmlMenuItem> menuItems)
        {
            _menuItems = menuItems;
        }
        /// <summary>
        /// Menu uid: 2048
        /// </summary>
        public XmlMenuItem Sales { get { return AddExistingMenuitem("2048"); } }

        /// <summary>
        /// Menu uid: 1536
        /// </summary>
        public XmlMenuItem Financials { get { return AddExistingMenuitem("1536"); } }

        /// <summary>
        /// Menu uid: 43535
        /// </summary>
        public XmlMenuItem BusinessPartners { get { return AddExistingMenuitem("43535"); } }

        private XmlMenuItem AddExistingMenuitem(string uid)
        {
            XmlMenuItem menuItem = _menuItems.FirstOrDefault(x => x.UniqueUid == uid);
            if (menuItem == null)
            {
                menuItem = new XmlMenuItem(uid, null, null, null, true);
                _menuItems.Add(menuItem);
            }
            return menuItem;
        }
    }
}
