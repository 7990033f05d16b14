// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the open forms, each with its
// items and data sources, held in memory by unique id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public class FormCreationParams
    {
        public string UniqueID { get; set; } = "";
        public string FormType { get; set; } = "";
        public string XmlData { get; set; } = "";
        public BoFormBorderStyle BorderStyle { get; set; } = BoFormBorderStyle.fbs_Fixed;
        public string ObjectType { get; set; } = "";
        public bool Modality { get; set; }
        public string PaneLevel { get; set; }
    }

    public class Forms : IEnumerable
    {
        private readonly Application _app;
        private readonly List<Form> _forms = new List<Form>();
        private int _counter;

        internal Forms(Application app) { _app = app; }

        public int Count { get { return _forms.Count; } }

        /// <summary>The form the user works in: the last one selected, opened or used.</summary>
        public Form ActiveForm
        {
            get
            {
                Form form = _forms.LastOrDefault(f => f.Selected && f.Visible) ?? _forms.LastOrDefault(f => f.Visible) ?? _forms.LastOrDefault();
                if (form == null) throw Error.Com("No active form");
                return form;
            }
        }

        public Form Item(object Index)
        {
            // A position outside the list raises an ArgumentOutOfRangeException from the list in
            // this stub, whereas the client reports a failed lookup as a COM error.
            if (Index is int i) return _forms[i];
            string uid = Convert.ToString(Index);
            Form form = _forms.FirstOrDefault(f => f.UniqueID == uid);
            if (form == null) throw Error.Com("Form - Invalid Form [" + uid + "]");
            return form;
        }

        /// <summary>The form of a type and instance count (1 = first open instance). The client's main menu form "169" always exists.</summary>
        public Form GetForm(string Type, int Count)
        {
            var matches = _forms.Where(f => f.TypeEx == Type).ToList();
            if (matches.Count == 0 && Type == "169")
            {
                Form main = Add("169", "169", BoFormBorderStyle.fbs_None);
                main.Visible = true;
                return main;
            }

            if (Count < 1 || Count > matches.Count) throw Error.Com("Form - Not found [" + Type + ", " + Count + "]");
            return matches[Count - 1];
        }

        public Form GetFormByTypeAndCount(int Type, int Count) { return GetForm(Type.ToString(), Count); }

        public Form Add(string FormType, string UniqueID = "", BoFormBorderStyle BorderStyle = BoFormBorderStyle.fbs_Fixed)
        {
            return AddEx(new FormCreationParams { FormType = FormType, UniqueID = UniqueID, BorderStyle = BorderStyle });
        }

        public Form AddEx(FormCreationParams creationPackage)
        {
            var p = creationPackage;
            string uid = p.UniqueID;
            string type = p.FormType;
            System.Xml.XmlElement xmlForm = null;
            if (!string.IsNullOrEmpty(p.XmlData))
            {
                xmlForm = BatchXml.FirstForm(p.XmlData);
                if (xmlForm != null)
                {
                    if (string.IsNullOrEmpty(uid)) uid = xmlForm.GetAttribute("uid");
                    if (string.IsNullOrEmpty(type)) type = BatchXml.Attr(xmlForm, "FormType", "type");
                }
            }

            if (string.IsNullOrEmpty(uid)) uid = "F_" + (++_counter);
            if (string.IsNullOrEmpty(type)) type = uid;
            if (_forms.Any(f => f.UniqueID == uid)) throw Error.Com("Form - Already exists [" + uid + "]");

            var form = new Form(_app, uid, type)
            {
                BorderStyle = p.BorderStyle,
                TypeCount = _forms.Count(f => f.TypeEx == type) + 1,
            };
            form.BusinessObject.Type = p.ObjectType ?? "";
            // A form for a user-defined object has the object's tables as DB data sources, as the client gives them.
            var udoTables = string.IsNullOrEmpty(form.BusinessObject.Type) ? null : Database.TryQuery(
                "SELECT TableName, 0 AS SonNum FROM OUDO WHERE Code = @c UNION ALL SELECT TableName, SonNum FROM UDO1 WHERE Code = @c ORDER BY SonNum", "@c", form.BusinessObject.Type);
            foreach (System.Data.DataRow t in udoTables?.Rows ?? new System.Data.DataTable().Rows) form.DataSources.DBDataSources.Add("@" + t[0]);
            form.Modal = p.Modality;
            _forms.Add(form);
            if (xmlForm != null) BatchXml.ApplyForm(_app, form, xmlForm);

            // A form for a business object opens in the mode its XML names (a layout cached in find mode shows the
            // defaults, as on its first opening), else as the client's object forms do: a master data object's ready
            // to find one, a document's ready to add one.
            if (!string.IsNullOrEmpty(form.BusinessObject.Type))
            {
                if (xmlForm == null || BatchXml.Attr(xmlForm, "mode") == null)
                {
                    var masterData = Database.TryQuery("SELECT 1 FROM OUDO WHERE Code = @c AND TYPE = 1", "@c", form.BusinessObject.Type)?.Rows.Count > 0;
                    form.EnterMode(masterData ? BoFormMode.fm_FIND_MODE : BoFormMode.fm_ADD_MODE, true);
                }
                else if (form.Mode == BoFormMode.fm_ADD_MODE || form.Mode == BoFormMode.fm_FIND_MODE)
                {
                    form.EnterMode(form.Mode, true);
                }
            }

            return form;
        }

        internal void Remove(Form form) { _forms.Remove(form); }

        internal void Activate(Form form)
        {
            foreach (Form f in _forms) f.Selected = false;
            form.Selected = true;
            _forms.Remove(form);
            _forms.Add(form);
        }

        internal Form Find(string uid) { return _forms.FirstOrDefault(f => f.UniqueID == uid); }

        public IEnumerator GetEnumerator() { return _forms.ToList().GetEnumerator(); }
    }

    public partial class Form
    {
        private readonly Application _app;
        private bool _visible;
        private BoFormMode _mode = BoFormMode.fm_OK_MODE;

        internal Form(Application app, string uid, string type)
        {
            _app = app;
            UniqueID = uid;
            TypeEx = type;
            Items = new Items(this);
            DataSources = new DataSource(this);
            Settings = new FormSettings();
            Menu = new Menus(app, new MenuItem(app, uid + "_MENU", "", BoMenuType.mt_POPUP));
            Window = CreateWindow();
        }

        internal Application App { get { return _app; } }

        public string UniqueID { get; }
        public string TypeEx { get; }
        public int Type { get { int.TryParse(TypeEx, out var t); return t; } }
        public int TypeCount { get; internal set; } = 1;
        public string Title { get { return _title; } set { _title = value ?? ""; PlaceWindow(); } }
        public int Left { get { return _left; } set { _left = value; PlaceWindow(); } }
        public int Top { get { return _top; } set { _top = value; PlaceWindow(); } }
        public int Width { get { return _width; } set { _width = value; PlaceWindow(); } }
        public int Height { get { return _height; } set { _height = value; PlaceWindow(); } }
        public int ClientWidth { get { return Width - 16; } set { Width = value + 16; } }
        public int ClientHeight { get { return Height - 40; } set { Height = value + 40; } }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        public BoFormBorderStyle BorderStyle { get; set; }
        public BoFormStateEnum State { get; set; }
        public int PaneLevel { get; set; }
        public string DefButton { get; set; } = "";
        public bool AutoManaged { get; set; }
        public int SupportedModes { get; set; } = -1;
        public bool Selected { get; internal set; }
        public bool Modal { get; internal set; }
        public bool IsSystem { get; internal set; }
        public bool Frozen { get; private set; }
        public string ReportType { get; set; } = "";
        public string UDFFormUID { get; set; } = "";
        public string ActiveItem { get; set; } = "";
        public int VisibleEx { get; set; }
        public bool CurrentlyInDesignNotificationMode { get { return false; } }
        public bool PlaceItemsTakingItemHeightIntoAccount { get; set; }
        public string ObjectKey { get; set; } = "";
        public Items Items { get; }
        public DataSource DataSources { get; }
        public FormSettings Settings { get; }
        public Menus Menu { get; }
        public BusinessObject BusinessObject { get; } = new BusinessObject();
        public DataBrowser DataBrowser { get; } = new DataBrowser();
        public ChooseFromListCollection ChooseFromLists { get; } = new ChooseFromListCollection();
        public List<string> DisabledMenus { get; } = new List<string>();

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value && !_visible)
                {
                    _app.OpenedForms.Add(UniqueID);
                    _app.Show("form opened", UniqueID + " (type " + TypeEx + ")" + (string.IsNullOrEmpty(Title) ? "" : " \"" + Title + "\""));
                    _app.Forms.Activate(this);
                }

                if (value != _visible) ShowWindow(value);
                _visible = value;
            }
        }

        public BoFormMode Mode
        {
            get { return _mode; }
            set
            {
                if (value != _mode && (value == BoFormMode.fm_ADD_MODE || value == BoFormMode.fm_FIND_MODE)) EnterMode(value);
                else _mode = value;
            }
        }

        /// <summary>
        /// The DB data sources of a user-defined object's tables, main table first (made when missing):
        /// the client gives the object's form one for its main table and each child table.
        /// </summary>
        internal List<DBDataSource> ObjectSources()
        {
            var sources = new List<DBDataSource>();
            if (string.IsNullOrEmpty(BusinessObject.Type)) return sources;
            var tables = Database.TryQuery("SELECT TableName, 0 AS SonNum FROM OUDO WHERE Code = @c UNION ALL SELECT TableName, SonNum FROM UDO1 WHERE Code = @c ORDER BY SonNum", "@c", BusinessObject.Type);
            foreach (System.Data.DataRow row in tables?.Rows.Cast<System.Data.DataRow>() ?? Enumerable.Empty<System.Data.DataRow>())
            {
                sources.Add(DataSources.DBDataSources.Add("@" + Convert.ToString(row[0]).TrimStart('@')));
            }

            return sources;
        }

        /// <summary>
        /// Add or find mode on an object's form: the main table holds one new record (in add mode with
        /// the fields' defaults, in find mode empty, for the values to search by), the child tables none.
        /// A window just opened in find mode shows the defaults too (<paramref name="withDefaults"/>), as the client fills them;
        /// a field still at that default is no search value.
        /// </summary>
        internal void EnterMode(BoFormMode mode, bool withDefaults = false)
        {
            _mode = mode;
            _findDefaults.Clear();
            var sources = ObjectSources();
            if (sources.Count == 0) return;
            foreach (DBDataSource source in sources) source.Clear();
            sources[0].InsertRecord(0);
            if (mode != BoFormMode.fm_ADD_MODE)
            {
                // Find mode shows every field empty (but for a new window's defaults), for the values to search by.
                foreach (Field f in sources[0].Fields.List) sources[0].SetValue(f.Name, 0, "");
                if (!withDefaults) return;
            }

            var defaults = Database.TryQuery("SELECT AliasID, Dflt FROM CUFD WHERE TableID = @t AND IFNULL(Dflt, '') <> ''", "@t", sources[0].TableName);
            foreach (System.Data.DataRow d in defaults?.Rows.Cast<System.Data.DataRow>() ?? Enumerable.Empty<System.Data.DataRow>())
            {
                string field = "U_" + Convert.ToString(d[0]), value = Convert.ToString(d[1]);
                sources[0].SetValue(field, 0, value);
                if (mode == BoFormMode.fm_FIND_MODE) _findDefaults[field] = value;
            }
        }

        private readonly Dictionary<string, string> _findDefaults = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Button "1" in find mode on an object's form: loads the first record of the main table that
        /// matches the values entered, and its child rows (form data load, before and after), and goes to OK
        /// mode; false when none matches.
        /// </summary>
        internal bool FindObject()
        {
            var sources = ObjectSources();
            if (sources.Count == 0) return true;
            if (!RaiseDataEvent(BoEventTypes.et_FORM_DATA_LOAD, true, false, "")) return false;
            var main = sources[0];
            var conditions = new Conditions();
            if (main.Size > 0)
            {
                foreach (Field f in main.Fields)
                {
                    string value = main.GetValue(f.Name, 0);
                    if (value.Length == 0 || (_findDefaults.TryGetValue(f.Name, out string dflt) && dflt == value.Trim())) continue;
                    if (conditions.Count > 0) conditions.Item(conditions.Count - 1).Relationship = BoConditionRelationship.cr_AND;
                    Condition c = conditions.Add();
                    c.Alias = f.Name;
                    c.CondVal = value;
                }
            }

            main.Query(conditions);
            if (main.Size == 0)
            {
                main.InsertRecord(0);
                _app.SetStatusBarMessage("No matching records found", BoMessageTime.bmt_Short, true);
                return false;
            }

            while (main.Size > 1) main.RemoveRecord(1);
            foreach (DBDataSource child in sources.Skip(1))
            {
                // Document lines hang on the DocEntry, master data lines on the Code.
                child.EnsureFields();
                string key = child.Fields.List.Any(f => f.Name.Equals("DocEntry", StringComparison.OrdinalIgnoreCase)) ? "DocEntry" : "Code";
                var byKey = new Conditions();
                Condition c = byKey.Add();
                c.Alias = key;
                c.CondVal = main.GetValue(key, 0);
                child.Query(byKey);
            }

            // The record's lines show in the form's matrices.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items.Item(i).Type == BoFormItemTypes.it_MATRIX) ((Matrix)Items.Item(i).Specific).LoadFromDataSource();
            }

            _mode = BoFormMode.fm_OK_MODE;
            RaiseDataEvent(BoEventTypes.et_FORM_DATA_LOAD, false, true, main.GetValue(Database.KeyColumn(main), 0));
            return true;
        }

        /// <summary>
        /// The client's Remove menu (1283) on an object's form: removes the record shown (form data delete, before and
        /// after) and leaves the form in find mode.
        /// </summary>
        internal void RemoveObject()
        {
            var sources = ObjectSources();
            if (sources.Count == 0 || sources[0].Size == 0 || _mode != BoFormMode.fm_OK_MODE) return;
            string keyColumn = Database.KeyColumn(sources[0]);
            string key = sources[0].GetValue(keyColumn, sources[0].Offset);
            if (!RaiseDataEvent(BoEventTypes.et_FORM_DATA_DELETE, true, false, key)) return;
            try
            {
                Database.RemoveObject(BusinessObject.Type, keyColumn, key);
            }
            catch (Exception e)
            {
                _app.SetStatusBarMessage((e.InnerException ?? e).Message, BoMessageTime.bmt_Short, true);
                RaiseDataEvent(BoEventTypes.et_FORM_DATA_DELETE, false, false, key);
                return;
            }

            RaiseDataEvent(BoEventTypes.et_FORM_DATA_DELETE, false, true, key);
            EnterMode(BoFormMode.fm_FIND_MODE);
        }

        private bool RaiseDataEvent(BoEventTypes type, bool before, bool success, string key)
        {
            string keyColumn = Database.KeyColumn(ObjectSources()[0]);
            return _app.RaiseFormDataEvent(new BusinessObjectInfo
            {
                FormUID = UniqueID, FormTypeEx = TypeEx, EventType = type, BeforeAction = before, ActionSuccess = success, Type = BusinessObject.Type,
                ObjectKey = key.Length == 0 ? "" : "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><" + BusinessObject.Type + "Params><" + keyColumn + ">"
                    + System.Security.SecurityElement.Escape(key) + "</" + keyColumn + "></" + BusinessObject.Type + "Params>",
            });
        }

        public Item GetItem(string itemUID) { return Items.Item(itemUID); }

        /// <summary>
        /// Only records the flag here, whereas the client stops redrawing the form while it is
        /// frozen and redraws it when it is unfrozen.
        /// </summary>
        public void Freeze(bool newVal) { Frozen = newVal; }

        /// <summary>
        /// Does nothing here, whereas the client redraws the form so that changes made to it show.
        /// </summary>
        public void Update() { }

        /// <summary>
        /// Does nothing here, whereas the client refreshes the form's display.
        /// </summary>
        public void Refresh() { }

        public void Resize(int lWidth, int lHeight)
        {
            Width += lWidth;
            Height += lHeight;
        }

        public void Select()
        {
            _app.Forms.Activate(this);
        }

        public void EnableMenu(string MenuUID, bool EnableFlag)
        {
            if (EnableFlag) DisabledMenus.Remove(MenuUID);
            else if (!DisabledMenus.Contains(MenuUID)) DisabledMenus.Add(MenuUID);
        }

        public void ResetMenuStatus() { DisabledMenus.Clear(); }

        /// <summary>Closes as the client does: close event before (may be stopped), close and unload after.</summary>
        public void Close()
        {
            if (!_app.RaiseItemEvent(this, BoEventTypes.et_FORM_CLOSE, true)) return;
            _app.RaiseItemEvent(this, BoEventTypes.et_FORM_UNLOAD, true);
            _app.Forms.Remove(this);
            _visible = false;
            CloseWindow();
            _app.ClosedForms.Add(UniqueID);
            _app.Show("form closed", UniqueID);
            _app.RaiseItemEvent(this, BoEventTypes.et_FORM_CLOSE, false);
            _app.RaiseItemEvent(this, BoEventTypes.et_FORM_UNLOAD, false);
        }

        public string GetAsXML() { return BatchXml.FormToXml(this); }
    }

    public class FormSettings
    {
        public bool Enabled { get; set; }
        public string MatrixUID { get; set; } = "";
        public bool EnableRowFormat { get; set; }
    }

    public class BusinessObject
    {
        private int _serial;
        public string Type { get; set; } = "";
        public string Key { get; set; } = "";
        /// <summary>
        /// Ignores both arguments and counts up from 1 for each form's business object, whereas the
        /// client takes the next number from the object's numbering series in the company database.
        /// </summary>
        public int GetNextSerialNumber(string Series = "", string ObjectType = "") { return ++_serial; }
    }

    public class DataBrowser
    {
        public string BrowseBy { get; set; } = "";
    }
}
