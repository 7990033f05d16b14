/*
 * Moves configurations in and out as XML files, builds the form's shared header and its dashboard
 * pane, and switches panes by the selected function type. Import and export keep the macro, SQL
 * and code editor user controls in step with the record data. Export first writes editor text back
 * into the record, and import pushes the record's new values out to the editors. Single files go
 * to ImportExportController, and multi-record work opens ImportExportForm. DesignForm builds the
 * header and calls every pane's design method, and the static OpenForm overloads create the form,
 * fill its valid values and either find a record by code or preload a target form, item, column
 * and row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;
using Shared.View;
using UniversalFunctions.Control;

using Dialogs = SBO.UI.Dialogs;
using Notification = SBO.UI.Notification;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapterEx
    {
        #region Form Methods

        /// <summary>
        /// Prompts for one file or for the multi-import form; the third button (Cancel) matches no
        /// case, so the prompt closes and nothing happens.
        /// </summary>
        private void Import()
        {
            var userAction = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);
            switch (userAction)
            {
                case MessageBoxButton.First:
                    try
                    {
                        var path = Dialogs.OpenFileDialog.ChooseFile(Dialogs.CommonDialogFilterTypes.XmlFiles);
                        if (!string.IsNullOrEmpty(path))
                        {
                            // Menu 1282 is triggered only when the form is not already in add
                            // mode, so the controller always writes into the form from the same
                            // mode.
                            if (Mode != BoFormMode.fm_ADD_MODE) { B1MenuItem.ActivateMenuItem("1282"); }
                            // BOY_8 is the type combo box and BOY_DBM1 the dashboard matrix; the
                            // controller receives these UIDs along with the others so it can fill
                            // the right items.
                            UniversalFunctions.Control.ImportExportController.Import(path, this, "BOY_8", "BOY_137", "BOY_138", "BOY_66", "BOY_32", "BOY_9", "BOY_DBM1");
                            // The controller fills datasources, but the editor user controls keep
                            // their old text until told otherwise. Each one is reloaded here: the
                            // macro, the SQL report SQL (U_BOY_SQL), the line loop SQL
                            // (U_BOY_LL_SCSQL) and the dynamic code.
                            SendMacroTextToUserControl();
                            SendSqlToUserControl("U_BOY_SQL", _sqlEditorUserControlSqlReport);
                            SendSqlToUserControl("U_BOY_LL_SCSQL", _sqlEditorUserControlLineLoop);
                            SendDynamicCodeTextToUserControl();
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception from the file dialog or the import, including those from
                        // the editor refreshes, ends up here as a message box that carries the
                        // exception text.
                        Notification.MessageBox(SboTranslation.ErrorDuringImport + " (" + exception.Message + ")");
                    }
                    break;
                case MessageBoxButton.Second:
                    // The form goes to find mode before the multi-import form opens.
                    SwitchToFind();
                    ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Export of "this" record is offered only for a saved record in OK or update mode; in any
        /// other mode, such as add or find, the multi-export form opens directly.
        /// </summary>
        private void Export()
        {
            if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var userAction = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);
                switch (userAction)
                {
                    case MessageBoxButton.First:
                        // The editors may hold text not yet in the datasources, so all four push
                        // their contents back first. The exported XML then reflects what the user
                        // sees.
                        _configurationFormMacroEditorUserControl.SendMacroTextBackToUdo();
                        _sqlEditorUserControlSqlReport.SendSqlBackToUdo();
                        _sqlEditorUserControlLineLoop.SendSqlBackToUdo();
                        _codeEditorUserControl.SendCodeBackTextToUdo();
                        // Builds a proposed name from code and name. For example, code "12" and
                        // name "A/B" becomes "12 - A/B" and then "12 - A_B" on Windows, where '/'
                        // is an invalid file name character.
                        var proposedFileName = $"{EditTextCode.ValueAsString} - {EditTextName.ValueAsString}";
                        foreach (var invalidFileNameChar in Path.GetInvalidFileNameChars())
                        {
                            proposedFileName = proposedFileName.Replace(invalidFileNameChar, '_');
                        }
                        var path = Dialogs.SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog()
                        {
                            RestoreDirectory = true,
                            Filter = Dialogs.CommonDialogFunctions.GetFilter(Dialogs.CommonDialogFilterTypes.XmlFiles),
                            FileName = proposedFileName
                        });

                        // An empty path means the dialog was cancelled, so nothing is written and
                        // no status message is shown.
                        if (!string.IsNullOrEmpty(path))
                        {
                            UniversalFunctions.Control.ImportExportController.Export(this, path);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;
                    case MessageBoxButton.Second:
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
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
        }

        #endregion
        
        private void DesignForm()
        {
            // Returns before any Add call when the layout comes from XML; SaveToXML at the end of
            // this method is the matching step.
            if (LoadedFromXml()) { return; }

            // Form-level user datasources that are not bound to the table. BOY_90, BOY_91, BOY_92
            // and BOY_93 hold the target parent form, item, column and row that OpenForm fills in.
            // BOY_141 receives the new code in SetNewCode.
            UserDatasources.Add("BOY_89", BoDataType.dt_SHORT_TEXT, 3);
            UserDatasources.Add("BOY_92", BoDataType.dt_SHORT_TEXT, 20);
            UserDatasources.Add("BOY_91", BoDataType.dt_SHORT_TEXT, 20);
            UserDatasources.Add("BOY_90", BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add("BOY_93", BoDataType.dt_SHORT_NUMBER);
            UserDatasources.Add("BOY_141", BoDataType.dt_SHORT_TEXT, 50);

            #region First row
            B1StaticText B1StaticTextCode = StaticTexts.Add("BOY_1", SboTranslation.Code, 100);
            B1StaticText B1StaticTextName = StaticTexts.Add("BOY_2", SboTranslation.Name, 100);
            B1StaticText B1StaticTextType = StaticTexts.Add("BOY_3", SboTranslation.Type, 100);
            B1StaticText B1StaticTextRemarks = StaticTexts.Add("BOY_4", SboTranslation.Remarks, 60);
            B1StaticText B1StaticTextCategory = StaticTexts.Add("BOY_S1", SboTranslation.Category, 60);
            
            // Code, Name and Type are bound to @BOY_41_FUNCTIONS. U_BOY_FUNC behind the type combo
            // is the value ChangeFunctionConfigurationPanelevel reads to choose the pane.
            B1EditText B1EditTextCode = EditTexts.Add("BOY_5", SboTranslation.Code, "@BOY_41_FUNCTIONS", "Code", 150);
            B1EditText B1EditTextName = EditTexts.Add("BOY_6", SboTranslation.Name, "@BOY_41_FUNCTIONS", "Name", 150);
            B1ComboBox B1ComboBoxType = ComboBoxes.Add("BOY_8", true, "@BOY_41_FUNCTIONS", "U_BOY_FUNC", 150);

            B1EditText B1EditTextRemarks = EditTexts.AddTextArea("BOY_7", SboTranslation.Remarks, "@BOY_41_FUNCTIONS", "U_BOY_RMKS", 425, 28);

            B1ComboBox B1ComboBoxCategory = ComboBoxes.Add("BOY_C1", true, "@BOY_41_FUNCTIONS", "U_BOY_CATE", 425);

            // Export is anchored bottom right first, because Import is positioned relative to it.
            Buttons.AddBottomRight("BOY_52", SboTranslation.Export);
            Buttons.Add("BOY_51", SboTranslation.Import).PlaceLeftTo("BOY_52");

            // The header layout is anchored at (5,5); the other items are positioned relative to
            // this label or to each other.
            B1StaticTextCode.Move(5, 5);
            PlaceItems(2, true, new B1Item[] { B1StaticTextCode, B1EditTextCode, B1StaticTextName, B1EditTextName, B1StaticTextType, B1ComboBoxType });
            B1StaticTextRemarks.PlaceRightTo(B1EditTextCode);
            B1EditTextRemarks.PlaceRightTo(B1StaticTextRemarks);
            B1StaticTextCategory.PlaceBelow(B1StaticTextRemarks, 15);
            B1ComboBoxCategory.PlaceRightTo(B1StaticTextCategory);
            #endregion

            #region Continue layout
            Buttons.AddOk();
            Buttons.AddCancel();
            #endregion

            // Each function type's pane is designed by its own method. DesignFormDashboard comes
            // last and builds pane 12.
            DesignFormMustHaveSpecificValue();
            DesignFormContentCreator();
            DesignFormMessage();
            DesignFormSqlReport();
            DesignFormExternalLauncher();
            DesignFormMacro();
            DesignFormCrystalReport();
            DesignFormDynamicCode();
            DesignFormLineLoop();
            DesignFormFileExporter();
            DesignFormFileImporter();
            DesignFormDashboard();

            // Browse by setup
            BrowseBy = "BOY_5";

            #region SAP Help Button
            // Help buttons are attached per pane number (3, 7 and 4) to the item UIDs given.
            Buttons.AddHelpButtonToPane(3, "BOY_131", true);
            Buttons.AddHelpButtonToPane(3, "BOY_87", true);
            Buttons.AddHelpButtonToPane(3, "BOY_132", true);
            Buttons.AddHelpButtonToPane(3, "BOY_20", true);
            Buttons.AddHelpButtonToPane(3, "BOY_SR_E1", false);
            Buttons.AddHelpButtonToPane(7, "BOY_233", false);
            Buttons.AddHelpButtonToPane(4, "BOY_156", false);
            #endregion

            AddSupportForHebrewLanguage();

            // Stores the finished layout; the LoadedFromXml check at the top then lets later
            // builds skip every Add call above.
            SaveToXML();
        }

        /// <summary>
        /// Opens a new configuration form for a target: the parent form UID, item, matrix column
        /// and row go into user datasources BOY_90 to BOY_93, and focus lands on the Name field.
        /// </summary>
        public static void OpenForm(string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            OpenForm();
            var activeForm = B1Form.ActiveForm;
            // A TypeEx starting with "-" marks a sidebar form. In that case its parent form is
            // fetched and selected, so the writes below go to the parent form.
            if (activeForm.TypeEx.StartsWith("-"))
            {
                activeForm = B1Form.GetParentFormToSidebar(activeForm.UniqueID);
                activeForm.Select();
            }
            try
            {
                // Any failure activating menu 1282 is swallowed, so the target values are still
                // written.
                B1MenuItem.ActivateMenuItem("1282");        
            }catch { }
            // Freeze groups the four datasource writes into one UI update.
            using(activeForm.Freeze())
            {                    
                activeForm.UserDatasources["BOY_90"].ValueAsString = targetFormUid;
                activeForm.UserDatasources["BOY_91"].ValueAsString = targetItem;
                activeForm.UserDatasources["BOY_92"].ValueAsString = targetCol;
                activeForm.UserDatasources["BOY_93"].ValueAsInteger = targetRow;
            }
            activeForm.EditTexts["BOY_6"].Focus();
           
        }

        /// <summary>
        /// Creates the form inside a freeze so the setup steps show as one update. Without a code,
        /// or with only whitespace, the form stays in its default mode; with a code, it runs a find
        /// for that record.
        /// </summary>
        public static void OpenForm(string code = null)
        {
            var form = new ConfigurationForm();
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();
                // The Code field is disabled in OK mode, so the key of a loaded record cannot be
                // edited.
                form.EditTextCode.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                // Set valid valued based on list from controller class
                form.ComboBoxCategory.SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());

                // SetupValidValues and Update run before any find, so combo boxes already hold
                // their valid values when a record is loaded.
                form.SetupValidValues();
                form.Update();

                if (!string.IsNullOrWhiteSpace(code))
                {
                    // Find mode, then entering the code, then pressing button "1" performs the
                    // find; the order matters because the code must be entered in find mode.
                    form.SwitchToFind();
                    form.EditTextCode.Value = code;
                    form.B1ButtonAddFindOkButtonUid.Click();
                }

                // Resizing runs last so columns fit the data of any record the find loaded.
                form.ControlResizeOfConfiguration();
            }
        }

        /// <summary>
        /// Auto-resizes the columns of every configuration matrix. The file exporter pane gets its
        /// own resize with the client scaling factor and the current client width and height.
        /// </summary>
        private void ControlResizeOfConfiguration()
        {
            using (Freeze())
            {
                MatrixMustHaveSpecificValue.AutoResizeColumns();
                MatrixContentCreator.AutoResizeColumns();
                MatrixCrystalReport.AutoResizeColumns();
                MatrixLineLoopFinalResult.AutoResizeColumns();
                MatrixLineLoopSql.AutoResizeColumns();
                MatrixDashboard.AutoResizeColumns();
                ControlResizeOfConfigurationFileExporter(ClientConfiguration.CurrentConfiguration.FormScalingFactor, ClientWidth, ClientHeight);
            }
        }

        /// <summary>
        /// Fills the type combo box with one entry per function type, keyed by the
        /// ConfigurationType number and described by its translated name.
        /// </summary>
        private void AddTypesToConfiguration()
        {
            var types = new Dictionary<int, string>
            {
                {ConfigurationType.Message, SboTranslation.Message},
                {ConfigurationType.MustHaveSpecificValueFunction, LRF.Translation.MustHaveSpecificValue},
                {ConfigurationType.SqlReport, LRF.Translation.SqlReport},
                {ConfigurationType.ContentCreator, LRF.Translation.ContentCreator},
                {ConfigurationType.ExternalLauncher, LRF.Translation.ExternalLauncher},
                {ConfigurationType.Macro, LRF.Translation.Macro},
                {ConfigurationType.CrystalReport, SboTranslation.CrystalReport},
                {ConfigurationType.DynamicCode, LRF.Translation.DynamicCode},
                {ConfigurationType.LineLoop, LRF.Translation.LineLoop},
                {ConfigurationType.FileExporter, LRF.Translation.FileExporter + " (UFFE)"},
                {ConfigurationType.FileImporter, LRF.Translation.FileImporter + " (UFFI)"},
                {ConfigurationType.Dashboard, LRF.Translation.Dashboard},
            };
            
            // We must add 0 as prefix so that the sorting becomes correct (SBO will do a simple string sort)
            var validValues = new Dictionary<string, string>();
            foreach (var key in types.Keys)
            {
                // Pads each key to eight digits, so type 2 becomes "00000002" and 10 becomes
                // "00000010". Under a string sort, "10" would come before "2", while the padded
                // forms sort in numeric order. Convert.ToInt32 in
                // ChangeFunctionConfigurationPanelevel turns the padded form back into the number.
                var newKey = key.ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(8,'0');
                validValues.Add(newKey, types[key]);
            }
            
            // ValueDescription makes the combo show the translated description, while the padded
            // key is what gets stored in U_BOY_FUNC.
            ComboBoxType.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxType.SetValidValues(validValues);
        }

        private void ChangeFunctionConfigurationPanelevel(bool historyMode = false)
        {
            var tableName = historyMode ? "@ABOY_41_FUNCTIONS" : "@BOY_41_FUNCTIONS";
            var dbds = DBDatasources[tableName];

            var type = dbds.GetValueAsString("U_BOY_FUNC");
            // An empty type, for example on a new record before a type is chosen, leaves the pane
            // and focus unchanged.
            if (type != string.Empty)
            {
                // The stored padded key parses straight to the pane level: for example, "00000012"
                // becomes 12. Each ConfigurationType value therefore doubles as a pane number.
                var paneLevel = Convert.ToInt32(type);

                // The first macro command is preselected, but only when the list has at least one
                // entry.
                if (paneLevel == ConfigurationType.Macro && ComboboxMacroCommand.ValidValues.Count != 0)
                {
                    ComboboxMacroCommand.SelectByIndex(0);
                }

                PaneLevel = paneLevel;

                switch (paneLevel)
                {
                    case ConfigurationType.Message:
                        EditTextMessageMessageText.Focus();
                        break;
                    case ConfigurationType.ExternalLauncher:
                        EditTextExternalLauncherFile.Focus();
                        break;
                    case ConfigurationType.Macro:
                    case ConfigurationType.DynamicCode:
                    case ConfigurationType.LineLoop:
                        EditTextRemarks.Focus();
                        break;
                    case ConfigurationType.SqlReport:
                        // In add mode with an empty title, the SQL report gets default values:
                        // width 800, height 600 and U_BOY_CL 0. A title already present, such as
                        // after an import, keeps those fields as they are.
                        if (Mode == BoFormMode.fm_ADD_MODE && string.IsNullOrEmpty(dbds.GetValueAsString("U_BOY_TIT")))
                        {
                            dbds.SetValue("U_BOY_WDT", 800);
                            dbds.SetValue("U_BOY_HGT", 600);
                            dbds.SetValue("U_BOY_CL", 0);
                        }
                        EditTextRemarks.Focus();
                        break;
                    case ConfigurationType.CrystalReport:
                        EditTextCrystalReportFile.Focus();
                        break;
                    case ConfigurationType.FileExporter:
                        // For the file exporter, no field is focused; only the exporter's
                        // component visibility is updated.
                        ShowHideComponentsOfFileExporter();
                        break;
                }
            }

        }

        #region Helper Properties
        private B1EditText EditTextSqlReportTitle => EditTexts["BOY_21"];
        private B1EditText EditTextMessageMessageText => EditTexts["BOY_12"];
        private B1EditText EditTextExternalLauncherFile => EditTexts["BOY_39"];
        private B1EditText EditTextDynamicCodeCode => EditTexts["BOY_78"];
        private B1EditText EditTextCrystalReportFile => EditTexts["BOY_59"];
        private B1ComboBox ComboboxMacroCommand => ComboBoxes["BOY_143"];

        /// <summary>
        /// Assigns a code only when the record has none, so calling it again on a coded record
        /// changes nothing.
        /// </summary>
        private  void SetNewCode()
        {
            var plainCode = Dbds.GetValueAsString("Code");
            if (plainCode == string.Empty)
            {
                var newCode = ConfigurationController.GetNextCode();
                Dbds.SetValue("Code", newCode);
                // The same new code is copied into user datasource BOY_141.
                UserDatasourceAddTargetUf.ValueAsString = newCode;
                // The suffix keeps at most the first six characters: for example, "ABCDEFGH"
                // becomes "ABCDEF", while a code of six or fewer characters is stored whole.
                if (newCode.Length > 6)
                {
                    newCode = newCode.Substring(0, 6);
                }
                Dbds.SetValue("U_BOY_FT_SUFFIX", newCode);
            }
        }

        private B1UserDatasource UserDatasourceAddTargetUf => UserDatasources["BOY_141"];
        private B1UserDatasource UserDatasourceAddTargetItemUid => UserDatasources["BOY_91"];
        private B1UserDatasource UserDatasourceAddTargetParentFormUid => UserDatasources["BOY_90"];
        private B1EditText EditTextCode => EditTexts["BOY_5"];
        private B1UserDatasource UserDatasourceAddTargetColUid => UserDatasources["BOY_92"];
        private B1UserDatasource UserDatasourceAddTargetRow => UserDatasources["BOY_93"];

        private B1ComboBox ComboBoxCategory => ComboBoxes["BOY_C1"];
        private B1Button B1ButtonAddFindOkButtonUid => Buttons["1"];
        private B1EditText EditTextRemarks => EditTexts["BOY_7"];
        
        private B1ComboBox ComboBoxType => ComboBoxes["BOY_8"];
        private B1EditText EditTextName => EditTexts["BOY_6"];
        #endregion
        /// <summary>
        /// Lets the base class fill the help arguments first, then overrides the topic with one
        /// matching the current pane level. Any pane level that is not a listed ConfigurationType
        /// gets the general "FunctionTypes" topic.
        /// </summary>
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            switch (PaneLevel)
            {
                case ConfigurationType.ContentCreator:
                    e.TopicId = "ContentCreator";
                    break;
                case ConfigurationType.CrystalReport:
                    e.TopicId = "CrystalReport";
                    break;
                case ConfigurationType.DynamicCode:
                    e.TopicId = "DynamicCodeNETSDK";
                    break;
                case ConfigurationType.ExternalLauncher:
                    e.TopicId = "ExternalLauncherFunction";
                    break;
                case ConfigurationType.FileExporter:
                    e.TopicId = "UnivFuncFileExpoUFFE";
                    break;
                case ConfigurationType.FileImporter:
                    e.TopicId = "UnivFuncFileImpoUFFI";
                    break;
                case ConfigurationType.LineLoop:
                    e.TopicId = "LineLoop";
                    break;
                case ConfigurationType.Macro:
                    e.TopicId = "Macro";
                    break;
                case ConfigurationType.Message:
                    e.TopicId = "MessageFunction";
                    break;
                case ConfigurationType.MustHaveSpecificValueFunction:
                    e.TopicId = "MustHaveSpecificValueFunction";
                    break;
                case ConfigurationType.SqlReport:
                    e.TopicId = "SQLReportFunction";
                    break;
                case ConfigurationType.Dashboard:
                    e.TopicId = "DashboardFunction";
                    break;
                default:
                    e.TopicId = "FunctionTypes";
                    break;
            }
        }

        private B1ComboBox ComboboxDashboardState => ComboBoxes["BOY_DBCB2"];
        private B1ComboBox ComboboxDashboards => ComboBoxes["BOY_DBCB1"];
        /// <summary>
        /// Fills the dashboard pane's three combo boxes: state values, active dashboards and save
        /// file types.
        /// </summary>
        private void OpenFormDashboard()
        {
            ComboboxDashboardState.ExpandType = BoExpandType.et_ValueDescription;
            ComboboxDashboardState.SetValidValues(DashboardStateGetAsValidValues());      
        
            // Only dashboards marked Active are offered, keyed by Code and shown by Title.
            // ToDictionary throws if two active dashboards share a Code.
            var databaseDashboards = new DashboardDatabaseController().GetAll().Where(x => x.Active);
            ComboboxDashboards.ExpandType = BoExpandType.et_ValueDescription;
            ComboboxDashboards.SetValidValues(databaseDashboards.ToDictionary(x => x.Code, y => y.Title));

            ComboBoxDashboardsFileType.SetValidValues(GetValidFileTypes());
            ComboBoxDashboardsFileType.ExpandType = BoExpandType.et_ValueDescription;
        }

        /// <summary>
        /// Keys are the integer values of B1DashboardSaveFormat written as strings, which is the
        /// form stored in U_BOY_DBFT through the file type combo.
        /// </summary>
        private Dictionary<string,string> GetValidFileTypes()
        {
            return new Dictionary<string, string>
            {
                {System.Convert.ToInt32(B1DashboardSaveFormat.Pdf).ToString(), LRF.Translation.Pdf},
                {System.Convert.ToInt32(B1DashboardSaveFormat.Png).ToString(), "PNG"},
            };
        }
        
        private B1ComboBox ComboBoxDashboardsFileType => ComboBoxes["BOY_DBCB3"];


        /// <summary>
        /// Handles item events on the dashboard pane. Every matched case returns, so at most one
        /// branch runs per event, and the OK validation runs only when no earlier case matched.
        /// </summary>
        private void EventItemDashboard(B1ItemEvent pVal)
        {
            // Column selection on the dashboard matrix BOY_DBM1 is disabled for every event that
            // reaches this handler.
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_DBM1");

            if (pVal.IsItemPressed("BOY_DBLB1"))
            {
                // The link button next to the dashboard combo opens the dashboard management form.
                new DashboardManagementForm();
                return;
            }

            if (pVal.IsItemPressed("BOY_DBB1"))
            {
                // Both the Update Parameters button and a new dashboard choice in the combo
                // refresh the parameter matrix.
                DashboardRefreshParameters();
                return;
            }

            if (pVal.IsComboSelect("BOY_DBCB1"))
            {
                DashboardRefreshParameters();
                return;
            }

            if (pVal.IsItemPressed("BOY_DBB2"))
            {
                // The "..." button asks for a PDF or PNG target file.
                var result = Dialogs.SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog
                {
                    Filter = "PDF(*.pdf)|*.pdf|PNG(*.png)|*.png",
                });

                if (!string.IsNullOrEmpty(result))
                {
                    // A chosen path goes into the bound U_BOY_DBFP field, and the form switches to
                    // update mode so the change can be saved.
                    EditTextDashboardFilePath.SetDatasourceValue(result);
                    SwitchToUpdate();
                }
                return;
            }

            // Validates the native press of button "1". Setting BubbleEvent to false stops the
            // press from going on, so the record is not added or updated.
            if (pVal.IsItemPressed("1", EventState.Native))
            {
                // At least one action, Show or Save, must be checked.
                if (CheckBoxDashboardShowDashboard.GetDataSourceValueAsBoolean() == false && CheckBoxDashboardSaveDashboard.GetDataSourceValueAsBoolean() == false)
                {
                    Notification.StatusbarError(LRF.Translation.OneOrMoreActionsNeedToBeActive);
                    pVal.BubbleEvent = false;
                    return;
                }

                // Save needs a file path; a path of only whitespace counts as missing.
                if (CheckBoxDashboardSaveDashboard.GetDataSourceValueAsBoolean() && string.IsNullOrWhiteSpace(EditTextDashboardFilePath.GetDataSourceValueAsString()))
                {
                    Notification.StatusbarError(LRF.Translation.PleaseProvideAFilepathForWhereTheDashboardShouldBeSaved);
                    pVal.BubbleEvent = false;
                }
            }
        }

        private B1EditText EditTextDashboardFilePath => EditTexts["BOY_DBE4"];
        private B1CheckBox CheckBoxDashboardSaveDashboard => CheckBoxes["BOY_DBC2"];
        private B1CheckBox CheckBoxDashboardShowDashboard => CheckBoxes["BOY_DBC1"];

        private void DesignFormDashboard()
        {
            #region Components
            var staticTextState = StaticTexts.AddToPane(12, "BOY_DBS3", LRF.Translation.FormState, 100);
            var staticTextTitle = StaticTexts.AddToPane(12, "BOY_DBS2", LRF.Translation.FormTitle, 100);
            var staticTextWidthHeight = StaticTexts.AddToPane(12, "BOY_DBS1", "Width/Height", 100);
            var dashboard = StaticTexts.AddToPane(12, "BOY_DBS4", LRF.Translation.Dashboard, 100);
            var parameters = StaticTexts.AddToPane(12, "BOY_DBS5", SBO.QuariFen.LRF.SboTranslation.Parameters, 100);
            var action = StaticTexts.AddToPane(12, "BOY_DBS6", LRF.Translation.Action, 100);
            var saveFilePath = StaticTexts.AddToPane(12, "BOY_DBS7", LRF.Translation.FilePath, 50);
            var saveFileType = StaticTexts.AddToPane(12, "BOY_DBS8", LRF.Translation.FileType, 50);

            // The title, width and height fields bind to U_BOY_TIT, U_BOY_WDT and U_BOY_HGT, the
            // same fields the SQL report defaults are written to.
            var editTextDashboardMessageMessageText = EditTexts.AddToPane(12, "BOY_DBE3", LRF.Translation.FormTitle, "@BOY_41_FUNCTIONS", "U_BOY_TIT", 267);
            var widthTextbox = EditTexts.AddToPane(12, "BOY_DBE1", SboTranslation.FormWidth, "@BOY_41_FUNCTIONS", "U_BOY_WDT", 133);
            var heightTextbox = EditTexts.AddToPane(12, "BOY_DBE2", LRF.Translation.FormHeight, "@BOY_41_FUNCTIONS", "U_BOY_HGT", 133);
            var editTextSaveFilePath = EditTexts.AddToPane(12, "BOY_DBE4", LRF.Translation.FilePath, "@BOY_41_FUNCTIONS", "U_BOY_DBFP", 250);
            var comboboxDashboardState = ComboBoxes.AddToPane(12, "BOY_DBCB2", true, "@BOY_41_FUNCTIONS", "U_BOY_STA", 267);

            var comboboxDashboard = ComboBoxes.AddToPane(12, "BOY_DBCB1", true, "@BOY_41_FUNCTIONS", "U_BOY_DASHBOARD", 267);
            var comboSaveFileType = ComboBoxes.AddToPane(12, "BOY_DBCB3", true, "@BOY_41_FUNCTIONS", "U_BOY_DBFT", 50);
            
            var buttonUpdateParameters = Buttons.AddToPane(12, "BOY_DBB1", LRF.Translation.UpdateParameters, 150);
            var linkedButtonLookDashboardComboBox = LinkedButtons.AddToPane(12, "BOY_DBLB1", "BOY_DBCB1");
            // Parameter matrix columns are the line number (LineId), the parameter name, its value
            // and remarks.
            var matrix = Matrixes.AddToPane(12, "BOY_DBM1", 655, 225, BoMatrixSelect.ms_Auto);
            matrix.Columns.AddEditText("BOY_DBM1A", "#", 25,false,true,"@BOY_41_FUNC_L07", "LineId");
            matrix.Columns.AddEditText("BOY_DBM1B", SboTranslation.Parameter, 200, false, true, "@BOY_41_FUNC_L07", "U_BOY_PAR");
            matrix.Columns.AddEditText("BOY_DBM1C", SboTranslation.Value, 212, true, true, "@BOY_41_FUNC_L07", "U_BOY_VAL");
            matrix.Columns.AddEditText("BOY_DBM1D", SboTranslation.Remarks, 200, false, true, "@BOY_41_FUNC_L07", "U_BOY_REMARKS");


            var buttonOpenFileLocation = Buttons.AddToPane(12, "BOY_DBB2", "...", 14, 14);

            var checkBoxShowDashboard = CheckBoxes.AddToPane(12, "BOY_DBC1", "Show DashBoard", "@BOY_41_FUNCTIONS", "U_BOY_SHOWDB", 100);
            var checkBoxSaveDashboard = CheckBoxes.AddToPane(12, "BOY_DBC2", "Save DashBoard", "@BOY_41_FUNCTIONS", "U_BOY_SAVEDB", 100);
            var checkOpen = CheckBoxes.AddToPane(12, "BOY_DBC4", "Open", "@BOY_41_FUNCTIONS", "U_BOY_OSDB", 100);

            #endregion
            #region Placement
            // The pane starts at (5,59), below the header. Each later row is placed below the
            // label of the row above.
            staticTextTitle.Move(5, 59);
            PlaceItems(4, true, new B1Item[] { staticTextTitle, editTextDashboardMessageMessageText, staticTextState, comboboxDashboardState });

            dashboard.PlaceBelow(staticTextTitle);
            PlaceItems(4, true, new B1Item[] { dashboard, comboboxDashboard, staticTextWidthHeight, widthTextbox });
            // Height sits directly right of width with a gap of 1, and both share the one
            // Width/Height label.
            heightTextbox.PlaceRightTo(widthTextbox,1);
            heightTextbox.LinkTo(widthTextbox);
            comboboxDashboard.LinkToLinkButton(linkedButtonLookDashboardComboBox);

            parameters.PlaceBelow(dashboard);
            matrix.PlaceRightTo(parameters);


            buttonUpdateParameters.PlaceBelow(matrix);
            // Shifts the button so its right edge sits 18 units inside the matrix's right edge.
            // With the matrix at 655 wide and the button at 150, the button moves right by 655 -
            // 150 - 18 = 487.
            buttonUpdateParameters.Left += matrix.Width - buttonUpdateParameters.Width - 18;
            
            checkBoxShowDashboard.PlaceBelow(MatrixDashboard, 10);
            action.PlaceLeftTo(checkBoxShowDashboard);
            // After PlaceLeftTo, the Action label is reset to x=5, the left margin the other
            // labels start from.
            action.Left = 5; // Correct left value
            action.LinkTo(checkBoxShowDashboard);
            
            checkBoxSaveDashboard.PlaceBelow(checkBoxShowDashboard);

            
            // Path label, path field, "..." button, file type label, type combo and the Open check
            // box run in one row to the right of Save DashBoard.
            saveFilePath.PlaceRightTo(checkBoxSaveDashboard);
            editTextSaveFilePath.PlaceRightTo(saveFilePath);
            // The gap of 0 puts the "..." button flush against the path field.
            buttonOpenFileLocation.PlaceRightTo(editTextSaveFilePath, 0);

            saveFileType.PlaceRightTo(buttonOpenFileLocation);
            comboSaveFileType.PlaceRightTo(saveFileType,2);

            checkOpen.PlaceRightTo(comboSaveFileType);
            #endregion
        }


        private B1DBDatasource DbdsDashboard => DBDatasources["@BOY_41_FUNC_L07"];

    }
}
