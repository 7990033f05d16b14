/*
 * Handles the item, menu, form-data and right-click events of the universal function configuration
 * form, which edits one header record in @BOY_41_FUNCTIONS and its line tables. Before the
 * add/update button runs, the item handler copies text from the embedded SQL, macro and code
 * editors into the datasource and checks the fields required by the active pane (PaneLevel). A
 * failed check cancels the action by setting BubbleEvent to false. After a successful add, the new
 * code is either sent back to the form that opened this one or the form is reset for the next add.
 * Data-load events push stored text into the editor user controls, and a successful add, update or
 * delete refreshes ConfigurationController and the event filter. C# code is edited on a separate
 * STA thread and written back through form_SaveData, which looks the form up again by its unique
 * ID.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.UserControls;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter.Control;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using Notification = SBO.UI.Notification;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Line loop item UID field; the save validation treats it as mandatory when the line loop
        /// pane is active.
        /// </summary>
        private B1EditText EditTextLineLoopLineItemUid => EditTexts["BOY_108"];

        /// <summary>
        ///     Return the DBDatasource of the Header table (@BOY_41_FUNCTIONS)
        /// </summary>
        internal B1DBDatasource Dbds => DBDatasources["@BOY_41_FUNCTIONS"];

        /// <summary>
        /// The branches of the if/else chain are exclusive. The per-pane EventItem* handlers at the
        /// end run for every event that reaches them. A validation failure that returns early skips
        /// them, but failures that only set BubbleEvent (code uniqueness, line loop item UID) still
        /// reach them.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Only events whose form type matches this form are processed; all others stop after
            // the base handler.
            if (pVal.FormTypeEx != FormType)
                return;

            // When BOY_5 is validated on a form opened to create a function for another window
            // (target value non-empty), the typed suffix becomes the value sent back. It is stored
            // in U_BOY_FT_SUFFIX only if it is at most 6 characters: "ABC123" is stored, while
            // "ABC1234" stays only in the user datasource.
            if (pVal.IsValidate("BOY_5"))
            {
                if (UserDatasourceAddTargetUf.ValueAsString != string.Empty)
                {
                    string suffix = EditTexts[pVal.ItemUID].ValueAsString;
                    UserDatasourceAddTargetUf.ValueAsString = suffix;
                    if (suffix.Length <= 6)
                        Dbds.SetValue("U_BOY_FT_SUFFIX", suffix);
                }
            }
            else if (pVal.IsComboSelect("BOY_8", EventState.After) && !pVal.IsFormModeFind)
            {
                // A new type chosen in the BOY_8 combo switches the pane, except in find mode.
                // This call passes false, whereas the open path passes true.
                ChangeFunctionConfigurationPanelevel(false);
            }
            else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && !pVal.BeforeAction && Visible &&
                     State != BoFormStateEnum.fs_Minimized)
            {
                // With a raw client version at or above this threshold and no items on the form
                // yet, there is nothing to lay out, so the resize is skipped.
                if (SboVersion.Raw >= 920003 && Items.Count == 0)
                    return;
                ControlResizeOfConfiguration();
            }
            else if (pVal.IsItemPressed("1", EventState.Before))
            {
                // Only add or update saves are checked; in any other mode the button press passes
                // through unvalidated.
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                {
                    // SetNewCode runs before the required-field check below, so in add mode that
                    // check sees whatever code it assigns.
                    if (pVal.IsFormModeAdd)
                        SetNewCode();

                    // Each call pairs a line table with the UID of its matrix. Tables L06 to L10
                    // are passed with null instead of a matrix UID.
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L02", "BOY_32");
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L03", "BOY_66");
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L05", "BOY_138");
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L04", "BOY_137");
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L01", "BOY_9");
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L06", null);
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L07", null);
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L08", null);
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L09", null);
                    FixMissingDatasourcesController.FixMissingDatasources(this, "@BOY_41_FUNC_L10", null);

                    // Code, name and function type are required for every pane; if any is empty,
                    // the save is cancelled before the pane checks run.
                    if (string.IsNullOrEmpty(Dbds.GetValueAsString("Code")) ||
                        string.IsNullOrEmpty(Dbds.GetValueAsString("Name")) ||
                        string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_FUNC")))
                    {
                        Notification.StatusbarError(LRF.Translation.CodeNameAndTypeAllNeedToBeFilled);
                        pVal.BubbleEvent = false;
                        return;
                    }

                    // On HANA in add mode, existing codes are counted case-insensitively, so a new
                    // "abc" clashes with a stored "ABC". EventFormData repeats the same query
                    // before the add.
                    if (SBO.QuariFen.Addon.IsHanaConnection && pVal.IsFormModeAdd)
                    {
                        string code = Dbds.GetValueAsString("Code");
                        IDataLayerCommand cmd =
                            new DataLayerCommand("SELECT COUNT(*) FROM \"@BOY_41_FUNCTIONS\" WHERE UPPER(\"Code\")=UPPER(@Code)");
                        cmd.AddParameter("@Code", code);
                        if (DataLayer.GetValueAsInteger(cmd, QueryParsingOptions.UseUserAccessRight) > 0)
                        {
                            Notification.StatusbarError("Code need to be unique");
                            pVal.BubbleEvent = false;
                        }
                    }

                    // Crystal Report: the copies count defaults to "1" when empty. Then a report
                    // file is required, a save file is required when saving is ticked, and at
                    // least one of save, open or print must be ticked.
                    if (PaneLevel == ConfigurationType.CrystalReport)
                    {
                        if (string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_CRNUMCPEX")))
                            Dbds.SetValue("U_BOY_CRNUMCPEX", "1");

                        string crystalFile = Dbds.GetValueAsString("U_BOY_CRFILE");
                        bool saveToFile = Dbds.GetValueAsString("U_BOY_CRACTSR") == "Y";
                        bool openReport = Dbds.GetValueAsString("U_BOY_CRACTOR") == "Y";
                        bool printReport = Dbds.GetValueAsString("U_BOY_CRACTPR") == "Y";
                        string saveFile = Dbds.GetValueAsString("U_BOY_CRSAVEFILE");
                        if (crystalFile == string.Empty)
                        {
                            Notification.StatusbarError(LRF.Translation.NoCrystalReportFileWasChosen);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (saveToFile && saveFile == string.Empty)
                        {
                            Notification.StatusbarError(LRF.Translation.NoCrystalReportSaveFileWasChosen);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (!saveToFile && !openReport && !printReport)
                        {
                            Notification.StatusbarError(LRF.Translation.ACrystalReportMustTakeAtLeastOneAction);
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }

                    // ValidateContentCreator reports a failure only through BubbleEvent, so it is
                    // read back here to stop the remaining checks.
                    if (PaneLevel == ConfigurationType.ContentCreator)
                    {
                        ValidateContentCreator(pVal);
                        if (!pVal.BubbleEvent)
                            return;
                    }

                    if (PaneLevel == ConfigurationType.LineLoop)
                    {
                        // The editor text is flushed into the datasource first, so the save stores
                        // what is shown in the editor.
                        _sqlEditorUserControlLineLoop.SendSqlBackToUdo();
                        if (EditTextLineLoopLineItemUid.ValueAsString == string.Empty)
                        {
                            Notification.StatusbarError(LRF.Translation.ItemUidIsMandatoryForALineLoopConfiguration);
                            pVal.BubbleEvent = false;
                        }
                    }

                    // SQL report: after the editor is flushed, the SQL must be non-empty and both
                    // width and height must be above 0. Only the first failing check is reported.
                    if (PaneLevel == ConfigurationType.SqlReport)
                    {
                        _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                        string sql = Dbds.GetValueAsString("U_BOY_SQL");
                        int width = Dbds.GetValueAsInteger("U_BOY_WDT");
                        int height = Dbds.GetValueAsInteger("U_BOY_HGT");
                        if (string.IsNullOrEmpty(sql))
                        {
                            Notification.StatusbarError(LRF.Translation.NoSqlDefined);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (width <= 0)
                        {
                            Notification.StatusbarError(LRF.Translation.NoWidthDefined);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (height <= 0)
                        {
                            Notification.StatusbarError(LRF.Translation.NoHeightDefined);
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }

                    if (PaneLevel == ConfigurationType.Macro)
                    {
                        // The macro text is flushed from the editor before it is inspected, so the
                        // check sees the current edit.
                        _configurationFormMacroEditorUserControl.SendMacroTextBackToUdo();
                        string macroText = Dbds.GetValueAsString("U_BOY_MCRO");
                        // The prompt appears when the macro calls Sleep(...) without any
                        // SendKeys(...), ignoring case. "sleep(500)" alone triggers it;
                        // "Sleep(500) SendKeys(x)" does not.
                        if (Regex.IsMatch(macroText, "Sleep\\(.*\\)", RegexOptions.IgnoreCase) &&
                            !Regex.IsMatch(macroText, "SendKeys\\(.*\\)", RegexOptions.IgnoreCase))
                        {
                            // Button1 (Yes) leaves the switch and the save continues. No answer or
                            // No cancels. MoreInfo opens the help page and also cancels, so the
                            // user must press the button again.
                            switch (Notification.Prompt(
                                LRF.Translation.TheMacroContainsASleepCommandButNoSendKeysCommandContinue,
                                SboTranslation.Yes, SboTranslation.No, SboTranslation.MoreInfo, MessageBoxButton.Button1))
                            {
                                case MessageBoxButton.None:
                                case MessageBoxButton.Button2:
                                    pVal.BubbleEvent = false;
                                    return;
                                case MessageBoxButton.Button3:
                                    SBO.Businesslogic.ExternalLauncher.Run("www.vendor.example/Link/MacroSleep");
                                    pVal.BubbleEvent = false;
                                    return;
                            }
                        }
                    }

                    // The file exporter requires only a log folder.
                    if (PaneLevel == ConfigurationType.FileExporter && string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_FE_LOG")))
                    {
                        Notification.StatusbarError(LRF.Translation.PleaseSpecifyALogFolder);
                        pVal.BubbleEvent = false;
                        return;
                    }

                    // The file importer requires log, work, success and error folders, checked in
                    // that order; only the first missing one is reported.
                    if (PaneLevel == ConfigurationType.FileImporter)
                    {
                        if (string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_FI_LOG")))
                        {
                            Notification.StatusbarError(LRF.Translation.PleaseSpecifyALogFolder);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_FI_WORK")))
                        {
                            Notification.StatusbarError(LRF.Translation.PleaseSpecifyAWorkFolder);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_FI_SUCCESS")))
                        {
                            Notification.StatusbarError(LRF.Translation.PleaseSpecifyASuccessFolder);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (string.IsNullOrEmpty(Dbds.GetValueAsString("U_BOY_FI_ERROR")))
                        {
                            Notification.StatusbarError(LRF.Translation.PleaseSpecifyAErrorFolder);
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }

                    // Dynamic code has no required fields here; the editor text is only flushed so
                    // it is saved.
                    if (PaneLevel == ConfigurationType.DynamicCode)
                        _codeEditorUserControl.SendCodeBackTextToUdo();

                    // Dashboard applies the same width and height rules as the SQL report, without
                    // requiring SQL.
                    if (PaneLevel == ConfigurationType.Dashboard)
                    {
                        int width = Dbds.GetValueAsInteger("U_BOY_WDT");
                        int height = Dbds.GetValueAsInteger("U_BOY_HGT");
                        if (width <= 0)
                        {
                            Notification.StatusbarError(LRF.Translation.NoWidthDefined);
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (height <= 0)
                        {
                            Notification.StatusbarError(LRF.Translation.NoHeightDefined);
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }
                }
            }
            else if (pVal.IsItemPressed("1", EventState.AfterSuccess))
            {
                // The target item and form UIDs are present in the user datasources when this form
                // was opened from another form to create a function.
                string addTargetItemUid = UserDatasourceAddTargetItemUid.ValueAsString;
                string addTargetFormUid = UserDatasourceAddTargetParentFormUid.ValueAsString;
                // The value is sent back only after an add; an update of an opened-for-target form
                // falls through both branches and changes nothing.
                if (!string.IsNullOrEmpty(addTargetItemUid) && !string.IsNullOrEmpty(addTargetFormUid) &&
                    pVal.IsFormModeAdd)
                {
                    SendNewlyCreatedToWindowThatOpenedConfiguration(pVal, addTargetItemUid, addTargetFormUid);
                }
                else if (pVal.IsFormModeAdd)
                {
                    // After a plain add the form stays in add mode for the next record. U_BOY_FUNC
                    // is set to the current pane number padded to 8 digits (pane 5 gives
                    // "00000005"), so the type is kept, and all four editors are cleared.
                    SetNewCode();
                    Dbds.SetValue("U_BOY_FUNC",
                        PaneLevel.ToString(CultureInfo.InvariantCulture).PadLeft(8, '0'));
                    _configurationFormMacroEditorUserControl.SetMacroText(string.Empty);
                    _sqlEditorUserControlSqlReport.SetSql(string.Empty);
                    _sqlEditorUserControlLineLoop.SetSql(string.Empty);
                    _codeEditorUserControl.SetCode(string.Empty);
                }
            }
            else if (pVal.IsItemPressed("BOY_52"))
            {
                Export();
            }
            else if (pVal.IsItemPressed("BOY_51"))
            {
                Import();
            }

            // Each pane's own handler sees every event that is not returned from above, whatever
            // the active pane is.
            EventItemContentCreator(pVal);
            EventItemMustHaveSpecificValue(pVal);
            EventItemCrystalReport(pVal);
            EventItemExternalLauncher(pVal);
            EventItemLineLoop(pVal);
            EventItemMacro(pVal);
            EventItemDynamicCode(pVal);
            EventItemSqlReport(pVal);
            EventItemFileExporter(pVal);
            EventItemFileImporter(pVal);
            EventItemDashboard(pVal);
        }

        /// <summary>
        ///     Run additional actions after the form has opened
        /// </summary>
        /// <param name="e"></param>
        public override void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
        {
            base.LogInstanceOpenAdditionalActions(e);
            // Valid values are loaded before the pane is chosen and laid out, so the pane switch
            // and the file import and export views work on filled lists.
            SetupValidValues();
            ChangeFunctionConfigurationPanelevel(true);
            UpdateFileImportData();
            ShowHideComponentsOfFileExporter();
            ControlResizeOfConfiguration();
            // Only the active pane's editor is loaded from its bound edit text and made read-only;
            // the other editors are left as they are.
            if (PaneLevel == ConfigurationType.Macro)
            {
                _configurationFormMacroEditorUserControl.SetMacroText(EditTextMacroMacroText.ValueAsString);
                _configurationFormMacroEditorUserControl.SetAsReadOnly();
            }
            else if (PaneLevel == ConfigurationType.SqlReport)
            {
                _sqlEditorUserControlSqlReport.SetSql(EditTextSqlReportSql.ValueAsString);
                _sqlEditorUserControlSqlReport.SetAsReadOnly();
            }
            else if (PaneLevel == ConfigurationType.LineLoop)
            {
                _sqlEditorUserControlLineLoop.SetSql(EditTextLineLoopSql.ValueAsString);
                _sqlEditorUserControlLineLoop.SetAsReadOnly();
            }
            else if (PaneLevel == ConfigurationType.DynamicCode)
            {
                _codeEditorUserControl.SetCode(EditTextDynamicCodeCode.ValueAsString);
                _codeEditorUserControl.SetAsReadOnly();
            }
        }

        private void SetupValidValues()
        {
            // The configuration types are added first, then each pane's open routine sets up its
            // own lists in turn.
            AddTypesToConfiguration();
            OpenFormMustHaveSpecificValue();
            OpenFormMessage();
            OpenFormSqlReport();
            OpenFormDashboard();
            OpenFormContentCreator();
            OpenFormCrystalReport();
            OpenFormExternalLauncher();
            OpenFormLineLoop();
            OpenFormMacro();
            OpenFormFileExporter();
            OpenFormDynamicCode();
        }

        /// <summary>
        /// Thread.Start is called without arguments here, so the form ID, code, references and
        /// field name are passed to ShowCSharpForm through fields. A second call before the thread
        /// reads them would overwrite them.
        /// </summary>
        private void OpenCSharpForm(string cSharpField, string defaultIfEmpty)
        {
            _formUniqueId = UniqueID;
            // An empty field falls back to defaultIfEmpty, and empty references fall back to the
            // default references from CSharpImportTemplateController.
            _cSharpCode = Dbds.GetValueAsString("U_" + cSharpField);
            if (string.IsNullOrEmpty(_cSharpCode))
                _cSharpCode = defaultIfEmpty;

            _codeReferences = Dbds.GetValueAsString("U_BOY_FE_CODER");
            if (string.IsNullOrEmpty(_codeReferences))
                _codeReferences = CSharpImportTemplateController.GetDefaultReferences();
            _cSharpField = cSharpField;
            // Windows Forms needs an STA thread. IsBackground keeps an open editor from holding
            // the process alive when the add-on exits.
            var thread = new Thread(ShowCSharpForm);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs on the editor thread. The editor gets the captured unique ID so that form_SaveData
        /// can find this form again by ID.
        /// </summary>
        private void ShowCSharpForm()
        {
            try
            {
                var editorForm = new CSharpEditorForm(_formUniqueId, _cSharpCode, _codeReferences, null, _cSharpField);
                editorForm.SaveData += form_SaveData;
                editorForm.Show();

                // Show does not block, so Application.Run keeps a message loop on this thread for
                // the editor window.
                System.Windows.Forms.Application.Run(new System.Windows.Forms.ApplicationContext());
            }
            catch (Exception ex)
            {
                // Exceptions are shown rather than left to escape the background thread.
                Addon.ShowError(ex);
            }
        }

        /// <summary>
        /// Raised by the editor when it saves. It writes the code to U_ plus the field name and the
        /// references to U_BOY_FE_CODER on the form found by ID, not on this instance. An OK-mode
        /// form is switched to update so the change can be saved.
        /// </summary>
        private void form_SaveData(string uniqueId, string code, string references, int? rowIndex, string cSharpField)
        {
            B1Form form;
            if (B1Form.IsFormOpen(uniqueId, false, out form, 0))
            {
                B1DBDatasource dbds = form.DBDatasources["@BOY_41_FUNCTIONS"];
                dbds.SetValue("U_" + cSharpField, code);
                dbds.SetValue("U_BOY_FE_CODER", references);
                if (form.Mode == BoFormMode.fm_OK_MODE)
                    form.SwitchToUpdate();
            }
            else
            {
                // If the configuration form has been closed meanwhile, the code cannot be written
                // back and the user gets a Windows message box instead.
                System.Windows.Forms.MessageBox.Show(LRF.Translation.CouldNotSaveCodeBack);
            }
        }

        /// <summary>
        /// Writes a chosen folder into the named edit text's datasource and switches to update
        /// mode. An empty result leaves both the field and the mode unchanged.
        /// </summary>
        private void ChooseFileAndSaveToEdittext(string editText)
        {
            string folder = SBO.UI.Dialogs.FolderBrowserDialog.ChooseFolder();
            if (!string.IsNullOrEmpty(folder))
            {
                EditTexts[editText].SetDatasourceValue(folder);
                SwitchToUpdate();
            }
        }

        /// <summary>
        /// Standard menu IDs act after the action, except remove and duplicate, which must act
        /// before it so they can cancel it. Each custom BOY_41_* menu fires on the phase it checks
        /// below.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);
            switch (pVal.MenuUID)
            {
                case "1282":
                    if (pVal.BeforeAction)
                        break;
                    // After the action the form is prepared for a new record.
                    ReadyFormToAddMode();
                    break;
                case "1281":
                    if (pVal.BeforeAction)
                        break;
                    // After the action the pane is reset to 0, the code field gets focus and
                    // duplicate is disabled.
                    PaneLevel = 0;
                    EditTextCode.Focus();
                    EnableMenu("1287", false);
                    break;
                case "1283":
                    // Remove must first pass the optional AllowRemoveCheckAction veto for this
                    // code, then the user's confirmation. Only then is the pane reset and the file
                    // importer C# removed.
                    if (pVal.BeforeAction && TypeEx == FormType)
                    {
                        var proceed = true;
                        if(AllowRemoveCheckAction != null)
                        {
                            proceed = AllowRemoveCheckAction(EditTextCode.Value);
                        }
                        if(proceed == false)
                        {
                            pVal.BubbleEvent = false;
                            return;
                        }

                        if (!Notification.Prompt(LRF.Translation.AreYouSureYouWantToRemoveThisUniversalFunction))
                            pVal.BubbleEvent = false;
                        if (!pVal.BubbleEvent)
                            break;
                        PaneLevel = 0;

                        //If this is a File importer, we will also have to remove the C# code from the VelreVik Add-on

                        RemoveCsharpFromVelreVikForFileImporter();
                    }
                    break;
                    case "1287":
                    if (pVal.BeforeAction && TypeEx == FormType)
                    {
                        try
                        {
                            using (Freeze())
                            {
                                // Copies the current record through ImportExportController using
                                // the type combo and matrix UIDs. It then clears Code and assigns
                                // a new one, and BubbleEvent = false stops the standard duplicate
                                // action. Any error is shown with its message.
                                UniversalFunctions.Control.ImportExportController.Duplicate(this, "BOY_8", "BOY_137", "BOY_138", "BOY_66", "BOY_32",
                                    "BOY_9", "BOY_DBM1");
                                Dbds.SetValue("Code", string.Empty);
                                SetNewCode();
                                EnableMenu("1287", false);
                                pVal.BubbleEvent = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox($"{LRF.Translation.ErrorWhileDuplicatingData} ({ex.Message})");
                        }
                    }
                    break;
                // Added by the right-click handler; it acts before the action and uses the cell
                // position stored there.
                case "BOY_41_PICK_COLOR":
                    if (!pVal.BeforeAction)
                        break;
                    SelectColor(_rightClickItem, _rightClickCol, _rightClickRow);
                    break;
                case "BOY_41_EXALL":
                    if (pVal.BeforeAction)
                        break;
                    // The export-all item is removed before exporting, so it does not stay in the
                    // menu.
                    B1MenuItem.RemoveMenuItem("BOY_41_EXALL");
                    ExportMultiple();
                    break;
                case "BOY_41_FORCEUC":
                    if (pVal.BeforeAction)
                        break;
                    // Copies the bound edit text into the active pane's editor; BOY_41_FORCEUCBACK
                    // below copies the other way.
                    switch (PaneLevel)
                    {
                        case ConfigurationType.Macro:
                            _configurationFormMacroEditorUserControl.SetMacroText(EditTextMacroMacroText.ValueAsString);
                            break;
                        case ConfigurationType.SqlReport:
                            _sqlEditorUserControlSqlReport.SetSql(EditTextSqlReportSql.ValueAsString);
                            break;
                        case ConfigurationType.LineLoop:
                            _sqlEditorUserControlLineLoop.SetSql(EditTextLineLoopSql.ValueAsString);
                            break;
                        case ConfigurationType.DynamicCode:
                            _codeEditorUserControl.SetCode(EditTextDynamicCodeCode.ValueAsString);
                            break;
                    }

                    break;
                case "BOY_41_FORCEUCBACK":
                    if (!pVal.BeforeAction)
                    {
                        switch (PaneLevel)
                        {
                            case ConfigurationType.Macro:
                                _configurationFormMacroEditorUserControl.SendMacroTextBackToUdo();
                                break;
                            case ConfigurationType.SqlReport:
                                _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                                break;
                            case ConfigurationType.LineLoop:
                                _sqlEditorUserControlLineLoop.SendSqlBackToUdo();
                                break;
                            case ConfigurationType.DynamicCode:
                                _codeEditorUserControl.SendCodeBackTextToUdo();
                                break;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Resets the form for a new record: new code, pane 0 and cleared editors. The file import
        /// template is added last, after the clearing, so it is not wiped.
        /// </summary>
        private void ReadyFormToAddMode()
        {
            SetNewCode();
            PaneLevel = 0;
            EditTextCode.Focus();
            EnableMenu("1287", false);
            _configurationFormMacroEditorUserControl.SetMacroText(string.Empty);
            _sqlEditorUserControlSqlReport.SetSql(string.Empty);
            _sqlEditorUserControlLineLoop.SetSql(string.Empty);
            _codeEditorUserControl.SetCode(string.Empty);

            AddTemplateCodeForFileImport();
        }

        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);
            // After a successful load, the pane is switched, duplicate is enabled, matrix row
            // numbers are renumbered and the stored text is pushed into every editor.
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                ChangeFunctionConfigurationPanelevel(false);
                EnableMenu("1287", true);
                MatrixLineLoopSql.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataImport);
                MatrixLineLoopFinalResult.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataImport);
                MatrixCrystalReport.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataImport);
                MatrixContentCreator.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataImport);
                MatrixMustHaveSpecificValue.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataImport);
                MatrixDashboard.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataImport);


                UpdateFileImportData();
                ShowHideComponentsOfFileExporter();

                SendMacroTextToUserControl();
                SendSqlToUserControl("U_BOY_SQL", _sqlEditorUserControlSqlReport);
                SendSqlToUserControl("U_BOY_LL_SCSQL", _sqlEditorUserControlLineLoop);
                SendDynamicCodeTextToUserControl();

                EnableDisableCustomDataSource();
            }
            else if (pVal.IsDataAdd() || pVal.IsDataUpdate())
            {
                // Before add or update, all four editors are flushed, not only the active pane's,
                // so every text field is saved as edited.
                if (pVal.BeforeAction)
                {
                    _configurationFormMacroEditorUserControl.SendMacroTextBackToUdo();
                    _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                    _sqlEditorUserControlLineLoop.SendSqlBackToUdo();
                    _codeEditorUserControl.SendCodeBackTextToUdo();

                    if (pVal.IsDataAdd() && SBO.QuariFen.Addon.IsHanaConnection)
                    {
                        string code = Dbds.GetValueAsString("Code");
                        IDataLayerCommand cmd =
                            new DataLayerCommand("SELECT COUNT(*) FROM \"@BOY_41_FUNCTIONS\" WHERE UPPER(\"Code\")=UPPER(@Code)");
                        cmd.AddParameter("@Code", code);
                        if (DataLayer.GetValueAsInteger(cmd, QueryParsingOptions.UseUserAccessRight) > 0)
                        {

                            Notification.StatusbarError("Code need to be unique");
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }

                    // The before-action event returns here; the refresh block below runs only
                    // after a successful action.
                    return;
                }
            }
            // After every successful add, update or delete, the cached configuration and the event
            // filter are rebuilt and the file views updated.
            if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
            {
                if (pVal.ActionSuccess)
                {
                    ConfigurationController.Refresh();
                    SBO.QuariFen.Addon.SetupEventFilter();
                    ShowHideComponentsOfFileExporter();
                    UpdateFileImportData();
                    if (PaneLevel == ConfigurationType.Macro)
                        EditTextRemarks.Focus();
                }
            }
        }

        private void SendMacroTextToUserControl()
        {
            _configurationFormMacroEditorUserControl.SetMacroText(Dbds.GetValueAsString("U_BOY_MCRO"));
        }

        private void SendDynamicCodeTextToUserControl()
        {
            _codeEditorUserControl.SetCode(Dbds.GetValueAsString("U_BOY_DYCO"));
        }

        /// <summary>
        /// Used for both SQL editors; the caller passes the datasource field that belongs to each
        /// one.
        /// </summary>
        private void SendSqlToUserControl(string field, SqlEditorUserControl sqlEditorUserControl)
        {
            sqlEditorUserControl.SetSql(Dbds.GetValueAsString(field));
        }

        /// <summary>
        /// These matrix UIDs are the same ones paired with line tables in the FixMissingDatasources
        /// calls.
        /// </summary>
        private B1Matrix MatrixMustHaveSpecificValue => Matrixes["BOY_9"];

        private B1Matrix MatrixContentCreator => Matrixes["BOY_32"];

        private B1Matrix MatrixCrystalReport => Matrixes["BOY_66"];

        private B1Matrix MatrixLineLoopFinalResult => Matrixes["BOY_138"];

        private B1Matrix MatrixLineLoopSql => Matrixes["BOY_137"];

        public override void EventRightClick(B1RightClickEvent pVal)
        {
            base.EventRightClick(pVal);
            // The color menu is offered only on columns BOY_32u and BOY_32v of BOY_32 and never on
            // row 0. The position is stored before the action for the menu handler, and the item
            // is removed after the action.
            if (pVal.ItemUid == "BOY_32")
                if (pVal.ColUid == "BOY_32u" || pVal.ColUid == "BOY_32v")
                    if (pVal.Row != 0)
                        if (pVal.BeforeAction)
                        {
                            B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_41_PICK_COLOR",
                                SboTranslation.PickColor, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\color_wheel.bmp");
                            _rightClickCol = pVal.ColUid;
                            _rightClickItem = pVal.ItemUid;
                            _rightClickRow = pVal.Row;
                        }
                        else
                            B1MenuItem.RemoveMenuItem("BOY_41_PICK_COLOR");
            // Export all is offered only in OK mode, before the action; at any other time the item
            // is removed.
            if (pVal.BeforeAction && Mode == BoFormMode.fm_OK_MODE)
                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_41_EXALL", SboTranslation.ExportAll);
            else
                B1MenuItem.RemoveMenuItem("BOY_41_EXALL");
        }

        /// <summary>
        /// Writes the new function value into the opener's edit text when no column is given.
        /// Otherwise it writes into a matrix cell or a grid DataTable cell at the stored row. For
        /// other item types nothing is written, but this form still closes.
        /// </summary>
        private void SendNewlyCreatedToWindowThatOpenedConfiguration(B1ItemEvent pVal, string addTargetItemUid,
            string addTargetFormUid)
        {
            string addTargetUfColUid = UserDatasourceAddTargetColUid.ValueAsString;
            int addTargetUfRow = UserDatasourceAddTargetRow.ValueAsInteger;
            string addTargetUf = UserDatasourceAddTargetUf.ValueAsString;
            try
            {
                B1Form form = B1Form.GetForm(addTargetFormUid);
                if (addTargetUfColUid == string.Empty)
                    form.EditTexts[addTargetItemUid].ValueAsString = addTargetUf;
                else
                {
                    switch (form.Items[addTargetItemUid].Type)
                    {
                        case BoFormItemTypes.it_MATRIX:
                            form.Matrixes[addTargetItemUid].Columns[addTargetUfColUid].SetValue(addTargetUfRow,
                                addTargetUf);
                            break;
                        case BoFormItemTypes.it_GRID:
                            form.Grids[addTargetItemUid].DataTable.SetValue(addTargetUfColUid, addTargetUfRow,
                                addTargetUf);
                            break;
                    }
                }

                Close();
            }
            catch
            {
                // If anything fails, for example when the opener can no longer be found, this form
                // stays open, and in add mode it gets a fresh code for another attempt.
                if (pVal.IsFormModeAdd)
                    SetNewCode();
            }
        }
    }
}
