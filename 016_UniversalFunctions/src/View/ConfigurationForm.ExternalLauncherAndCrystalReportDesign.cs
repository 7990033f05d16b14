/*
 * Builds and drives two panes of the configuration form: pane 5 configures an external program
 * launch (program file, arguments, window style, working directory) and pane 7 configures a
 * Crystal Report action (report file, parameter matrix, show/save/print options, datasource and
 * viewer). The Design methods create items bound to columns of @BOY_41_FUNCTIONS and its child
 * table, then position each item relative to items already placed. The Open methods run later:
 * they set combo expand types and fill valid values on the items the Design methods created,
 * looking them up by ID through the accessor properties. Item events on pane 5 fill the file and
 * argument fields from a program template or a file dialog, then put the form into update mode.
 */
using System;
using System.Drawing;
using System.Globalization;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using UniversalFunctions.Functions.CrystalReport.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using Translation = UniversalFunctions.LRF.Translation;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace UniversalFunctions.View {
    public partial class ConfigurationForm : ModuleFormAdapterEx {

        #region External Launcher Functions

        /// <summary>
        /// Unbound user datasource that holds the common-program selector's value; combo BOY_77 is
        /// bound to it, so ValueAsInteger returns the selected CommonExternalLauncherPrograms code.
        /// </summary>
        private B1UserDatasource UserDatasourceExternalLauncherPrograms {
            get { return UserDatasources["BOY_89"]; }
        }
        /// <summary>
        /// Each accessor looks the item up by ID on every call, so these IDs must stay identical to
        /// the ones passed to AddToPane in the Design methods.
        /// </summary>
        private B1EditText EditTextExternalLauncherArgs { get { return EditTexts["BOY_40"]; } }
        private B1EditText EditTextExternalLauncherWorkDir { get { return EditTexts["BOY_41"]; } }
        private B1ComboBox ComboBoxExternalLauncherPrograms { get { return ComboBoxes["BOY_77"]; } }
        private B1ComboBox ComboBoxExternalLauncherStyle { get { return ComboBoxes["BOY_49"]; } }

        /// <summary>
        /// Creates the pane 5 items, then lays them out: the first label is pinned at (5, 59), the
        /// label/field pairs follow it through PlaceItems, and the buttons and selector are
        /// attached to the right of fields that are already positioned.
        /// </summary>
        private void DesignFormExternalLauncher() {
            B1StaticText StaticTextFileProgram = StaticTexts.AddToPane(5, "BOY_35", Translation.FileProgram, 100);
            B1StaticText StaticTextArguments = StaticTexts.AddToPane(5, "BOY_36", SboTranslation.Arguments, 100);
            B1StaticText StaticTextStyle = StaticTexts.AddToPane(5, "BOY_37", Translation.Style, 100);
            B1StaticText StaticTextWorkDir = StaticTexts.AddToPane(5, "BOY_38", Translation.WorkingDirectory, 100);

            // Fields created with a table and column name are bound to @BOY_41_FUNCTIONS, so their
            // values are saved with the function record.
            B1EditText EditTextFileProgram = EditTexts.AddToPane(5, "BOY_39", Translation.FileProgram, "@BOY_41_FUNCTIONS", "U_BOY_FILEEX", 542);
            B1EditText EditTextArguments = EditTexts.AddToPane(5, "BOY_40", SboTranslation.Arguments, "@BOY_41_FUNCTIONS", "U_BOY_ARGSEX", 642); 

            // Window style codes stored in U_BOY_STY; the four codes are fixed and only their
            // descriptions are translated.
            ValidValues ValidValuesStyle = new ValidValues {
				{ "NOR", Translation.Normal },
				{ "MIN", Translation.Minimized },
				{ "MAX", Translation.Maximized },
				{ "HID", Translation.Hidden }
            };
            // Each key is the enum member converted to an integer string with the invariant
            // culture, so the selected value reads back as a number through ValueAsInteger and
            // casts to the enum in SelectExternalLauncherCommonProgram. The descriptions are fixed
            // English text.
            ValidValues ValidValuesExternalLauncherPrograms = new ValidValues
            {
                { Convert.ToInt32( CommonExternalLauncherPrograms.CommonPrograms).ToString(CultureInfo.InvariantCulture) , "Common Programs"}, 
                { Convert.ToInt32( CommonExternalLauncherPrograms.WebPage).ToString(CultureInfo.InvariantCulture) , "Webpage"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.InternetExplorer).ToString(CultureInfo.InvariantCulture) ,"Internet Explorer"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.GoogleChrome).ToString(CultureInfo.InvariantCulture) , "Google Chrome"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.FireFox).ToString(CultureInfo.InvariantCulture) ,"Firefox"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.Word).ToString(CultureInfo.InvariantCulture) , "Word"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.Excel).ToString(CultureInfo.InvariantCulture) ,"Excel"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.PowerPoint).ToString(CultureInfo.InvariantCulture) ,"PowerPoint"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.TerminalServer).ToString(CultureInfo.InvariantCulture) ,"Terminal Server"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.AcrobatReader).ToString(CultureInfo.InvariantCulture) ,"Acrobat Reader"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.Skype).ToString(CultureInfo.InvariantCulture) , "Skype"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.Mail).ToString(CultureInfo.InvariantCulture) , "Mail"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.WindowsExplorer).ToString(CultureInfo.InvariantCulture) , "Windows Explorer"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.Notepad).ToString(CultureInfo.InvariantCulture) , "Notepad"},
                { Convert.ToInt32( CommonExternalLauncherPrograms.Paint).ToString(CultureInfo.InvariantCulture) , "Paint"}
            };
			
            B1ComboBox ComboBoxStyle = ComboBoxes.AddToPane(5, "BOY_49", ValidValuesStyle, true, "@BOY_41_FUNCTIONS", "U_BOY_STY", 665);
            // Bound to user datasource BOY_89 rather than a table column, so the chosen common
            // program is only a helper for filling the fields and is not stored with the record.
            B1ComboBox ComboBoxExternalLauncherPrograms = ComboBoxes.AddToPane(5, "BOY_77", true, "BOY_89", 97);
            ComboBoxExternalLauncherPrograms.SetValidValues(ValidValuesExternalLauncherPrograms);

            B1EditText EditTextWorkDir = EditTexts.AddToPane(5, "BOY_41", UniversalFunctions.LRF.Translation.WorkingDirectory, "@BOY_41_FUNCTIONS", "U_BOY_WDIR", 665); 
            // BOY_164 picks the program file and BOY_165 picks a file that is written, quoted,
            // into the arguments field; see EventItemExternalLauncher.
            B1Button ButtonChooseExternalLauncherFile = Buttons.AddToPane(5, "BOY_164", "...", 20, 14);
            B1Button ButtonChooseexternalLauncherPath = Buttons.AddToPane(5, "BOY_165", "...", 20, 14);
            
            // Anchor point for the whole pane 5 layout; PlaceItems positions the remaining items
            // starting from this label.
            StaticTextFileProgram.Move(5, 59);
            PlaceItems(2, true, StaticTextFileProgram, EditTextFileProgram, StaticTextArguments, EditTextArguments, StaticTextStyle, ComboBoxStyle, StaticTextWorkDir, EditTextWorkDir);
            // These placements must come after PlaceItems, because they read the positions of the
            // edit texts that PlaceItems has just set.
            ButtonChooseExternalLauncherFile.PlaceRightTo(EditTextFileProgram, 3);
            ButtonChooseexternalLauncherPath.PlaceRightTo(EditTextArguments, 3);

             // Depends on the file chooser button's position, so this call must stay after the
             // PlaceRightTo call for that button.
             ComboBoxExternalLauncherPrograms.PlaceRightTo(ButtonChooseExternalLauncherFile, 3);
        }

        /// <summary>
        /// Runs on form open and resets the selector to CommonPrograms. That value has no case in
        /// SelectExternalLauncherCommonProgram, so if it is selected the file and argument fields
        /// stay unchanged.
        /// </summary>
        private void OpenFormExternalLauncher() {
            UserDatasourceExternalLauncherPrograms.ValueAsInteger = Convert.ToInt32(CommonExternalLauncherPrograms.CommonPrograms);
            ComboBoxExternalLauncherPrograms.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxExternalLauncherStyle.ExpandType = BoExpandType.et_ValueDescription;
        }

         private void DesignFormCrystalReport() {
            B1StaticText StaticTextCrystalReportAction = StaticTexts.AddToPane(7, "BOY_55", Translation.Action, 100);
            B1StaticText StaticTextCrystalReportReport = StaticTexts.AddToPane(7, "BOY_53", Translation.CrystalReportFile, 100);
            B1StaticText StaticTextCrystalReportParameters = StaticTexts.AddToPane(7, "BOY_54", SboTranslation.Parameters, 100);
            B1StaticText StaticTextCrystalReportPrinter = StaticTexts.AddToPane(7, "BOY_58", SboTranslation.Printer, 40);
            B1StaticText StaticTextCrystalReportSaveFilePath = StaticTexts.AddToPane(7, "BOY_56", Translation.FilePath, 40);
            B1StaticText StaticTextCrystalReportSaveFileType = StaticTexts.AddToPane(7, "BOY_57", Translation.FileType, 50);
            B1StaticText StaticTextCrystalReportNumberOfCopies = StaticTexts.AddToPane(7, "BOY_94", SboTranslation.NumberOfCopies, 50);
            B1StaticText StaticTextCrystalReportDatasource = StaticTexts.AddToPane(7, "BOY_95", Shared.LRF.Translation.Source, 40);
            B1StaticText StaticTextCrystalReportViewer = StaticTexts.AddToPane(7, "BOY_105", UniversalFunctions.LRF.Translation.Viewer, 50);
            // Notice text, shown in maroon under the printer row.
            B1StaticText StaticTextClientsUsingCrystal = StaticTexts.AddToPane(7, "BOY_74", Translation.ClientsUsingCrystal, 550);
            StaticTextClientsUsingCrystal.ForeColorEx = Color.Maroon;
            
            B1EditText EditTextCrystalReportReport = EditTexts.AddToPane(7, "BOY_59", Translation.CrystalReportFile, "@BOY_41_FUNCTIONS", "U_BOY_CRFILE", 515); 
            B1CheckBox CheckBoxReportAction = CheckBoxes.AddToPane(7, "BOY_68", Translation.ShowReport, "@BOY_41_FUNCTIONS", "U_BOY_CRACTOR", 90);
            // Two datasource combos sit side by side: BOY_97 (U_BOY_CRDS) gets its values from
            // CrystalReportDataSourceController, and BOY_233 (U_BOY_CUSTDS) gets its values from
            // SetCustomDataSourceValidValues when the form opens.
            B1ComboBox ComboBoxCrystalReportDatasource = ComboBoxes.AddToPane(7, "BOY_97", true, "@BOY_41_FUNCTIONS", "U_BOY_CRDS", 150);
            B1ComboBox ComboBoxCustomDatasource = ComboBoxes.AddToPane(7, "BOY_233", true, "@BOY_41_FUNCTIONS", "U_BOY_CUSTDS", 150);
            B1CheckBox CheckBoxSaveFile = CheckBoxes.AddToPane(7, "BOY_69", Translation.SaveReport, "@BOY_41_FUNCTIONS", "U_BOY_CRACTSR", 90);
            B1CheckBox CheckBoxCrystalReportActionPrintReport = CheckBoxes.AddToPane(7, "BOY_70", Translation.PrintReport, "@BOY_41_FUNCTIONS", "U_BOY_CRACTPR", 90);
            B1EditText EditTextCrystalReportSaveFilePath = EditTexts.AddToPane(7, "BOY_60", Translation.FilePath, "@BOY_41_FUNCTIONS", "U_BOY_CRSAVEFILE", 300);
            B1ComboBox ComboBoxCrystalReportSaveFileType = ComboBoxes.AddToPane(7, "BOY_63", true, "@BOY_41_FUNCTIONS", "U_BOY_CRSAVEFILEFOR", 60);
            B1EditText EditTextCrystalReportPrinter = EditTexts.AddToPane(7, "BOY_61", SboTranslation.Printer, "@BOY_41_FUNCTIONS", "U_BOY_CRPRINTER", 300); 
            B1EditText EditTextCrystalReportNumberOfCopies = EditTexts.AddToPane(7, "BOY_96", SboTranslation.NumberOfCopies, "@BOY_41_FUNCTIONS", "U_BOY_CRNUMCPEX", 60); 
            B1CheckBox CheckBoxCrystalReportBlockEvent = CheckBoxes.AddToPane(7, "BOY_72", Translation.BlockEvent, "@BOY_41_FUNCTIONS", "U_BOY_CRBLOCK", 90);
            B1CheckBox CheckBoxCrystalReportOpenAfter = CheckBoxes.AddToPane(7, "BOY_161", SboTranslation.Open, "@BOY_41_FUNCTIONS", "U_BOY_OCRAG", 90);
            B1ComboBox ComboBoxCrystalReportViewerType = ComboBoxes.AddToPane(7, "BOY_104", true, "@BOY_41_FUNCTIONS", "U_BOY_VIEWER", 60);
            B1Button ButtonCrystalReportChooseFile = Buttons.AddToPane(7, "BOY_64", "...", 25, 14); 
            B1Button ButtonCrystalReportSaveFileChoosePath = Buttons.AddToPane(7, "BOY_65", "...", 14, 14);
            B1Button ButtonCrystalReportPrinterChoose = Buttons.AddToPane(7, "BOY_71", "...", 14, 14);
            B1Button ButtonUpdateParameters = Buttons.AddToPane(7, "BOY_67", Translation.UpdateParameters, 100, 14); 
            B1Button buttonVariables = Buttons.AddToPane(7, "BOY_B1", "Variables", 100);
            // One matrix row per report parameter. The columns are bound to LineId, U_BOY_PAR,
            // U_BOY_VAL and U_BOY_REMARKS of @BOY_41_FUNC_L03. Only the value column passes true
            // as the fourth argument.
            B1Matrix matrixParameters = Matrixes.AddToPane(7, "BOY_66", 655, 225, BoMatrixSelect.ms_Auto);
            matrixParameters.Columns.AddEditText("BOY_66a", "#" , 25, false, true, "@BOY_41_FUNC_L03", "LineId");
            matrixParameters.Columns.AddEditText("BOY_66b", SboTranslation.Parameter, 200, false, true, "@BOY_41_FUNC_L03", "U_BOY_PAR");
            matrixParameters.Columns.AddEditText("BOY_66c", SboTranslation.Value, 212, true, true, "@BOY_41_FUNC_L03", "U_BOY_VAL");
            matrixParameters.Columns.AddEditText("BOY_66d", SboTranslation.Remarks, 200, false, true, "@BOY_41_FUNC_L03", "U_BOY_REMARKS");
            
            // Linked button for combo BOY_97, using the Crystal Reports linked object type; it is
            // positioned to the left of that combo below.
            B1LinkedButton ButtonCrystalReportDatasourceLink = LinkedButtons.AddToPane(7, "BOY_234", "BOY_97", BoLinkedObject.lf_CrystalsReports);

            // Layout is a chain in which each item is placed relative to one placed before it, so
            // reordering these calls can move items relative to stale positions.
            StaticTextCrystalReportReport.Move(5, 59);
            EditTextCrystalReportReport.PlaceRightTo(StaticTextCrystalReportReport);
            ButtonCrystalReportChooseFile.PlaceRightTo(EditTextCrystalReportReport, 1);
            ButtonUpdateParameters.PlaceRightTo(ButtonCrystalReportChooseFile, 1);
            
            StaticTextCrystalReportParameters.PlaceBelow(StaticTextCrystalReportReport, 10);
            matrixParameters.PlaceRightTo(StaticTextCrystalReportParameters);
            
            // The 215 offset leaves room for the parameter matrix, which sits to the right of the
            // parameters label and is created with 225 as its height argument.
            StaticTextCrystalReportAction.PlaceBelow(StaticTextCrystalReportParameters, 215);
            CheckBoxReportAction.PlaceRightTo(StaticTextCrystalReportAction);
            StaticTextCrystalReportDatasource.PlaceRightTo(CheckBoxReportAction);
            ComboBoxCrystalReportDatasource.PlaceRightTo(StaticTextCrystalReportDatasource);
            ComboBoxCustomDatasource.PlaceRightTo(ComboBoxCrystalReportDatasource, 0);
            ButtonCrystalReportDatasourceLink.PlaceLeftTo(ComboBoxCrystalReportDatasource, 1);

            StaticTextCrystalReportViewer.PlaceRightTo(ComboBoxCustomDatasource, 30);
            ComboBoxCrystalReportViewerType.PlaceRightTo(StaticTextCrystalReportViewer);
            // The show, save, print and block-event checkboxes stack vertically. The save row then
            // extends right with file path, chooser, file type and open-after; the print row
            // extends with printer, chooser and number of copies.
            CheckBoxSaveFile.PlaceBelow(CheckBoxReportAction);
            CheckBoxCrystalReportActionPrintReport.PlaceBelow(CheckBoxSaveFile);
            CheckBoxCrystalReportBlockEvent.PlaceBelow(CheckBoxCrystalReportActionPrintReport);
            StaticTextCrystalReportSaveFilePath.PlaceRightTo(CheckBoxSaveFile);
            EditTextCrystalReportSaveFilePath.PlaceRightTo(StaticTextCrystalReportSaveFilePath);
            ButtonCrystalReportSaveFileChoosePath.PlaceRightTo(EditTextCrystalReportSaveFilePath, 1);
            StaticTextCrystalReportSaveFileType.PlaceRightTo(ButtonCrystalReportSaveFileChoosePath);
            ComboBoxCrystalReportSaveFileType.PlaceRightTo(StaticTextCrystalReportSaveFileType);
            CheckBoxCrystalReportOpenAfter.PlaceRightTo(ComboBoxCrystalReportSaveFileType, 1);
            StaticTextCrystalReportPrinter.PlaceRightTo(CheckBoxCrystalReportActionPrintReport);
            EditTextCrystalReportPrinter.PlaceRightTo(StaticTextCrystalReportPrinter);
            ButtonCrystalReportPrinterChoose.PlaceRightTo(EditTextCrystalReportPrinter, 1);
            StaticTextCrystalReportNumberOfCopies.PlaceRightTo(ButtonCrystalReportPrinterChoose);
            EditTextCrystalReportNumberOfCopies.PlaceRightTo(StaticTextCrystalReportNumberOfCopies);
            StaticTextClientsUsingCrystal.PlaceBelow(StaticTextCrystalReportPrinter);
            // Links the labels to their fields so each caption is associated with its input item.
            ComboBoxCrystalReportDatasource.LinkTo(StaticTextCrystalReportDatasource);
            StaticTextCrystalReportSaveFilePath.LinkTo(EditTextCrystalReportSaveFilePath);
            
			// Placed below the parameters label, in the column to the left of the matrix.
			buttonVariables.PlaceBelow(StaticTextCrystalReportParameters);
        }

        /// <summary>
        /// Fills the three controller-driven combos on each form open and sets how they display
        /// value and description. The custom datasource combo is filled last by
        /// SetCustomDataSourceValidValues.
        /// </summary>
        private void OpenFormCrystalReport() {
            ComboBoxCrystalReportSaveFileType.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxCrystalReportSaveFileType.SetValidValues(CrystalReportExportTypeController.GetAsValidValues());
            ComboBoxCrystalReportDatasource.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxCrystalReportDatasource.SetValidValues(CrystalReportDataSourceController.GetAsValidValues());
            ComboBoxCrystalReportViewerType.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxCrystalReportViewerType.SetValidValues(CrystalReportViewerTypeController.GetAsValidValues());

            SetCustomDataSourceValidValues();
         }
        /// <summary>
        /// Accessors for pane 7 combos, looked up by the same IDs used in DesignFormCrystalReport.
        /// </summary>
        private B1ComboBox ComboBoxCrystalReportViewerType { get { return ComboBoxes["BOY_104"]; } }
        private B1ComboBox ComboBoxCrystalReportDatasource { get { return ComboBoxes["BOY_97"]; } }
        private B1ComboBox ComboBoxCrystalReportSaveFileType { get { return ComboBoxes["BOY_63"]; } }
        #endregion

        /// <summary>
        /// Tells a missing Crystal runtime apart from other failures by searching the upper-cased
        /// exception message for "CRYSTALDECISIONS", so the check ignores case. Only if the user
        /// accepts the prompt does it open the download page through ExternalLauncher. Any other
        /// error shows the refresh-parameters message with the exception text appended in
        /// parentheses.
        /// </summary>
        private void ShowMissingCrystalRuntimeError(Exception ex) {
            if (ex.Message.ToUpperInvariant().Contains("CRYSTALDECISIONS")) {
                if(Notification.Prompt(Translation.CrystalReportErrorMissingRuntime))
                    SBO.Businesslogic.ExternalLauncher.Run("http://www.vendor.example/sbo");
            } else
                Notification.MessageBox(Translation.CrystalReportErrorRefreshingParameters + " (" + ex.Message + ")");
        }
        
        /// <summary>
        /// Turns the selected common program into a program path and an argument template with
        /// placeholders for the user to replace. Any value without a case, such as CommonPrograms,
        /// leaves filePath null, and nothing is written.
        /// </summary>
        private void SelectExternalLauncherCommonProgram() {
            var commonProgram = (CommonExternalLauncherPrograms)UserDatasourceExternalLauncherPrograms.ValueAsInteger;
            string filePath = null;
            string arguments = string.Empty;
            switch (commonProgram) {
                case CommonExternalLauncherPrograms.InternetExplorer:
                    filePath = "iexplore.exe";
                    arguments = "http://www.";
                    break;
                case CommonExternalLauncherPrograms.Word:
                    filePath = "winword.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.Excel:
                    filePath = "excel.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.TerminalServer:
                    filePath = "mstsc.exe";
                    arguments = "/v <ip adress>";
                    break;
                case CommonExternalLauncherPrograms.AcrobatReader:
                    filePath = "AcroRd32.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.FireFox:
                    filePath = "Firefox.exe";
                    arguments = "http://www.";
                    break;
                case CommonExternalLauncherPrograms.GoogleChrome:
                    filePath = "chrome.exe";
                    arguments = "http://www.";
                    break;
                // Mail and WebPage put the mailto or web address into the file field and leave the
                // arguments empty.
                case CommonExternalLauncherPrograms.Mail:
                    filePath = "mailto:<email address>?subject=<subject>&body=<body>";
                    arguments = string.Empty;
                    break;
                case CommonExternalLauncherPrograms.Notepad:
                    filePath = "Notepad.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.Paint:
                    filePath = "mspaint.exe";
                    arguments = "\"<path>\\<file>\"";
                    break;
                case CommonExternalLauncherPrograms.PowerPoint:
                    filePath = "POWERPNT.exe";
                    arguments = "\"<document path>\\<document file name>\"";
                    break;
                case CommonExternalLauncherPrograms.WebPage:
                    filePath = "http://www.";
                    arguments = string.Empty;
                    break;
                case CommonExternalLauncherPrograms.WindowsExplorer:
                    filePath = "explorer.exe";
                    arguments = "\"<path>\"";
                    break;
                case CommonExternalLauncherPrograms.Skype:
                    // Built from the Program Files folder of the running process, for example that
                    // folder followed by \Skype\Phone\Skype.exe.
                    filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) +  "\\Skype\\Phone\\Skype.exe";
                    arguments = "\"/callto:<number to call>\"";
                    break;
            }
            // A null filePath means no case matched, so the user's existing entries are kept.
            if (filePath != null) {
                // Both fields are written inside Freeze; disposing the returned object at the end
                // of the using block ends the freeze. Focus moves to the arguments field, where
                // the placeholders need editing.
                using (Freeze()) {
                    EditTextExternalLauncherFile.ValueAsString = filePath;
                    EditTextExternalLauncherArgs.ValueAsString = arguments;
                    EditTextExternalLauncherArgs.Focus();
                }
            }
        }

        /// <summary>
        /// Dispatches pane 5 item events. The program selection is ignored in find mode, so
        /// template text is never written into search criteria.
        /// </summary>
        private void EventItemExternalLauncher(B1ItemEvent pVal) {
            if (pVal.IsComboSelect("BOY_77") && !pVal.IsFormModeFind)
                SelectExternalLauncherCommonProgram();
            else if (pVal.IsItemPressed("BOY_164", EventState.After)) {
                // Runs after the button press. A cancelled or empty choice leaves the field alone;
                // otherwise the path goes straight into the datasource and SwitchToUpdate marks
                // the record as changed.
                var file = OpenFileDialog.ChooseFile();
                if (!String.IsNullOrEmpty(file)) {
                    EditTextExternalLauncherFile.SetDatasourceValue(file);
                    SwitchToUpdate();
                }
            }
            else if (pVal.IsItemPressed("BOY_165", EventState.After)) {
                var file =  OpenFileDialog.ChooseFile();
                if(!string.IsNullOrEmpty(file)) {
                    // Wrapped in double quotes so that a path containing spaces reaches the
                    // program as a single argument.
                    EditTextExternalLauncherArgs.SetDatasourceValue("\"" + file + "\"");
                    SwitchToUpdate();
                }
            }
        }

         /// <summary>
         /// Makes the four pane 5 input fields resize in proportion to the form width.
         /// </summary>
         private void SetAnchorsExternalLauncher() {
            B1Anchors.Add(EditTextExternalLauncherFile, B1AnchorStyles.RelativeWidth);
            B1Anchors.Add(EditTextExternalLauncherArgs, B1AnchorStyles.RelativeWidth);
            B1Anchors.Add(ComboBoxExternalLauncherStyle, B1AnchorStyles.RelativeWidth);
            B1Anchors.Add(EditTextExternalLauncherWorkDir, B1AnchorStyles.RelativeWidth);
         }

      
 
    }  
    }    
