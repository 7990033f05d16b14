/*
 * Implements a SAP Business One form for editing search configurations stored in the
 * @BOY_63_SCONFIG table, one record per code. The SQL text is edited in a separate SQL editor user
 * control, so the form copies it between that control and the bound SQL field whenever records
 * load, are saved, imported or exported. Item, menu and form-data events check mandatory fields
 * and block editing of predefined configurations. After any change they close open search forms
 * and rebuild the search toolbar. A configuration's search type picks the pane level: the
 * predefined pane hides the SQL, result-string and universal-function items, and the custom pane
 * shows them.
 */
using System.Drawing;
using B1Search.Control;
using B1Search.LRF;
using B1Search.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using Shared;
using Shared.Control;
using Shared.Model;
using Shared.UserControls;
using UniversalFunctions.View;
using BoFormMode = SAPbouiCOM.BoFormMode;
using CommonDialogFilterTypes = SBO.UI.Dialogs.CommonDialogFilterTypes;
using B1Button = SBO.UI.FormItems.B1Button;
using B1CheckBox = SBO.UI.FormItems.B1CheckBox;
using B1EditText = SBO.UI.FormItems.B1EditText;
using B1Item = SBO.UI.FormItems.B1Item;
using B1LinkedButton = SBO.UI.FormItems.B1LinkedButton;
using B1StaticText = SBO.UI.FormItems.B1StaticText;
using B1OptionBtn = SBO.UI.FormItems.B1OptionBtn;
using B1ComboBox = SBO.UI.FormItems.B1ComboBox;
using ImportExportController = B1Search.Control.ImportExportController;

namespace B1Search.View
{
    [B1Form("BOY_63_SC", new[] { B1EventTypes.et_CLICK, B1EventTypes.et_CHOOSE_FROM_LIST, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_FORM_DATA_ADD, B1EventTypes.et_FORM_DATA_DELETE, B1EventTypes.et_FORM_DATA_LOAD, B1EventTypes.et_FORM_DATA_UPDATE })]
    public class SearchCustomizationForm : ModuleFormAdapterEx
    {
        #region Structs
        // Item UIDs of the edit texts. They are public so code outside this form can address the
        // same items.
        public struct EditText
        {
            public const string Code = "BOY_4";
            public const string Name = "BOY_5";
            public const string Remarks = "BOY_6";
            public const string GroupName = "BOY_10";
            public const string SearchType = "BOY_11";
            public const string Sql = "BOY_15";
            public const string ResultString = "BOY_18";
            public const string UniversalFunction = "BOY_19";
            public const string ActivatorString = "BOY_24";
            public const string Users = "BOY_26";
        }

        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_22";
        }

        // Item UIDs on the choose-from-list window, reachable from outside this form.
        internal struct ChooseFromListForm
        {
            public struct Button
            {
                public const string New = "BOY_31";
            }
        }

        private struct LinkedButton
        {
            public const string UniversalFunction = "BOY_20";
        }

        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Remarks = "BOY_3";
            public const string GroupName = "BOY_9";
            public const string Sql = "BOY_16";
            public const string ResultString = "BOY_17";
            public const string UniversalFunction = "BOY_21";
            public const string ActivatorString = "BOY_23";
            public const string Users = "BOY_25";
            public const string UfStringExplation = "BOY_30";
            public const string UfStringExplationLine2 = "BOY_32";
            public const string Category = "BOY_S1";
        }

        private struct Combobox
        {
            public const string Category = "BOY_CB1";
        }

        private struct Button
        {
            public const string Import = "BOY_7";
            public const string Export = "BOY_8";
            public const string SelectUsers = "BOY_27";
        }

        private struct Checkboxs
        {
            public const string Active = "BOY_12";
        }

        // Pane levels used to show or hide item groups. Items added with AddToPane(Custom, ...)
        // are visible only at level 2.
        private struct Panelevels
        {
            public const int Predefined = 1;
            public const int Custom = 2;
        }

        // Both option buttons are bound to the same U_BOY_USRS field and only differ in the value
        // they write (see DesignForm).
        private struct RadioButton
        {
            public const string UserInclude = "BOY_28";
            public const string UserExclude = "BOY_29";
        }
        #endregion

        public const string FormType = "BOY_63_SC";

        // Editor that shows and edits the SQL of the current record. It is created once in the
        // constructor and bound to the SQL edit text's UID.
        private readonly SqlEditorUserControl _sqlEditorUserControlSqlReport;

        #region Constructor
        public SearchCustomizationForm()
            : base(Translation.SearchCustomization, BoFormBorderStyle.fbs_FixedNoTitle, 824, 444, "BOY_63_SCONFIG")
        {
            // The layout must exist before the editor is added, because the editor is placed
            // relative to this form and tied to its SQL item.
            DesignForm();
            _sqlEditorUserControlSqlReport = DotNetUserControls.Add(() => new SqlEditorUserControl(UniqueID, EditorUserControlType.SqlSearchCustomization, EditText.Sql), new FreePlacement(this, 120, 99, 57, 39, 2));
        }

        #endregion

        #region Events

        // Handles item-level events: validation and save hooks on item "1", user selection, the
        // universal-function link and choose-from-list, and import/export buttons.
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Before the save in add or update mode the record is checked, and setting BubbleEvent
            // to false cancels the save.
            if (pVal.IsItemPressed("1", EventState.BeforeAction))
            {
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {
                    if (pVal.IsFormModeAdd)
                    {
                        // Assigns a generated code only when the code field is still empty, so a
                        // code typed by the user is kept.
                        SetNewCode();
                    }

                    // Pushes the editor's text back into the bound field first, so the SQL check
                    // below reads what the user actually typed.
                    _sqlEditorUserControlSqlReport.SendSqlBackToUdo();

                    var stringEmptyMandatory = string.IsNullOrEmpty(EditTextCode.GetDataSourceValueAsString()) || string.IsNullOrEmpty(EditTextName.GetDataSourceValueAsString()) || string.IsNullOrEmpty(EditTextGroupName.GetDataSourceValueAsString());
                    if (stringEmptyMandatory)
                    {
                        Notification.StatusbarError(Translation.CodeNameAndGroupNameNeedToBeFilled);
                        pVal.BubbleEvent = false;
                        return;
                    }

                    var code = EditTextCode.GetDataSourceValueAsString();
                    var configuration = SearchCustomizationController.Instance.GetConfiguration(code);
                    // Result string and SQL are required only for new configurations (none found
                    // for the code) or deletable ones. A predefined configuration with CanDelete
                    // false can be saved without them.
                    if (configuration == null || configuration.CanDelete)
                    {
                        stringEmptyMandatory = string.IsNullOrEmpty(EditTextResultString.GetDataSourceValueAsString()) || string.IsNullOrEmpty(EditTextSql.GetDataSourceValueAsString());
                        if (stringEmptyMandatory)
                        {
                            Notification.StatusbarError(Translation.ResultStringAndSQLAreMandatory);
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }

                    CloseAllSearchForms();
                }
            }
            else if (pVal.IsItemPressed("1", EventState.ActionSuccess))
            {
                // After a successful add the form stays ready for another record: a fresh code, an
                // empty editor, and search forms closed so they pick up the new configuration.
                if (pVal.IsFormModeAdd)
                {
                    SetNewCode();
                    _sqlEditorUserControlSqlReport.SetSql(string.Empty);
                    CloseAllSearchForms();
                }
            }
            else if (pVal.IsItemPressed(Button.SelectUsers))
            {
                SelectUsers.OpenForm(this, BoFormItemTypes.it_EDIT, EditText.Users);
            }
            else if (pVal.IsItemPressed(LinkedButton.UniversalFunction))
            {
                UniversalFunctions.View.ConfigurationForm.OpenForm(EditTextUniversalFunction.ValueAsString);
            }
            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction))
            {
                // Takes the Code column of the chosen universal function row.
                var selectedUniversalFunctionCode = pVal.SelectedObjects.GetValueAsString("Code");
                EditTextUniversalFunction.SetDatasourceValue(selectedUniversalFunctionCode);
                // Setting the value in code doesn't mark the form dirty, so OK mode is switched to
                // update mode to let the change be saved.
                if (Mode == BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
            }
            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction, EventState.BeforeAction))
            {
                // Records this form and item as the target, so the choose-from-list window's New
                // button handler knows where a newly created function belongs.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(UniqueID, pVal.ItemUID);
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                // Default configurations are refused here, so export only runs for user
                // configurations.
                if (!SearchCustomizationController.IsDefaultSearch(EditTextCode.GetDataSourceValueAsString()))
                {
                    Export();
                }
                else
                {
                    Notification.MessageBox(Translation.YouCannotExportDefaultConfigurations);
                }
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import();
                // Open search forms are closed after any import attempt, even a cancelled one.
                CloseAllSearchForms();
            }
        }

        // Runs when the form is opened from a log instance. The pane follows the logged key's
        // configuration, and the editor gets the logged SQL but is read-only, so the logged state
        // can be viewed and not edited.
        public override void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
        {
            ShowHideCustomGuiElements(e.Key);
            SetupValidValues();
            _sqlEditorUserControlSqlReport.SetSql(EditTextSql.ValueAsString);
            _sqlEditorUserControlSqlReport.SetAsReadOnly();
        }

        // Closes every open form of the search form type. It is called after saves, imports and
        // removals, so no search form keeps running on a configuration that has since changed.
        private void CloseAllSearchForms()
        {
            if (B1Form.IsAnyFormOfTypeOpen(SearchForm.FormType))
            {
                foreach (var openForm in B1Form.GetFormsOfType(SearchForm.FormType))
                {
                    openForm.Close();
                }
            }
        }

        // Button1 imports one file into this form. Button2 opens the import/export form in mode 1
        // for many configurations. Cancel does nothing.
        private void Import()
        {
            var result = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);
            switch (result)
            {
                case MessageBoxButton.Button1:
                    var fileName = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Backup);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        //Activate mode to make sure toolbar do not get disabled while import is active
                        if (Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // The file is checked to be a search-customization export before anything
                        // is written into the form.
                        if (ImportExportController.IsSearchCustomization(fileName))
                        {
                            ImportExportController.Import(fileName, this);
                            // The import fills the data source, so the editor is reloaded from
                            // U_BOY_SQL afterwards. Without this it would still show the old SQL.
                            SendSqlToUserControl("U_BOY_SQL", _sqlEditorUserControlSqlReport);
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, Translation.SearchCustomization));
                        }
                    }
                    break;
                case MessageBoxButton.Button2:
                    ImportExportForm.OpenForm(1, UniqueID);
                    break;
            }
        }

        // A single-record export is offered only in OK or update mode, where a record is loaded.
        // In add or find mode the multiple-export form opens directly.
        private void Export()
        {
            if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var result = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.Button1);
                switch (result)
                {
                    case MessageBoxButton.Button1:
                        // The file is written from the form's data, so the editor text must be in
                        // the bound field first.
                        _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                        var filename = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Backup);
                        if (!string.IsNullOrEmpty(filename))
                        {
                            ImportExportController.Export(this, filename);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        // Refreshes the controller's configuration list before the export form (mode 2) reads it,
        // so records added since the last refresh are listed.
        private void ExportMultiple()
        {
            SearchCustomizationController.Instance.Refresh();
            ImportExportForm.OpenForm(2, UniqueID);
        }

        // Reacts only to data events of this form type. Loads sync the editor and pane, saves
        // flush the editor beforehand, and any successful add, update or delete rebuilds the
        // search toolbar.
        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);

            var formTypeEx = pVal.FormTypeEx;
            if (formTypeEx == FormType)
            {
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    //This is to counteract setting the menu item to disabled
                    EnableMenu("1287", true);
                    var code = EditTextCode.GetDataSourceValueAsString();
                    // The pane must follow each loaded record: browsing from a custom to a
                    // predefined configuration hides the custom items again.
                    ShowHideCustomGuiElements(code);
                    SendSqlToUserControl("U_BOY_SQL", _sqlEditorUserControlSqlReport);
                }
                else if (pVal.IsDataAdd() || pVal.IsDataUpdate())
                {
                    if (pVal.BeforeAction)
                    {
                        // Before the data is written, the editor's SQL is copied into the field so
                        // the saved record holds it.
                        _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                    }
                }

                if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.ActionSuccess)
                    {
                        ReloadToolbarForm();
                    }
                }
            }
        }

        // Example: a code with no stored configuration (a new record) or with SearchType Custom
        // gives pane 2. A stored configuration of any other search type gives pane 1.
        private void ShowHideCustomGuiElements(string code)
        {
            var searchCustomization = SearchCustomizationController.Instance.GetConfiguration(code);
            if (searchCustomization != null && searchCustomization.SearchType != SearchType.Custom)
            {
                PaneLevel = Panelevels.Predefined;
            }
            else
            {
                PaneLevel = Panelevels.Custom;
            }
        }

        // Order matters: the controller is refreshed first so the toolbar is rebuilt from current
        // configurations.
        public void ReloadToolbarForm()
        {
            SearchCustomizationController.Instance.Refresh();
            SearchToolbarFormController.Instance.ReloadSearchToolbarForm();
        }

        // Reads the given field of the current @BOY_63_SCONFIG row and shows it in the editor.
        // Used after loads and imports, where the data source changed without the editor.
        private void SendSqlToUserControl(string field, SqlEditorUserControl sqlEditorUserControl)
        {
            var sql = DBDatasources["@BOY_63_SCONFIG"].GetValueAsString(field);
            sqlEditorUserControl.SetSql(sql);
        }

        // Handles menu events. The 1283 and 1287 branches guard the removal and duplication of
        // predefined configurations, the others prepare the form and keep the editor in step with
        // the SQL field.
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            string menuId = pVal.MenuUID;
            if (menuId == "1282")
            {
                // Gives the blank record a generated code, shows the custom pane and empties the
                // editor left over from the previous record.
                SetNewCode();
                EditTextCode.Focus();
                _sqlEditorUserControlSqlReport.SetSql(string.Empty);
                // Menu 1287 is disabled here, and the data-load handler enables it again once a
                // record is loaded.
                EnableMenu("1287", false);
            }
            else if (menuId == "1281")
            {
                EditTextCode.Focus();
                EnableMenu("1287", false);
            }
            else if (menuId == "1283")
            {
                // The checks run in order, and each runs only if the previous one left BubbleEvent
                // true. A predefined configuration is refused without the confirmation prompt, and
                // declining the prompt cancels the removal.
                if (pVal.BeforeAction)
                {
                    var code = EditTextCode.GetDataSourceValueAsString();
                    var searchCustomization = SearchCustomizationController.Instance.GetConfiguration(code);
                    if (searchCustomization != null && !searchCustomization.CanDelete)
                    {
                        Notification.StatusbarError(Translation.YouCannotRemovePredefinedConfigurations);
                        pVal.BubbleEvent = false;
                    }

                    if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                    {
                        pVal.BubbleEvent = false;
                    }

                    // Cleanup happens before the removal itself runs. The code is captured
                    // earlier, while the record is still loaded, so its entry in user defaults can
                    // be removed.
                    if (pVal.BubbleEvent)
                    {
                        _sqlEditorUserControlSqlReport.SetSql(string.Empty);
                        CloseAllSearchForms();
                        SearchCustomizationController.Instance.RemoveCodeFromUserDefaults(code);
                    }
                }
            }
            else if (menuId == "1287")
            {
                // Duplicating keeps the loaded field values but must not reuse the source code.
                if (pVal.BeforeAction)
                {
                    var code = EditTextCode.GetDataSourceValueAsString();
                    var searchCustomization = SearchCustomizationController.Instance.GetConfiguration(code);
                    if (searchCustomization != null && !searchCustomization.CanDelete)
                    {
                        Notification.StatusbarError(Translation.YouCannotDuplicatePredefinedConfigurations);
                        pVal.BubbleEvent = false;
                    }
                    if (pVal.BubbleEvent)
                    {
                        // Clearing the code first is required: SetNewCode only generates a code
                        // when the field is empty, so without this the copy would keep the
                        // original code.
                        EditTextCode.SetDatasourceValue(string.Empty);
                        SetNewCode();
                    }
                }
            }
            else if (menuId == "BOY_63_FORCEUC")
            {
                // After this menu action the editor is reloaded from the SQL field.
                if (!pVal.BeforeAction)
                {
                    _sqlEditorUserControlSqlReport.SetSql(EditTextSql.ValueAsString);
                }
            }
            else if (menuId == "BOY_63_FORCEUCBACK")
            {
                if (!pVal.BeforeAction)
                {
                    // After this menu action the editor's text is written back into the SQL field.
                    _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                }
            }
        }

        // Fills an empty code with the controller's next code and always switches to the custom
        // pane, since new and duplicated records are edited there.
        private void SetNewCode()
        {
            if (EditTextCode.GetDataSourceValueAsString() == string.Empty)
            {
                var code = SearchCustomizationController.Instance.GetNextCode();
                EditTextCode.SetDatasourceValue(code);
            }
            PaneLevel = Panelevels.Custom;
        }
        #endregion

        #region Static
        // Opens a new instance. With a non-empty code it switches to find mode, enters the code
        // and presses item "1" to load that record. A null or empty code leaves the form unloaded.
        public static void OpenForm(string code)
        {
            var form = new SearchCustomizationForm();
            // Items are changed while the form is frozen, so they are not redrawn after each step.
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();
                form.SetupValidValues();
                // The code field is disabled in OK mode, so a saved record's key can't be edited.
                form.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                //fill and search
                if (!string.IsNullOrEmpty(code))
                {
                    form.SwitchToFind();
                    form.EditTexts[EditText.Code].Value = code;
                    form.Buttons["1"].Click();
                }
            }
        }
        #endregion

        // Fills the category combo box from the configured categories. It runs on every open, so
        // categories added since the last open appear.
        private void SetupValidValues()
        {
            ComboboxCategory.SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
        }

        #region Design
        // Builds the layout in code unless a saved layout was loaded. SaveToXML at the end stores
        // the result for later opens.
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            //Chooseformlists
            ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS");

            //LEFT SIDE
            var staticTextCode = StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
            var staticTextName = StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);
            var staticTextGroupName = StaticTexts.Add(StaticText.GroupName, Translation.GroupName, 100);
            var staticTextCategory = StaticTexts.Add(StaticText.Category, SboTranslation.Category, 100);
            var staticTextRemarks = StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);

            //Right side
            var staticTextResultString = StaticTexts.AddToPane(Panelevels.Custom, StaticText.ResultString, Translation.ResultString, 100);
            var staticTextSql = StaticTexts.AddToPane(Panelevels.Custom, StaticText.Sql, SboTranslation.Sql, 100);
            var staticTextUniversalFunction = StaticTexts.AddToPane(Panelevels.Custom, StaticText.UniversalFunction, Translation.UniversalFunction, 100);
            var staticTextActivatorString = StaticTexts.AddToPane(Panelevels.Custom, StaticText.ActivatorString, "UF string", 60);
            var staticTextUsers = StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll, 100);
            var staticTextUfStringExplation = StaticTexts.AddToPane(Panelevels.Custom, StaticText.UfStringExplation, Translation.YouCanUse, 300);
            staticTextUfStringExplation.ForeColorEx = Color.Maroon;
            var staticTextUfStringExplationLine2 = StaticTexts.AddToPane(Panelevels.Custom, StaticText.UfStringExplationLine2, Translation.InTheUf, 300);
            staticTextUfStringExplationLine2.ForeColorEx = Color.Maroon;

            //EditText boxes
            //Left side
            var editTextCode = EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_63_SCONFIG", "Code", 150);
            var editTextName = EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_63_SCONFIG", "Name", 150);
            var editTextGroupName = EditTexts.Add(EditText.GroupName, Translation.GroupName, "@BOY_63_SCONFIG", "U_BOY_GNAME", 150);
            var editTextSearchType = EditTexts.Add(EditText.SearchType, string.Empty, "@BOY_63_SCONFIG", "U_BOY_STYPE", 150);
            // This item only carries U_BOY_STYPE. It is disabled here and moved off the form
            // below, so it is never visible.
            editTextSearchType.Enabled = false; //should not be visible
            var editTextRemarks = EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_63_SCONFIG", "U_BOY_RMKS", 425, 58);
            var checkboxCurrent = CheckBoxes.Add(Checkboxs.Active, SboTranslation.Active, "@BOY_63_SCONFIG", "U_BOY_ACTIVE");

            // Bound to U_BOY_SQL. It is moved off screen further down, and the SQL editor user
            // control shows and edits its text in its place.
            var editTextSql = EditTexts.AddTextAreaToPane(Panelevels.Custom, EditText.Sql, SboTranslation.Sql, "@BOY_63_SCONFIG", "U_BOY_SQL", 665, 251, true);

            //Right side
            var editTextResultString = EditTexts.AddToPane(Panelevels.Custom, EditText.ResultString, Translation.ResultString, "@BOY_63_SCONFIG", "U_BOY_RESTRING", 665);
            var editTextActivatorString = EditTexts.AddToPane(Panelevels.Custom, EditText.ActivatorString, "UF string", "@BOY_63_SCONFIG", "U_BOU_ACSTRING", 100);
            var editTextUniversalFunction = EditTexts.AddToPane(Panelevels.Custom, EditText.UniversalFunction, Translation.UniversalFunction, "@BOY_63_SCONFIG", "U_BOY_UFUNCTION", 150);
            var editTextUsers = EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_63_SCONFIG", "U_BOY_USR", 420);

            // The choose-from-list returns the Code column of the chosen row into this field.
            editTextUniversalFunction.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

            //Linked button
            var linkedButtonUniversalFunction = LinkedButtons.AddToPane(Panelevels.Custom, LinkedButton.UniversalFunction, EditText.UniversalFunction, BoLinkedObject.lf_None);

            //buttons
            var buttonExport = Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            var buttonImport = Buttons.Add(Button.Import, SboTranslation.Import);
            buttonImport.PlaceLeftTo(Button.Export);
            var buttonSelectUsers = Buttons.Add(Button.SelectUsers, "..", 20, 14);

            //Radio buttons
            var radioUsersIncluded = OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_63_SCONFIG", "U_BOY_USRS", string.Empty);
            var radioUsersExcluded = OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_63_SCONFIG", "U_BOY_USRS", RadioButton.UserInclude);

            var comboboxCategory = ComboBoxes.Add(Combobox.Category, true, "@BOY_63_SCONFIG", "U_BOY_CATE", 150);

            radioUsersIncluded.Width = 90;
            radioUsersExcluded.Width = 90;
            // Include writes "0" and exclude writes "1" to U_BOY_USRS. Example: a record with "1"
            // shows the exclude button selected. The include button's ValOff of "1" matches the
            // exclude button's ValOn.
            radioUsersIncluded.ValOn = 0.ToString();
            radioUsersIncluded.ValOff = 1.ToString();
            radioUsersExcluded.ValOn = 1.ToString();
            radioUsersExcluded.ValOff = 0.ToString();

            // Sets the anchor for the rest of the layout: PlaceItems and the relative placements
            // below start from this label.
            staticTextCode.Move(5, 5);

            // EditText placements
            PlaceItems(Panelevels.Custom, true, staticTextCode, editTextCode, staticTextName, editTextName, staticTextGroupName, editTextGroupName, staticTextCategory, comboboxCategory, staticTextUsers, editTextUsers);
            editTextSearchType.Move(-15, -15);
            staticTextRemarks.PlaceRightTo(editTextCode);
            editTextRemarks.PlaceRightTo(staticTextRemarks);

            // Result string and SQL rows start below the users row on the custom pane.
            staticTextResultString.PlaceBelow(staticTextUsers, 5);
            editTextResultString.PlaceRightTo(staticTextResultString);
            staticTextSql.PlaceBelow(staticTextResultString);
            editTextSql.PlaceRightTo(staticTextSql);

            // Radio button placements
            buttonSelectUsers.PlaceRightTo(editTextUsers, 1);
            radioUsersIncluded.PlaceRightTo(buttonSelectUsers, 2);
            radioUsersExcluded.PlaceRightTo(radioUsersIncluded);

            //make sure labels link to edit fields
            staticTextResultString.LinkTo(editTextResultString);
            staticTextSql.LinkTo(editTextSql);

            //OK/Cancel placement
            Buttons.AddOk();
            Buttons.AddCancel();

            // Active checkbox sits above item "1", with the universal-function row above it. The
            // activator-string items follow to its right.
            checkboxCurrent.PlaceAboveEx("1");
            staticTextUniversalFunction.PlaceAboveEx(checkboxCurrent);
            editTextUniversalFunction.PlaceRightTo(staticTextUniversalFunction);
            editTextUniversalFunction.LinkToLinkButton(linkedButtonUniversalFunction);
            staticTextActivatorString.PlaceRightTo(editTextUniversalFunction);
            editTextActivatorString.PlaceRightTo(staticTextActivatorString);

            staticTextUfStringExplation.PlaceRightTo(editTextActivatorString, 5);
            staticTextUfStringExplationLine2.PlaceBelow(staticTextUfStringExplation, 4);

            // Only this field's data binding is used; the SQL editor user control covers its
            // screen area.
            editTextSql.MoveOffScreen();

            //Taborder
            SetTabOrder(editTextCode, editTextName, editTextGroupName, comboboxCategory, editTextUsers, editTextRemarks, editTextResultString, editTextUniversalFunction, editTextActivatorString);

            //Help buttons
            Buttons.AddHelpButton(EditText.Name, false);
            Buttons.AddHelpButton(EditText.GroupName, false);
            Buttons.AddHelpButtonToPane(Panelevels.Custom, EditText.ResultString, true);
            Buttons.AddHelpButtonToPane(Panelevels.Custom, EditText.Sql, true);
            Buttons.AddHelpButtonToPane(Panelevels.Custom, EditText.UniversalFunction, true);
            Buttons.AddHelpButtonToPane(Panelevels.Custom, EditText.ActivatorString, true);

            // Record browsing follows the code field.
            BrowseBy = EditText.Code;

            AddSupportForHebrewLanguage();

            SaveToXML();
        }
        #endregion

        #region GUI properties
        // Each property looks the item up by UID on every access, so it always reflects the form's
        // current item collection.
        private B1EditText EditTextCode
        {
            get { return EditTexts[EditText.Code]; }
        }

        private B1EditText EditTextName
        {
            get { return EditTexts[EditText.Name]; }
        }

        private B1EditText EditTextGroupName
        {
            get { return EditTexts[EditText.GroupName]; }
        }

        private B1EditText EditTextResultString
        {
            get { return EditTexts[EditText.ResultString]; }
        }

        private B1EditText EditTextSql
        {
            get { return EditTexts[EditText.Sql]; }
        }

        private B1EditText EditTextUniversalFunction
        {
            get { return EditTexts[EditText.UniversalFunction]; }
        }

        private B1ComboBox ComboboxCategory
        {
            get { return ComboBoxes[Combobox.Category]; }
        }
        #endregion

        #region Override ShowHelp
        // TopicId is set after the base call, so this topic replaces any value the base
        // implementation set.
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "B1SearchCustomization";
        }
        #endregion
    }
}
