/*
 * Serves as the base for module forms: it supplies empty virtual handlers for each UI event type
 * and gives typed, cached access to the parts of one current form. Items, choose-from lists, data
 * tables, DB datasources and user datasources are looked up on `CurrentForm` once and then served
 * from per-kind dictionaries keyed by uid or table name. Assigning `CurrentForm` empties every
 * cache, so lookups must follow that assignment or they fail or hit the old form. Last-value
 * loading and saving pass the form and the shared last-value collection to a controller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using SBO.QuariFen.Model;

namespace SBO.QuariFen
{
    public class ModuleFormAdapter : IModuleForm
    {
        #region Member Variables

        /// <summary>
        /// Each cache holds entries read from `_currentForm` only, which is why the `CurrentForm`
        /// setter clears all five together; the default string comparer makes keys case-sensitive.
        /// </summary>
        private readonly Dictionary<string, B1Item> _cachedItems;
        private readonly Dictionary<string, B1ChooseFormList> _cachedChooseFromLists;
        private readonly Dictionary<string, B1DBDatasource> _cachedDbDatasources;
        private readonly Dictionary<string, B1UserDatasource> _cachedUserDatasource;
        private readonly Dictionary<string, B1DataTable> _cachedDataTables;
        /// <summary>
        /// Starts empty and is never filled here; subclasses reach it through `LastValueItems`,
        /// typically from `SetupLastValueItems`, before loads or saves use it.
        /// </summary>
        private readonly LastValueItemCollection lastValueItems;
        private B1Form _currentForm;
        private readonly AddonData _addonData;
        private readonly LastValueController _lastValueController;
        public string DefinedFormType;

        #endregion

        protected LastValueItemCollection LastValueItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lastValueItems; }
        }

        #region Construction

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleFormAdapter(AddonData addonData)
        {
            _cachedItems = new Dictionary<string, B1Item>();
            _cachedChooseFromLists = new Dictionary<string, B1ChooseFormList>();
            _cachedDbDatasources = new Dictionary<string, B1DBDatasource>();
            _cachedUserDatasource = new Dictionary<string, B1UserDatasource>();
            _cachedDataTables = new Dictionary<string, B1DataTable>();
            _lastValueController = new LastValueController();

            _addonData = addonData;
            lastValueItems = new LastValueItemCollection();
        }

        #endregion Construction

        #region Properties

        public B1Form CurrentForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _currentForm; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Clearing runs on every assignment, even of the same form or null, so a cached
                // entry can never point at a form other than the current one.
                _currentForm = value;
                _cachedItems.Clear();
                _cachedChooseFromLists.Clear();
                _cachedDataTables.Clear();
                _cachedDbDatasources.Clear();
                _cachedUserDatasource.Clear();
            }
        }

        public AddonData AddonData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _addonData; }
        }

        #endregion

        #region Methods for invoke and overwrite from ModuleFormular

        /// <summary>
        /// These event hooks do nothing by default, so a subclass overrides only the events it
        /// handles and the rest are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventProgressBar(B1ProgressBarEvent pVal)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventStatusBar(string text, BoStatusBarMessageType messageType)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void EventWidget(B1WidgetEvent pVal)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
        }

        #endregion

        #region Methods for easy access of current Form and Items

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Item GetItemOnCurrentForm(string itemUid)
        {
            // Guards every cached lookup: without a form there is nothing to read, so callers must
            // set `CurrentForm` first.
            if (CurrentForm == null) throw new Exception("Current Form was null");
            // Example: the first call with "1" reads `CurrentForm.Items["1"]` and stores it; a
            // second call returns the stored item without touching the form; after `CurrentForm`
            // is reassigned the cache is empty, so the next call reads from the new form.
            if (_cachedItems.ContainsKey(itemUid)) return _cachedItems[itemUid];

            B1Item item = CurrentForm.Items[itemUid];
            // `Add` cannot collide here because `ContainsKey` just returned false for this key; a
            // null uid would make `ContainsKey` throw `ArgumentNullException`.
            _cachedItems.Add(itemUid, item);
            return item;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1StaticText GetStaticTextOnCurrentForm(string itemUid)
        {
            // Only the underlying `B1Item` is cached; each call builds a new typed wrapper around
            // its `InnerItem`, so wrapper objects are not shared between calls. The other typed
            // getters below follow this same pattern.
            return new B1StaticText(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1EditText GetEditTextOnCurrentForm(string itemUid)
        {
            return new B1EditText(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ComboBox GetComboBoxOnCurrentForm(string itemUid)
        {
            return new B1ComboBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Grid GetGridOnCurrentForm(string itemUid)
        {
            return new B1Grid(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Matrix GetMatrixOnCurrentForm(string itemUid)
        {
            return new B1Matrix(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1CheckBox GetCheckboxOnCurrentForm(string itemUid)
        {
            return new B1CheckBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Button GetButtonOnCurrentForm(string itemUid)
        {
            return new B1Button(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ButtonCombobox GetButtonComboboxOnCurrentForm(string itemUid)
        {
            return new B1ButtonCombobox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ChooseFormList GetChooseFromListOnCurrentForm(string chooseFromListUid)
        {
            // Same null guard, cache check and store-on-miss as `GetItemOnCurrentForm`, but
            // against the form's choose-from lists and their own cache.
            if (CurrentForm == null) throw new Exception("Current Form was null");
            if (_cachedChooseFromLists.ContainsKey(chooseFromListUid))
                return _cachedChooseFromLists[chooseFromListUid];

            B1ChooseFormList chooseFromList = CurrentForm.ChooseFromLists[chooseFromListUid];
            _cachedChooseFromLists.Add(chooseFromListUid, chooseFromList);
            return chooseFromList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1DataTable GetDataTableOnCurrentForm(string dataTableUid)
        {
            if (CurrentForm == null) throw new Exception("Current Form was null");
            if (_cachedDataTables.ContainsKey(dataTableUid)) return _cachedDataTables[dataTableUid];

            B1DataTable dataTable = CurrentForm.DataTables[dataTableUid];
            _cachedDataTables.Add(dataTableUid, dataTable);
            return dataTable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1DBDatasource GetDbDatasourceOnCurrentForm(string table)
        {
            if (CurrentForm == null) throw new Exception("Current Form was null");
            // Keyed by table name rather than by an item uid; the first lookup per table goes
            // through `CurrentForm.DBDatasources` and later ones return the stored object.
            if (_cachedDbDatasources.ContainsKey(table)) return _cachedDbDatasources[table];

            B1DBDatasource dbDatasource = CurrentForm.DBDatasources[table];
            _cachedDbDatasources.Add(table, dbDatasource);
            return dbDatasource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Folder GetFolderOnCurrentForm(string itemUid)
        {
            return new B1Folder(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1LinkedButton GetLinkedButtonOnCurrentForm(string itemUid)
        {
            return new B1LinkedButton(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1OptionBtn GetOptionBtnOnCurrentForm(string itemUid)
        {
            return new B1OptionBtn(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1PictureBox GetPictureBoxOnCurrentForm(string itemUid)
        {
            return new B1PictureBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Rectangle GetRectangleOnCurrentForm(string itemUid)
        {
            return new B1Rectangle(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserDatasource GetUserdatasourceOnCurrentForm(string udsUid)
        {
            if (CurrentForm == null) throw new Exception("Current Form was null");
            // User datasources get the same treatment; the setter also clears this cache when the
            // form changes.
            if (_cachedUserDatasource.ContainsKey(udsUid)) return _cachedUserDatasource[udsUid];

            B1UserDatasource uds = CurrentForm.UserDatasources[udsUid];
            _cachedUserDatasource.Add(udsUid, uds);
            return uds;
        }

        #endregion

        #region Methods for LastValue Controller

        /// <summary>
        /// Empty hook a subclass overrides to fill `LastValueItems` with the fields whose values
        /// should be remembered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetupLastValueItems()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadLastValues(B1Form eventForm)
        {
            // Any exception from loading becomes a status-bar warning carrying its message, so a
            // failed restore does not stop the caller.
            try
            {
                _lastValueController.LoadLastValues(eventForm, LastValueItems);
            }
            catch (Exception ex)
            {
                Notification.StatusbarWarning("Could not load last saved values: " + ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveLastValues(B1Form eventForm)
        {
            // No catch here, unlike loading: exceptions from saving reach the caller.
            _lastValueController.SaveLastValues(eventForm, LastValueItems);
        }

        #endregion
    }
}
