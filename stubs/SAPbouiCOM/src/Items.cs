// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): a form's items and their Specific
// objects (edit texts, combo boxes, check boxes, buttons, ...). A value bound to a data source
// is kept in that data source; an unbound one in the item itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    /// <summary>
    /// Holds a form's items by unique ID and builds each item's Specific object on first use,
    /// chosen by the item's type. A Specific keeps its value in the bound data table, user data
    /// source or DB data source, and falls back to the item itself when unbound. Click, Press and
    /// UserSets run the before and after events through the form's application.
    /// </summary>
    public class Items : IEnumerable
    {
        private readonly Form _form;
        private readonly List<Item> _items = new List<Item>();

        internal Items(Form form) { _form = form; }

        public int Count { get { return _items.Count; } }

        public Item Item(object Index)
        {
            if (Index is int i) return _items[i];
            string uid = Convert.ToString(Index);
            Item item = _items.FirstOrDefault(x => x.UniqueID == uid);
            if (item == null) throw Error.Com("Item - Invalid item [" + _form.UniqueID + "." + uid + "]");
            return item;
        }

        internal Item Find(string uid) { return _items.FirstOrDefault(x => x.UniqueID == uid); }

        public Item Add(string UniqueID, BoFormItemTypes Type)
        {
            if (Find(UniqueID) != null) throw Error.Com("Item - Already exists [" + UniqueID + "]");
            var item = new Item(_form, UniqueID, Type);
            _items.Add(item);
            return item;
        }

        public void Remove(object Index) { _items.Remove(Item(Index)); }

        public IEnumerator GetEnumerator() { return _items.ToList().GetEnumerator(); }
    }

    /// <summary>Members of an item, also reachable under the UI API's interface name.</summary>
    public class IItem
    {
        internal IItem() { }

        public string UniqueID { get; protected set; }
        public BoFormItemTypes Type { get; protected set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 80;
        public int Height { get; set; } = 14;
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string LinkTo { get; set; } = "";
        public int FromPane { get; set; }
        public int ToPane { get; set; }
        public string Description { get; set; } = "";
        public int TextStyle { get; set; }
        public int FontSize { get; set; }
        public int ForeColor { get; set; }
        public int BackColor { get; set; } = -1;
        public bool RightJustified { get; set; }
        public bool DisplayDesc { get; set; }
        public bool AffectsFormMode { get; set; } = true;
        public int VisibleEx { get; set; }
    }

    public class Item : IItem
    {
        private object _specific;
        private readonly Dictionary<BoAutoManagedAttr, int> _autoManaged = new Dictionary<BoAutoManagedAttr, int>();

        internal Item(Form form, string uid, BoFormItemTypes type)
        {
            Form = form;
            UniqueID = uid;
            Type = type;
        }

        internal Form Form { get; }

        /// <summary>Value of an item that is not bound to a data source.</summary>
        internal string LocalValue { get; set; } = "";

        public object Specific
        {
            get { return _specific ?? (_specific = CreateSpecific()); }
        }

        private object CreateSpecific()
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT: return new EditText(this);
                case BoFormItemTypes.it_STATIC: return new StaticText(this);
                case BoFormItemTypes.it_BUTTON: return new Button(this);
                case BoFormItemTypes.it_COMBO_BOX: return new ComboBox(this);
                case BoFormItemTypes.it_CHECK_BOX: return new CheckBox(this);
                case BoFormItemTypes.it_OPTION_BUTTON: return new OptionBtn(this);
                case BoFormItemTypes.it_FOLDER: return new Folder(this);
                case BoFormItemTypes.it_LINKED_BUTTON: return new LinkedButton(this);
                case BoFormItemTypes.it_BUTTON_COMBO: return new ButtonCombo(this);
                case BoFormItemTypes.it_PICTURE: return new PictureBox(this);
                case BoFormItemTypes.it_MATRIX: return new Matrix(this);
                case BoFormItemTypes.it_GRID: return new Grid(this);
                case BoFormItemTypes.it_ACTIVE_X: return new ActiveX(this);
                case BoFormItemTypes.it_PANE_COMBO_BOX: return new PaneComboBox(this);
                default: return new StaticText(this);
            }
        }

        /// <summary>
        /// The client applies Value to the item in the given form modes, for example making it not
        /// editable in find mode. Here Value is ignored: only the modes mask is stored, and
        /// changing the form mode changes nothing on the item.
        /// </summary>
        public void SetAutoManagedAttribute(BoAutoManagedAttr Attribute, int AffectedModes, BoModeVisualBehavior Value)
        {
            _autoManaged[Attribute] = AffectedModes;
        }

        public int GetAutoManagedAttribute(BoAutoManagedAttr Attribute, BoAutoFormMode Mode)
        {
            return _autoManaged.TryGetValue(Attribute, out int v) ? v : 0;
        }

        public void Update() { }

        public void Refresh() { }

        /// <summary>A value the user changed puts a form in OK mode into update mode, as the client does.</summary>
        internal void UserChanged()
        {
            if (AffectsFormMode && Form.Mode == BoFormMode.fm_OK_MODE) Form.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>Clicks the item as the user would (see Press).</summary>
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular)
        {
            Form.App.Forms.Activate(Form);
            Form.ActiveItem = UniqueID;
            if (Type == BoFormItemTypes.it_BUTTON || Type == BoFormItemTypes.it_FOLDER || Type == BoFormItemTypes.it_CHECK_BOX
                || Type == BoFormItemTypes.it_OPTION_BUTTON || Type == BoFormItemTypes.it_BUTTON_COMBO)
            {
                Press();
            }
            else
            {
                if (!Form.App.RaiseItemEvent(Form, BoEventTypes.et_CLICK, true, UniqueID)) return;
                Form.App.RaiseItemEvent(Form, BoEventTypes.et_CLICK, false, UniqueID);
            }
        }

        /// <summary>Presses the item: click and item-pressed events, before then after; a check box toggles,
        /// a folder selects its pane, button "1" finds or saves an object's record, button "2" (Cancel) closes the form.</summary>
        public void Press()
        {
            var app = Form.App;
            if (!app.RaiseItemEvent(Form, BoEventTypes.et_CLICK, true, UniqueID)) return;
            app.RaiseItemEvent(Form, BoEventTypes.et_CLICK, false, UniqueID);
            if (!app.RaiseItemEvent(Form, BoEventTypes.et_ITEM_PRESSED, true, UniqueID)) return;
            // "1" on one of the client's user-defined windows saves its rows.
            if (UniqueID == "1" && Type == BoFormItemTypes.it_BUTTON && Form.Mode == BoFormMode.fm_UPDATE_MODE && !UserTableWindow.Save(Form)) return;
            if (UniqueID == "1" && Type == BoFormItemTypes.it_BUTTON && Form.Mode == BoFormMode.fm_FIND_MODE && !Form.FindObject()) return;
            if (UniqueID == "1" && Type == BoFormItemTypes.it_BUTTON && (Form.Mode == BoFormMode.fm_ADD_MODE || Form.Mode == BoFormMode.fm_UPDATE_MODE) && !ObjectStore.Save(Form)) return;
            if (Specific is CheckBox check)
            {
                check.Checked = !check.Checked;
                UserChanged();
            }

            if (Specific is Folder folder) folder.Selected = true;
            if (Specific is OptionBtn option) option.Selected = true;
            app.RaiseItemEvent(Form, BoEventTypes.et_ITEM_PRESSED, false, UniqueID, itemChanged: true);
            if (UniqueID == "2" && Type == BoFormItemTypes.it_BUTTON && app.Forms.Find(Form.UniqueID) != null) Form.Close();
        }
    }

    public class DataBind
    {
        public bool DataBound { get; private set; }
        public string TableName { get; private set; } = "";
        public string Alias { get; private set; } = "";

        internal bool ToDataTable { get; private set; }

        public void SetBound(bool Bound, string TableName = "", string Alias = "")
        {
            DataBound = Bound;
            ToDataTable = false;
            this.TableName = TableName ?? "";
            this.Alias = Alias ?? "";
        }

        /// <summary>Binds to a column of one of the form's data tables.</summary>
        public void Bind(string UID, string columnUid)
        {
            SetBound(true, UID, columnUid);
            ToDataTable = true;
        }

        internal DataTable BoundTable(Form form) { return ToDataTable ? form?.DataSources.DataTables.Find(TableName) : null; }

        /// <summary>Reads the bound value (user data source, or the data source's current record); null when unbound.</summary>
        internal string Read(Form form, int offset = -1)
        {
            if (!DataBound || form == null) return null;
            if (ToDataTable)
            {
                DataTable t = BoundTable(form);
                int row = offset < 0 ? t?.Rows.Offset ?? 0 : offset;
                return t == null || row >= t.Rows.Count ? "" : Database.AsText(t.GetValue(Alias, row));
            }

            if (string.IsNullOrEmpty(TableName))
            {
                var uds = form.DataSources.UserDataSources.Find(Alias);
                return uds?.ValueEx;
            }

            var dbds = form.DataSources.DBDataSources.Find(TableName);
            if (dbds == null || dbds.Size == 0) return "";
            return dbds.GetValue(Alias, offset < 0 ? dbds.Offset : offset);
        }

        internal bool Write(Form form, string value, int offset = -1)
        {
            if (!DataBound || form == null) return false;
            if (ToDataTable)
            {
                DataTable t = BoundTable(form);
                if (t == null) return false;
                int row = offset < 0 ? t.Rows.Offset : offset;
                if (t.Rows.Count == 0) t.Rows.Add();
                t.SetValue(Alias, row, value);
                return true;
            }

            if (string.IsNullOrEmpty(TableName))
            {
                var uds = form.DataSources.UserDataSources.Find(Alias);
                if (uds == null) return false;
                uds.ValueEx = value;
                return true;
            }

            var dbds = form.DataSources.DBDataSources.Find(TableName);
            if (dbds == null) return false;
            if (dbds.Size == 0) dbds.InsertRecord(0);
            dbds.SetValue(Alias, offset < 0 ? dbds.Offset : offset, value);
            return true;
        }
    }

    /// <summary>Common part of every item's Specific object.</summary>
    public abstract class ItemSpecific
    {
        internal readonly Item Owner;

        internal ItemSpecific(Item item) { Owner = item; }

        public Item Item { get { return Owner; } }
        public DataBind DataBind { get; } = new DataBind();

        /// <summary>The item's value as text, from its data source when bound.</summary>
        internal string RawValue
        {
            get { return CellGet != null ? CellGet() : DataBind.Read(Owner.Form) ?? Owner.LocalValue; }
            set
            {
                if (CellSet != null) CellSet(value ?? "");
                else if (!DataBind.Write(Owner.Form, value ?? "")) Owner.LocalValue = value ?? "";
            }
        }

        // Set for the Specific of a matrix cell: the value lives in the column's row.
        internal Func<string> CellGet;
        internal Action<string> CellSet;

        /// <summary>Sets a value as the user would: validate before, the value, validate after (item changed).</summary>
        internal void UserSets(string value)
        {
            var app = Owner.Form.App;
            RawValue = value;
            Owner.UserChanged();
            app.Show("set", Owner.Form.UniqueID + "." + Owner.UniqueID + " = " + value);
            if (!app.RaiseItemEvent(Owner.Form, BoEventTypes.et_VALIDATE, true, Owner.UniqueID, itemChanged: true)) return;
            app.RaiseItemEvent(Owner.Form, BoEventTypes.et_VALIDATE, false, Owner.UniqueID, itemChanged: true);
            app.RaiseItemEvent(Owner.Form, BoEventTypes.et_LOST_FOCUS, false, Owner.UniqueID);
        }
    }

    public class EditText : ItemSpecific
    {
        internal EditText(Item item) : base(item) { }

        public string Value { get { return RawValue; } set { RawValue = value; } }
        public string String { get { return RawValue; } set { RawValue = value; } }
        public bool Active { get; set; }
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public int TabOrder { get; set; }
        public bool IsPassword { get; set; }
        public bool SuppressZeros { get; set; }
        public BoScrollBars ScrollBars { get; set; }
        public int BackColor { get { return Owner.BackColor; } set { Owner.BackColor = value; } }
        public int ForeColor { get { return Owner.ForeColor; } set { Owner.ForeColor = value; } }
        public int FontSize { get { return Owner.FontSize; } set { Owner.FontSize = value; } }
        public int TextStyle { get { return Owner.TextStyle; } set { Owner.TextStyle = value; } }
        public BoPickerType PickerType { get; set; }
        public void ClickPicker() { }
    }

    public class StaticText : ItemSpecific
    {
        internal StaticText(Item item) : base(item) { }

        public string Caption { get { return RawValue; } set { RawValue = value; } }
        public int ForeColor { get { return Owner.ForeColor; } set { Owner.ForeColor = value; } }
        public int TextStyle { get { return Owner.TextStyle; } set { Owner.TextStyle = value; } }
    }

    public class Button : ItemSpecific
    {
        internal Button(Item item) : base(item) { }

        public string Caption { get; set; } = "";
        public BoButtonTypes Type { get; set; }
        public string Image { get; set; } = "";
        public string ChooseFromListUID { get; set; } = "";
    }

    public class ValidValue
    {
        public ValidValue(string value, string description)
        {
            Value = value;
            Description = description;
        }

        public string Value { get; }
        public string Description { get; }
    }

    public class ValidValues : IEnumerable
    {
        private readonly List<ValidValue> _values = new List<ValidValue>();

        public int Count { get { return _values.Count; } }

        public ValidValue Item(object Index)
        {
            if (Index is int i) return _values[i];
            string key = Convert.ToString(Index);
            var v = _values.FirstOrDefault(x => x.Value == key);
            if (v == null) throw Error.Com("ValidValues - Invalid value [" + key + "]");
            return v;
        }

        public ValidValue Add(string Value, string Description)
        {
            if (_values.Any(x => x.Value == Value)) throw Error.Com("ValidValues - Value already exists [" + Value + "]");
            var v = new ValidValue(Value, Description);
            _values.Add(v);
            return v;
        }

        public void Remove(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByValue)
        {
            ValidValue v = Find(Index, SearchKey);
            if (v != null) _values.Remove(v);
        }

        internal ValidValue Find(object Index, BoSearchKey SearchKey)
        {
            switch (SearchKey)
            {
                case BoSearchKey.psk_Index: int i = Convert.ToInt32(Index); return i >= 0 && i < _values.Count ? _values[i] : null;
                case BoSearchKey.psk_ByDescription: return _values.FirstOrDefault(x => x.Description == Convert.ToString(Index));
                default: return _values.FirstOrDefault(x => x.Value == Convert.ToString(Index));
            }
        }

        /// <summary>
        /// Does nothing here, so the list stays as it was; the client fills it with the numbering
        /// series of the given object.
        /// </summary>
        public void LoadSeries(string ObjectCode, BoSeriesMode Mode) { }

        internal void Clear() { _values.Clear(); }

        public IEnumerator GetEnumerator() { return _values.ToList().GetEnumerator(); }
    }

    public class ComboBox : ItemSpecific
    {
        internal ComboBox(Item item) : base(item) { }

        public ValidValues ValidValues { get; internal set; } = new ValidValues();
        public string Value { get { return RawValue; } }
        public bool Active { get; set; }
        public BoExpandType ExpandType { get; set; }
        public int TabOrder { get; set; }

        /// <summary>The chosen valid value, or null when nothing is chosen.</summary>
        public ValidValue Selected
        {
            get
            {
                string v = RawValue;
                return ValidValues.Find(v, BoSearchKey.psk_ByValue) ?? (string.IsNullOrEmpty(v) ? null : new ValidValue(v, v));
            }
        }

        public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByDescription)
        {
            ValidValue v = ValidValues.Find(Index, SearchKey);
            if (v == null) throw Error.Com("ComboBox - Value not found [" + Index + "]");
            RawValue = v.Value;
        }
    }

    public class CheckBox : ItemSpecific
    {
        internal CheckBox(Item item) : base(item) { }

        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public string Caption { get; set; } = "";

        public bool Checked
        {
            get { return RawValue == ValOn; }
            set { RawValue = value ? ValOn : ValOff; }
        }
    }

    public class OptionBtn : ItemSpecific
    {
        internal OptionBtn(Item item) : base(item) { }

        public string Caption { get; set; } = "";
        public string ValOn { get; set; } = "1";
        public string ValOff { get; set; } = "0";
        public bool Selected { get { return RawValue == ValOn; } set { RawValue = value ? ValOn : ValOff; } }
        /// <summary>
        /// Does nothing here, so selecting this option button leaves the others as they were; the
        /// client deselects the other buttons of the group.
        /// </summary>
        public void GroupWith(string ItemUID) { }
    }

    public class Folder : ItemSpecific
    {
        internal Folder(Item item) : base(item) { }

        public string Caption { get; set; } = "";
        public int Pane { get; set; }
        public string ValOn { get; set; } = "1";
        public string ValOff { get; set; } = "0";

        public bool Selected
        {
            get { return Owner.LocalValue == "1"; }
            set
            {
                if (value)
                {
                    foreach (Item other in Owner.Form.Items)
                    {
                        if (other.Type == BoFormItemTypes.it_FOLDER) other.LocalValue = "0";
                    }

                    if (Pane > 0) Owner.Form.PaneLevel = Pane;
                }

                Owner.LocalValue = value ? "1" : "0";
            }
        }

        /// <summary>
        /// Does nothing here; selecting a folder already clears every folder on the form, not only
        /// those of one group.
        /// </summary>
        public void GroupWith(string ItemUID) { }

        public void Select() { Selected = true; }
    }

    public class LinkedButton : ItemSpecific
    {
        internal LinkedButton(Item item) : base(item) { }

        public BoLinkedObject LinkedObject { get; set; } = BoLinkedObject.lf_None;
        public string LinkedObjectType { get; set; } = "";
        public string LinkedFormXmlPath { get; set; } = "";
    }

    public class ButtonCombo : ItemSpecific
    {
        internal ButtonCombo(Item item) : base(item) { }

        public string Caption { get; set; } = "";
        public ValidValues ValidValues { get; } = new ValidValues();
        public ValidValue Selected { get { return ValidValues.Find(RawValue, BoSearchKey.psk_ByValue); } }
        public BoExpandType ExpandType { get; set; }

        public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByDescription)
        {
            ValidValue v = ValidValues.Find(Index, SearchKey);
            if (v == null) throw Error.Com("ButtonCombo - Value not found [" + Index + "]");
            RawValue = v.Value;
        }

        /// <summary>Chooses a value without raising events (here, as Select).</summary>
        public void SelectExclusive(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByValue) { Select(Index, SearchKey); }
    }

    public class PaneComboBox : ItemSpecific
    {
        internal PaneComboBox(Item item) : base(item) { }

        public ValidValues ValidValues { get; } = new ValidValues();
        public ValidValue Selected { get { return ValidValues.Find(RawValue, BoSearchKey.psk_ByValue); } }
        public bool Active { get; set; }
        public BoExpandType ExpandType { get; set; }

        public void Select(object Index, BoSearchKey SearchKey = BoSearchKey.psk_ByValue)
        {
            ValidValue v = ValidValues.Find(Index, SearchKey);
            if (v == null) throw Error.Com("PaneComboBox - Value not found [" + Index + "]");
            RawValue = v.Value;
            Owner.Form.PaneLevel = int.TryParse(v.Value, out int pane) ? pane : Owner.Form.PaneLevel;
        }
    }

    public class PictureBox : ItemSpecific
    {
        internal PictureBox(Item item) : base(item) { }

        public string Picture { get; set; } = "";
    }

    public class ActiveX : ItemSpecific
    {
        internal ActiveX(Item item) : base(item) { }

        public string ClassID { get; set; } = "";

        /// <summary>No ActiveX control runs here.</summary>
        public object Object { get { return null; } }
    }
}
