/*
 * Defines the SAP Business One form for editing batch configuration records in the
 * @BOY_41_UFBATCHES table, each of which points to a universal function through U_BOY_UNI.
 * DesignForm builds the layout and saves it to XML, but it skips building when LoadedFromXml
 * reports that a saved layout was loaded. Item, form-data and menu events validate saves, assign
 * codes from UniversalFunctionBatchController and refresh that controller after changes. They also
 * call ChangeVisibleItemsBasedOnFunction, so the SQL box shows only for one kind of function.
 * Import and export go through UniversalFunctionBatchImportExportController for a single file, or
 * through UfBatchImportExportForm for several configurations, and OpenForm creates the form and
 * can load a given code.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using LRF = UniversalFunctions.LRF;

namespace UniversalFunctions.View
    {
    /// <summary>
    /// Binds FormType to the listed event types; choose-from-list, item-pressed and form-data
    /// events feed the branches in EventItem and EventFormData.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ET_FORM_CLOSE, B1EventTypes.ET_FORM_DATA_EVENT, B1EventTypes.ET_ITEM_PRESSED, B1EventTypes.ET_COMBO_SELECT, B1EventTypes.ET_VALIDATE, B1EventTypes.ET_CLICK, B1EventTypes.ET_CHOOSE_FROM_LIST)]
    public class BatchConfigurationForm : ModuleFormAdapterEx
        {
        /// <summary>
        /// EventFormData compares against this value to ignore data events from other forms; it
        /// differs from the identifier passed to the base constructor.
        /// </summary>
        public const string FormType = "BOY_41_BATCHCFFORM";

        /// <summary>
        /// Passes the title, border style, an 810 by 400 size and an identifier to the base form,
        /// then lays out the items.
        /// </summary>
        public BatchConfigurationForm()
            : base(LRF.Translation.UnversalFunctionBatchConfiguration, (BoFormBorderStyle)4, 810, 400, "BOY_41_UFBATCH")
            {
            DesignForm();
            }

        /// <summary>
        /// Routes item events for item "1", the users, export and import buttons, the universal
        /// function choose-from-list and its linked button. The branches are exclusive, so at most
        /// one runs per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
            {
            base.EventItem(pVal);
            // Before a save in add or update mode, Code, Name and the universal function must all
            // be set. SQL text is also required when the chosen function's Function equals the
            // pane level 10 string. Setting BubbleEvent to false cancels the save.
            if (pVal.IsItemPressed("1", EventState.BeforeAction))
                {
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                    // In add mode an empty Code is filled from the controller before the emptiness
                    // check below, so a user who leaves Code blank is not blocked by it.
                    if (pVal.IsFormModeAdd)
                        {
                        SetNewCode();
                        }

                    // U_BOY_UNI is read once and reused for both the presence check and the SQL
                    // check.
                    string uniVersalFunction = DbDsUniversalFunctionBatch.GetValueAsString("U_BOY_UNI");
                    if (string.IsNullOrEmpty(DbDsUniversalFunctionBatch.GetValueAsString("Code")) ||
                        string.IsNullOrEmpty(DbDsUniversalFunctionBatch.GetValueAsString("Name")) ||
                        string.IsNullOrEmpty(uniVersalFunction))
                        {
                        Notification.StatusbarError(LRF.Translation.Missing + ": " + LRF.Translation.CodeNameAndUF);
                        pVal.BubbleEvent = false;
                        }

                    // This check runs even after the check above has cancelled the save, so more
                    // than one error can be reported for one press.
                    if (!string.IsNullOrEmpty(uniVersalFunction))
                        {
                        // GetConfiguration may return null for an unknown code; in that case no
                        // SQL check is made.
                        Model.Configuration universalFunction = UniversalFunctionController.GetConfiguration(uniVersalFunction);
                        if (universalFunction != null)
                            {
                            if (universalFunction.Function == Module.GetPaneLevelAsString(10)
                                && string.IsNullOrEmpty(DbDsUniversalFunctionBatch.GetValueAsString("U_BOY_SQL")))
                                {
                                Notification.StatusbarError(LRF.Translation.Missing + ": " + LRF.Translation.SQL);
                                pVal.BubbleEvent = false;
                                }
                            }
                        }
                    }
                    }

            else if (pVal.IsItemPressed("1", EventState.AfterActionSuccess))
                {
                // When the form is in add mode after a successful save, SetNewCode prepares a code
                // for the next record; it does nothing if Code already holds a value.
                if (pVal.IsFormModeAdd)
                    {
                    SetNewCode();
                    }

                // Refreshes the controller's data so that later lookups and lists see the saved
                // record.
                UniversalFunctionBatchController.Refresh();
                }

            else if (pVal.IsItemPressed(Button.SelectUsers))
                {
                // Opens the user picker for the Users edit text, which is bound to U_BOY_USERS;
                // the last two arguments are passed as null and 0.
                SelectUsers.OpenForm(this, BoFormItemTypes.it_EDIT, EditText.Users, null, 0);
                }

            else if (pVal.IsItemPressed(Button.Export))
                {
                Export();
                }

            else if (pVal.IsItemPressed(Button.Import))
                {
                Import();
                }

            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction))
                {
                // Reads Code from the selected objects. Item visibility is updated from that
                // function's configuration before the code is written into U_BOY_UNI.
                string universalFunctionCode = pVal.SelectedObjects.GetValueAsString("Code");
                Model.Configuration universalFunctionConfiguration = UniversalFunctionController.GetConfiguration(universalFunctionCode);

                ChangeVisibleItemsBasedOnFunction(universalFunctionConfiguration);

                DbDsUniversalFunctionBatch.SetValue("U_BOY_UNI", pVal.SelectedObjects.GetValueAsString("Code"));
                }
            else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction &&
                     pVal.ItemUID.StartsWith(LinkedButton.UniversalFunction))
                {
                // The pressed linked button is matched by prefix and resolved to the edit text it
                // links to. ConfigurationForm then opens with that edit text's bound value, which
                // is the universal function code.
                string editTextUniqueId = LinkedButtons[pVal.ItemUID].InnerItem.LinkTo;
                ConfigurationForm.OpenForm(EditTexts[editTextUniqueId].GetDataSourceValueAsString());
                }
            }

        /// <summary>
        /// Runs when the form opens from a log instance. e.Key is used as the batch code, and that
        /// batch's universal function decides which items are visible.
        /// </summary>
        public override void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
            {
            base.LogInstanceOpenAdditionalActions(e);

            UniversalFunctionBatch universalFunctionBatch = UniversalFunctionBatchController.GetConfiguration(e.Key);
            Model.Configuration universalFunction = UniversalFunctionController.GetConfiguration(universalFunctionBatch.UniversalFunction);
            ChangeVisibleItemsBasedOnFunction(universalFunction);
            }

        public override void EventFormData(B1FormDataEvent pVal)
            {
            base.EventFormData(pVal);

            // Only data events of this form type are handled. A successful update refreshes the
            // controller. A successful load re-enables menu "1287", which EventMenu disables in
            // add and find modes, and reapplies visibility for the loaded record's function.
            if (pVal.FormTypeEx == FormType)
                {
                if (pVal.IsDataUpdate() && pVal.ActionSuccess)
                    {
                    UniversalFunctionBatchController.Refresh();
                    }
                else if (pVal.IsDataLoad() && pVal.ActionSuccess)
                    {
                    EnableMenu("1287", true);
                    Model.Configuration universalFunctionBatch = UniversalFunctionController.GetConfiguration(DbDsUniversalFunctionBatch.GetValueAsString("U_BOY_UNI"));
                    ChangeVisibleItemsBasedOnFunction(universalFunctionBatch);
                    }
                }
            }

        /// <summary>
        /// Shows the SQL label and text area only when the configuration's Function equals the pane
        /// level 10 string. Otherwise, including when the argument is null, it hides them and shows
        /// the no-additional-options text. Callers pass null to reset the form.
        /// </summary>
        private void ChangeVisibleItemsBasedOnFunction(Model.Configuration universalFunction)
            {
            // Focus moves to Name, which this method never hides, so focus is not left on the SQL
            // text area while it is hidden.
            EditTextName.Focus();
            if (universalFunction != null && universalFunction.Function == Module.GetPaneLevelAsString(10))
                {
                StaticTextSql.Visible = true;
                EditTextSql.Visible = true;
                StaticTextNoAdditionalOptions.Visible = false;
                }
            else
                {
                StaticTextSql.Visible = false;
                EditTextSql.Visible = false;
                StaticTextNoAdditionalOptions.Visible = true;
                }
            }

        /// <summary>
        /// Offers importing one file or opening the multiple-import form; Cancel or any other
        /// answer does nothing.
        /// </summary>
        private void Import()
            {
            MessageBoxButton choice = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);
            switch (choice)
                {
                case MessageBoxButton.Button1:
                    string file = SBO.UI.Dialogs.OpenFileDialog.ChooseFile();
                    // An empty or null path ends the import without changing the form.
                    if (!string.IsNullOrEmpty(file))
                        {
                        // Switches to add mode through menu "1282", whose EventMenu branch assigns
                        // a new code, hides the SQL items and refreshes, so the imported values
                        // land in a new record.
                        if (Mode != BoFormMode.fm_ADD_MODE)
                            {
                            B1MenuItem.ActivateMenuItem("1282");
                            }
                        // The file is checked before any values are written; an invalid file only
                        // shows a message and leaves the form in add mode.
                        bool valid = UniversalFunctionBatchImportExportController.IsUfBatchXmlFile(file);
                        if (valid)
                            {
                            UniversalFunctionBatchImportExportController.Import(file, this);
                            // Import fills the form's items, so the universal function is read
                            // back from its edit text to set visibility. A null configuration
                            // leaves the add-mode reset in place.
                            Model.Configuration universalFunction = UniversalFunctionController.GetConfiguration(EditTextUniversalFunction.ValueAsString);
                            if (universalFunction != null)
                                {
                                ChangeVisibleItemsBasedOnFunction(universalFunction);
                                }
                            }
                        else
                            {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid, LRF.Translation.UFBatchConfiguration));
                            }
                        }
                    break;

                case MessageBoxButton.Button2:
                    // Opens the import/export form with argument 1; ExportMultiple opens it with
                    // 2.
                    UfBatchImportExportForm.OpenForm(1);
                    break;
                }
            }

        private void Export()
            {
            // Exporting the single loaded record is only offered in OK or update mode, where a
            // record is on screen; in any other mode the multiple-export form opens directly.
            if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
                {
                MessageBoxButton choice = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);
                switch (choice)
                    {
                    case MessageBoxButton.Button1:
                        string file = SBO.UI.Dialogs.SaveFileDialog.ChooseFile();

                        if (!string.IsNullOrEmpty(file))
                            {
                            // Writes the current form's configuration to the chosen path, then
                            // reports success; an empty path skips both steps.
                            UniversalFunctionBatchImportExportController.Export(this, file);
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

        private void ExportMultiple()
            {
            // Refreshes the controller so that the multiple-export list includes recent changes,
            // then calls Addon.SetupEventFilter before opening the form.
            UniversalFunctionBatchController.Refresh();
            Addon.SetupEventFilter();
            UfBatchImportExportForm.OpenForm(2);
            }

        /// <summary>
        /// Resets the form for add and find, guards the removal of a configuration that is still in
        /// use, and assigns a new code after menu "1287".
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
            {
            base.EventMenu(pVal);

            string menu = pVal.MenuUID;
            switch (menu)
                {
                case "1282": // {add}
                    // Prefills the next code, hides the SQL items, focuses Code, and disables menu
                    // "1287" until a record is loaded again in EventFormData.
                    SetNewCode();
                    ChangeVisibleItemsBasedOnFunction(null);
                    EditTextCode.Focus();
                    EnableMenu("1287", false);
                    UniversalFunctionBatchController.Refresh();
                    break;
                case "1281": // {find}
                    // No record is shown yet in find mode, so the SQL items are hidden and menu
                    // "1287" is disabled.
                    ChangeVisibleItemsBasedOnFunction(null);
                    EditTextCode.Focus();
                    EnableMenu("1287", false);
                    break;
                case "1283":
                    // Removal is refused while any schedule's BatchConfiguration equals this code,
                    // and the error names the first such schedule. Otherwise the user must
                    // confirm. Checking BubbleEvent first respects a cancellation made earlier in
                    // the chain.
                    if (pVal.BeforeAction)
                        {
                        string code = EditTextCode.GetDataSourceValueAsString();
                        // FirstOrDefault yields null when no schedule uses the code, which lets
                        // the removal continue to the prompt.
                        UniversalFunctionCompanySchedule schedule = UniversalFunctionScheduleController.GetSchedules().FirstOrDefault(x => x.BatchConfiguration == code);

                        if (pVal.BubbleEvent && schedule != null)
                            {
                            Notification.StatusbarError(string.Format(LRF.Translation.ThisConfigurationIsUsedByAScheduleWithTheNameTheConfigurationCannotBeDeletedUntilItIsNoLongerInUse, schedule.Name));
                            pVal.BubbleEvent = false;
                            }

                        if (pVal.BubbleEvent)
                            {
                            if (!Notification.Prompt(LRF.Translation.AreYouSureYouWantToRemove))
                                {
                                pVal.BubbleEvent = false; // If users doesn't want to remove, don't bubble event
                                }
                            else
                                {
                                ChangeVisibleItemsBasedOnFunction(null);
                                UniversalFunctionBatchController.Refresh();
                                }
                            }
                        }
                    // Once the removal has run, the controller is refreshed again so the deleted
                    // code drops out of its data.
                    if (!pVal.BeforeAction)
                        {
                        UniversalFunctionBatchController.Refresh();
                        }
                    break;
                case "1287":
                    // After menu "1287" runs, the menu is disabled and a new code is always
                    // written. Unlike SetNewCode, SetNewAutoCode overwrites any existing Code
                    // value.
                    if (!pVal.BeforeAction)
                        {
                        EnableMenu("1287", false);
                        SetNewAutoCode();
                        }
                    break;
                }
            }

        /// <summary>
        /// Fills Code from GetNextCode only when it is empty, so a code the user typed or one set
        /// earlier is kept.
        /// </summary>
        private void SetNewCode()
            {
            if (DbDsUniversalFunctionBatch.GetValueAsString("Code") == string.Empty)
                {
                string newCode = UniversalFunctionBatchController.GetNextCode();
                DbDsUniversalFunctionBatch.SetValue("Code", newCode);
                }
            }

        /// <summary>
        /// Unconditional variant, used only after menu "1287".
        /// </summary>
        private void SetNewAutoCode()
            {
            string newCode = UniversalFunctionBatchController.GetNextCode();
            DbDsUniversalFunctionBatch.SetValue("Code", newCode);
            }

        /// <summary>
        /// Creates the form, and inside a freeze sets the title and disables Code in OK mode so a
        /// saved record's key cannot be edited. For a non-empty code it types that code into Code
        /// and presses item "1"; null or empty opens the form without loading a record.
        /// </summary>
        public static void OpenForm(string codeToOpen)
            {
            BatchConfigurationForm universalFunctionBatch = new BatchConfigurationForm();

            using (universalFunctionBatch.Freeze())
                {
                universalFunctionBatch.AddEnviromentInformationToTitle();
                universalFunctionBatch.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                if (!string.IsNullOrEmpty(codeToOpen))
                    {
                    universalFunctionBatch.EditTexts[EditText.Code].ValueAsString = codeToOpen;
                    universalFunctionBatch.Buttons["1"].Click();
                    }
                }
            }

        private void DesignForm()
            {
            // Returns at once when a saved layout was loaded; otherwise the items below are built
            // and SaveToXML at the end stores them for later instances.
            if (LoadedFromXml())
                {
                return;
                }

            // The choose-from-list on BOY_41_FUNCTIONS gets a condition on U_BOY_FUNC built from
            // the two configuration type strings. PadLeft adds leading zeros only to strings
            // shorter than eight characters, for example "7" becomes "00000007", and leaves longer
            // ones unchanged.
            B1Conditions conditions = new B1Conditions("U_BOY_FUNC", new[]
                                                                    {
                                                                        ConfigurationType.FileExporter.ToString().PadLeft(8, '0'),
                                                                        ConfigurationType.FileImporter.ToString().PadLeft(8, '0')
                                                                    });

            // The literal "BOY_CF1" equals ChooseFromList.UniversalFunction, which later binds the
            // list to the universal function edit text.
            ChooseFromLists.Add("BOY_CF1", "BOY_41_FUNCTIONS", false, conditions);

            // Labels use literal UIDs BOY_S1 to BOY_S7 that match the StaticText constants.
            // StaticTextSql finds the SQL label through StaticText.Sql, so the literal and the
            // constant must stay equal.
            B1StaticText staticTextCode = StaticTexts.Add("BOY_S1", SboTranslation.Code, 100);
            B1StaticText staticTextName = StaticTexts.Add("BOY_S2", SboTranslation.Name, 100);
            B1StaticText staticTextRemarks = StaticTexts.Add("BOY_S3", SboTranslation.Remarks, 60);
            B1StaticText staticTextSql = StaticTexts.Add("BOY_S4", LRF.Translation.SQL, 100);
            B1StaticText staticTextUsers = StaticTexts.Add("BOY_S5", SboTranslation.UsersEmptyAll, 100);
            B1StaticText staticDidYouKnow = StaticTexts.Add("BOY_S6", LRF.Translation.DidYouKnowThatYouCanRunTheseOnASchedule, 245);

            B1StaticText staticSelectUf = StaticTexts.Add("BOY_S7", LRF.Translation.SelectUF, 100);

            staticDidYouKnow.ForeColorEx = System.Drawing.Color.Maroon;
            B1StaticText staticExtraInfo = StaticTexts.Add(StaticText.NoAdditionalOptions, LRF.Translation.NoAdditionalOptions, 200);

            B1EditText editTextCode = EditTexts.Add(EditText.Code, SboTranslation.Code, "@BOY_41_UFBATCHES", "Code", 150);
            B1EditText editTextName = EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_41_UFBATCHES", "Name", 150);
            B1EditText editTextRemarks = EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks, "@BOY_41_UFBATCHES", "U_BOY_REMARK", 425, 44);
            B1CheckBox checkboxActive = CheckBoxes.Add(Checkbox.Active, SboTranslation.Active, "@BOY_41_UFBATCHES", "U_BOY_ACTIVE", 95);
            B1CheckBox checkBoxShowIf = CheckBoxes.Add(Checkbox.ShowInForm, LRF.Translation.ShowAsOptionInTheBatchRunnerForm, "@BOY_41_UFBATCHES", "U_BOY_SHOWIF", 225);
            B1CheckBox checkBoxLogging = CheckBoxes.Add(Checkbox.Logging, LRF.Translation.LoggingEnabled, "@BOY_41_UFBATCHES", "U_BOY_LOGGING", 110);
            B1EditText editTextSql = EditTexts.AddTextArea(EditText.Sql, SboTranslation.Sql, "@BOY_41_UFBATCHES", "U_BOY_SQL", 665, 235, true);
            B1EditText editTextUsers = EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll, "@BOY_41_UFBATCHES", "U_BOY_USERS", 420);
            B1EditText editTextUniversalFunction = EditTexts.Add(EditText.UniversalFunction, LRF.Translation.UniversalFunction, "@BOY_41_UFBATCHES", "U_BOY_UNI", 150);
            Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            Buttons.Add(Button.Import, SboTranslation.Import).PlaceLeftTo(Button.Export);
            B1Button buttonUsers = Buttons.Add(Button.SelectUsers, "..", 20, 14);

            // Both option buttons bind U_BOY_USETTINGS and the exclude button is grouped with the
            // include one, so include stores "0" and exclude stores "1" in the same field.
            B1OptionBtn radioButtonUserInclude = OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_41_UFBATCHES", "U_BOY_USETTINGS", string.Empty);
            B1OptionBtn radioButtonUserExclude = OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_41_UFBATCHES", "U_BOY_USETTINGS", RadioButton.UserInclude);

            radioButtonUserInclude.Width = 90;
            radioButtonUserExclude.Width = 90;

            radioButtonUserInclude.ValOn = 0.ToString();
            radioButtonUserInclude.ValOff = 1.ToString();
            radioButtonUserExclude.ValOn = 1.ToString();
            radioButtonUserExclude.ValOff = 0.ToString();

            Buttons.AddOk();
            Buttons.AddCancel();


            // Later placements are relative to items placed here, so the order of these calls
            // matters.
            staticTextCode.Move(5, 5);
            PlaceItems(2, true, staticTextCode, editTextCode,
                                staticTextName, editTextName,
                                staticSelectUf, editTextUniversalFunction);

            staticTextUsers.PlaceBelow(staticSelectUf, 5);
            PlaceItems(2, true, staticTextUsers, editTextUsers,
                                staticTextSql, editTextSql);

            staticExtraInfo.PlaceBelow(editTextUsers);

            staticTextRemarks.PlaceRightTo(editTextCode);
            editTextRemarks.PlaceRightTo(staticTextRemarks);

            buttonUsers.PlaceRightTo(editTextUsers, 1);
            radioButtonUserInclude.PlaceRightTo(buttonUsers, 2);
            radioButtonUserExclude.PlaceRightTo(radioButtonUserInclude);

            // These are positioned relative to items "1" and "2", which must already exist at this
            // point.
            checkboxActive.PlaceAboveEx("1", 10);
            checkBoxLogging.PlaceRightTo(checkboxActive);
            checkBoxShowIf.PlaceRightTo(checkBoxLogging);
            staticDidYouKnow.PlaceRightTo("2", 1);

            // The choose-from-list returns Code into the universal function field. The linked
            // button added next is the item EventItem matches by prefix to open ConfigurationForm.
            editTextUniversalFunction.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");
            B1LinkedButton linkedButtonUniversalFunction = LinkedButtons.Add(LinkedButton.UniversalFunction, EditText.UniversalFunction, BoLinkedObject.lf_None);
            editTextUniversalFunction.LinkToLinkButton(linkedButtonUniversalFunction);

            // The SQL items start hidden; ChangeVisibleItemsBasedOnFunction shows them when a
            // matching function is chosen or loaded.
            editTextSql.Visible = false;
            staticTextSql.Visible = false;

            Buttons.AddHelpButton(EditText.UniversalFunction, true);

            SetTabOrder(editTextCode, editTextName, editTextUniversalFunction, editTextRemarks, editTextUsers, editTextSql);

            // Record browsing is keyed on the Code edit text.
            BrowseBy = EditText.Code;

            AddSupportForHebrewLanguage();
            SaveToXML();
            }

        public override void ShowHelp(HelpEventArgs e)
            {
            base.ShowHelp(e);
            // Points help at the batch configuration topic after the base handling has run.
            e.TopicId = "UniversalFunctionBatchConfiguration";
            }

        /// <summary>
        /// These properties look items up by UID, so each read depends on DesignForm or the saved
        /// layout having created the item.
        /// </summary>
        private B1EditText EditTextCode
            {
            get { return EditTexts[EditText.Code]; }
            }

        private B1EditText EditTextName
            {
            get { return EditTexts[EditText.Name]; }
            }

        private B1StaticText StaticTextSql
            {
            get { return StaticTexts[StaticText.Sql]; }
            }

        private B1EditText EditTextSql
            {
            get { return EditTexts[EditText.Sql]; }
            }

        private B1StaticText StaticTextNoAdditionalOptions
            {
            get { return StaticTexts[StaticText.NoAdditionalOptions]; }
            }

        /// <summary>
        /// All Code, Name and U_BOY_ fields are read and written through this table data source.
        /// </summary>
        private B1DBDatasource DbDsUniversalFunctionBatch
            {
            get { return DBDatasources["@BOY_41_UFBATCHES"]; }
            }

        private B1EditText EditTextUniversalFunction
            {
            get { return EditTexts[EditText.UniversalFunction]; }
            }

        /// <summary>
        /// UID constants; several are also written as literals in DesignForm and must match them.
        /// </summary>
        private struct Button
            {
            public const string Import = "BOY_B4";
            public const string Export = "BOY_B3";
            public const string SelectUsers = "BOY_B2";
            }

        private struct Checkbox
            {
            public const string Active = "BOY_CB1";
            public const string ShowInForm = "BOY_CB2";
            public const string Logging = "BOY_CB3";
            }

        private struct ChooseFromList
            {
            public const string UniversalFunction = "BOY_CF1";
            }

        public struct EditText
            {
            public const string Code = "BOY_E1";
            public const string Name = "BOY_E2";
            public const string Remarks = "BOY_E3";
            public const string Sql = "BOY_E4";
            public const string Users = "BOY_E5";
            public const string UniversalFunction = "BOY_E6";
            }

        private struct LinkedButton
            {
            public const string UniversalFunction = "BOY_L1";
            }

        private struct RadioButton
            {
            public const string UserInclude = "BOY_R1";
            public const string UserExclude = "BOY_R2";
            }

        private struct StaticText
            {
            public const string Code = "BOY_S1";
            public const string Name = "BOY_S2";
            public const string Remarks = "BOY_S3";
            public const string Sql = "BOY_S4";
            public const string Users = "BOY_S5";
            public const string DidYouKnow = "BOY_S6";
            public const string SelectUniversalFunction = "BOY_S7";
            public const string NoAdditionalOptions = "BOY_S8";
            }
        }
    }
