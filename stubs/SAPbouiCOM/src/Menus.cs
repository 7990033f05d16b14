// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the menu tree. A menu id the code
// asks for that does not exist yet is made on demand (the client's own menus are not known here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public class Menus : IEnumerable
    {
        private readonly Application _app;
        private readonly MenuItem _parent;
        private readonly List<MenuItem> _items = new List<MenuItem>();

        // Every menu in the application, by id.
        private readonly Dictionary<string, MenuItem> _all;

        internal Menus(Application app, MenuItem parent)
        {
            _app = app;
            _parent = parent;
            _all = parent == null ? new Dictionary<string, MenuItem>() : app.Menus._all;
        }

        public int Count { get { return _parent == null ? _all.Count : _items.Count; } }

        /// <summary>Menus the add-on added, and the client's own menus (numeric ids), which the client always has.</summary>
        public bool Exists(string UniqueID) { return UniqueID != null && (_all.ContainsKey(UniqueID) || (UniqueID.Length > 0 && UniqueID.All(char.IsDigit))); }

        /// <summary>By id (made on demand when unknown) or, for a sub-menu list, by position.</summary>
        public MenuItem Item(object Index)
        {
            if (Index is int i)
            {
                return _parent == null ? _all.Values.ElementAt(i) : _items[i];
            }

            string uid = Convert.ToString(Index);
            if (!_all.TryGetValue(uid, out MenuItem item))
            {
                item = new MenuItem(_app, uid, "", BoMenuType.mt_POPUP);
                _all[uid] = item;
            }

            return item;
        }

        public MenuItem Add(string UniqueID, string String, BoMenuType Type, int Position)
        {
            return AddEx(new MenuCreationParams { UniqueID = UniqueID, String = String, Type = Type, Position = Position });
        }

        /// <summary>Adds a menu; a client's own menu (numeric id) not made yet can be added too (a test or replay laying out the client's menus).</summary>
        public MenuItem AddEx(MenuCreationParams oParams)
        {
            if (_all.ContainsKey(oParams.UniqueID))
            {
                throw Error.Com("Menu " + oParams.UniqueID + " already exists");
            }

            var item = new MenuItem(_app, oParams.UniqueID, oParams.String, oParams.Type)
            {
                Enabled = oParams.Enabled, Checked = oParams.Checked, Image = oParams.Image, Parent = _parent,
            };
            _all[item.UID] = item;
            int pos = oParams.Position < 0 || oParams.Position > _items.Count ? _items.Count : oParams.Position;
            _items.Insert(pos, item);
            return item;
        }

        public void RemoveEx(string UniqueID)
        {
            if (!_all.TryGetValue(UniqueID, out MenuItem item))
            {
                throw Error.Com("Menu " + UniqueID + " not found");
            }

            Remove(item);
        }

        public void Remove(MenuItem oMenuItem)
        {
            foreach (MenuItem child in oMenuItem.SubMenus._items.ToList()) Remove(child);
            _all.Remove(oMenuItem.UID);
            if (oMenuItem.Parent != null) oMenuItem.Parent.SubMenus._items.Remove(oMenuItem);
            _items.Remove(oMenuItem);
        }

        public string GetAsXML()
        {
            var sb = new System.Text.StringBuilder("<Application><Menus><action type=\"add\">");
            foreach (MenuItem m in _parent == null ? _all.Values.Where(m => m.Parent == null) : _items) m.AppendXml(sb);
            return sb.Append("</action></Menus></Application>").ToString();
        }

        public IEnumerator GetEnumerator() { return (_parent == null ? _all.Values.ToList() : _items).GetEnumerator(); }
    }

    public class MenuItem
    {
        private readonly Application _app;
        private Menus _subMenus;

        internal MenuItem(Application app, string uid, string text, BoMenuType type)
        {
            _app = app;
            UID = uid;
            String = text;
            Type = type;
        }

        internal MenuItem Parent { get; set; }
        public string UID { get; }
        public string String { get; set; }
        public BoMenuType Type { get; }
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public string Image { get; set; } = "";
        public Menus SubMenus
        {
            get
            {
                _subMenus = _subMenus ?? new Menus(_app, this);
                // The client lists the user tables under User-Defined Windows.
                if (UID == UserTableWindow.MenuUid) UserTableWindow.AddMenus(_subMenus);
                return _subMenus;
            }
        }

        /// <summary>Chooses the menu: menu event before, then (if not stopped) after.</summary>
        public void Activate()
        {
            _app.Show("menu", UID + (string.IsNullOrEmpty(String) ? "" : " (" + String + ")"));
            if (!_app.RaiseMenuEvent(UID, true)) return;
            if (Parent?.UID == UserTableWindow.MenuUid) UserTableWindow.Open(_app, this);
            if (UID == "1281" || UID == "1282")
            {
                // The client's Find and Add menus switch the active form's mode.
                foreach (Form f in _app.Forms)
                {
                    if (f.Selected) f.Mode = UID == "1281" ? BoFormMode.fm_FIND_MODE : BoFormMode.fm_ADD_MODE;
                }
            }

            if (UID == "1283")
            {
                // The client's Remove menu removes the record shown on the active object's form.
                foreach (Form f in _app.Forms)
                {
                    if (f.Selected) f.RemoveObject();
                }
            }

            _app.RaiseMenuEvent(UID, false);
        }

        internal void AppendXml(System.Text.StringBuilder sb)
        {
            sb.AppendFormat("<Menu Checked=\"{0}\" Enabled=\"{1}\" FatherUID=\"{2}\" String=\"{3}\" Type=\"{4}\" UniqueID=\"{5}\" Image=\"{6}\"",
                Checked ? 1 : 0, Enabled ? 1 : 0, Parent?.UID ?? "", System.Security.SecurityElement.Escape(String), (int)Type, UID, Image);
            if (_subMenus == null || _subMenus.Count == 0)
            {
                sb.Append("/>");
                return;
            }

            sb.Append("><Menus><action type=\"add\">");
            foreach (MenuItem m in _subMenus) m.AppendXml(sb);
            sb.Append("</action></Menus></Menu>");
        }
    }

    public class MenuCreationParams
    {
        public string UniqueID { get; set; }
        public string String { get; set; } = "";
        public BoMenuType Type { get; set; } = BoMenuType.mt_STRING;
        public int Position { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public string Image { get; set; } = "";
    }
}
