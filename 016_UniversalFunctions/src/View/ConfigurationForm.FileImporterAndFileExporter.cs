/*
 * Holds the file importer and file exporter parts of the configuration form: the pane layout,
 * button handling, and the round trips to the helper forms that edit code and data sources. Item
 * events are routed to EventItemFileImporter or EventItemFileExporter, and each pressed button
 * either picks a path, opens a helper form, or opens the C# editor on its own STA thread. The
 * helper forms hand their results back through FormSaveData, selectBack and
 * SelectBackFromLineSourecForm. These write into the form's data sources and switch an OK-mode
 * form to update mode so the change gets saved. ShowHideComponentsOfFileExporter reads the export
 * type combo to show or hide the header and footer items and to lay out the body.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Functions.FileExporter.Control;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Functions.FileExporter.View;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Refuses to open the editor while the form is in add mode. In any other mode it runs
        /// OpenCSharpEditorForUffi on its own thread, so the form's event handler returns at once.
        /// </summary>
        private void OpenCSharpEditor()
        {
            // In add mode the record has not been saved yet, so the user gets a status bar error
            // and nothing is opened.
            if (Mode == BoFormMode.fm_ADD_MODE)
            {
                Notification.StatusbarError(Translation.PleaseSaveTheConfigurationBeforeEditingThecode);
                return; 
            }

            // The thread is set to a single-threaded apartment because Windows Forms UI needs STA.
            // IsBackground keeps the thread from holding the process open after the foreground
            // threads end.
            var currentCSharpThread = new Thread(OpenCSharpEditorForUffi);
            currentCSharpThread.SetApartmentState(ApartmentState.STA);
            currentCSharpThread.IsBackground = true;
            currentCSharpThread.Start();
        }

        /// <summary>
        /// Returns the code to show in the editor. An empty or null GUID means no code has been
        /// stored yet, so the import template is returned instead. Otherwise the code stored in
        /// ExtendedDataStore under that GUID is returned.
        /// </summary>
        private string GetCodeForUffiFromGuid(string guidOfCode)
        {
            var codeFromGuid = String.Empty;

            if (String.IsNullOrEmpty(guidOfCode))
            {
                codeFromGuid = CSharpImportTemplateController.GetImportTemplate();
            }
            else
            {
                var controller = new Shared.Control.ExtendedDataStore();
                codeFromGuid = controller.GetData(guidOfCode);
            }

            return codeFromGuid;
        }

        /// <summary>
        /// Called with the result of the code editor. It only writes anything if the form with
        /// uniqueId is still open; if it is not, the user is told the code could not be saved back.
        /// The code is stored in ExtendedDataStore under the GUID held in U_BOY_FI_GUIDOFCO, and
        /// the references go straight into this form's Dbds.
        /// </summary>
        private void FormSaveData(string uniqueId, string code, string references, int? rowIndex, string cSharpField)
        {
            B1Form f;
            if (B1Form.IsFormOpen(uniqueId, false, out f))
            {
                Dbds.SetValue("U_BOY_FI_CODEREF", references);
                var currentGuidOfCode = Dbds.GetValueAsString("U_BOY_FI_GUIDOFCO");
                var controller = new Shared.Control.ExtendedDataStore();

                // On the first save there is no GUID yet. A new one is created, the code is stored
                // under it, and only then is the GUID written to the record. A later save reuses
                // the same GUID, so AddOrUpdateData overwrites the earlier code.
                if (String.IsNullOrEmpty(currentGuidOfCode))
                {
                    var myNewGuid = Guid.NewGuid().ToString();
                    controller.AddOrUpdateData(myNewGuid, code);
                    Dbds.SetValue("U_BOY_FI_GUIDOFCO", myNewGuid);
                }
                else
                {
                    controller.AddOrUpdateData(currentGuidOfCode, code);
                }

                // The found form's user data source only shows a shortened copy of the code, with
                // a 5000 limit and a suffix pointing to the editor. The full text stays in
                // ExtendedDataStore.
                f.UserDatasources["BOY_U1"].ValueAsString = Elderix.Utilities.StringHelper.ShortenString(code, 5000, " ...[See rest of code in editor]");
                // Changing a data source does not mark the form dirty by itself. Moving from OK to
                // update mode lets the user save the new code; add mode is left as it is.
                if (f.Mode == BoFormMode.fm_OK_MODE) f.SwitchToUpdate();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Translation.CouldNotSaveCodeBack);
            }
        }

        #region FileImporter

        /// <summary>
        /// Each browse button fills its own edit text: 217 fills 212, 218 fills 213, 219 fills 214
        /// and 220 fills 215. Each branch returns, so one event triggers at most one action.
        /// </summary>
        private void EventItemFileImporter(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed("BOY_217"))
            {
                // Only the first path also triggers PreFillUffiFolders, right after a file is
                // chosen.
                ChooseFileAndSaveToEdittext("BOY_212");
                PreFillUffiFolders();
                return;
            }

            if (pVal.IsItemPressed("BOY_218"))
            {
                ChooseFileAndSaveToEdittext("BOY_213");
                return;
            }

            if (pVal.IsItemPressed("BOY_219"))
            {
                ChooseFileAndSaveToEdittext("BOY_214");
                return;
            }

            if (pVal.IsItemPressed("BOY_220"))
            {
                ChooseFileAndSaveToEdittext("BOY_215");
                return;
            }

            if (pVal.IsItemPressed("BOY_225"))
            {
                OpenCSharpEditor();
                return;
            }

            // A validate event on BOY_212 also refills the folders, but only when the user changed
            // the value. InnerEvent is excluded so the refill is not repeated for events the form
            // raises itself.
            if (pVal.IsValidate("BOY_212") && !pVal.InnerEvent && pVal.ItemChanged)
            {
                PreFillUffiFolders();
                return;
            }
        }

        private void SetAnchorsFileImporter()
        {
            B1Anchors.Add(EditTextFileImporterCSharp, B1AnchorStyles.all);
        }
        #endregion

        #region FileExporter
        /// <summary>
        /// Creates the exporter items on pane 10 and positions them relative to each other. Items
        /// are placed with PlaceBelow/PlaceRightTo against items already positioned, so the order
        /// of the placement calls matters. The header and footer items start hidden;
        /// ShowHideComponentsOfFileExporter shows them for the batch type.
        /// </summary>
        private void DesignFormFileExporter()
        {
            
            var staticTextExporterType = StaticTexts.AddToPane(10, "BOY_190", Translation.ExportType);


            var staticTextHeader = StaticTexts.AddToPane(10, "BOY_191", Translation.Header);
            staticTextHeader.Visible = false;

            var staticTextBody = StaticTexts.AddToPane(10, "BOY_177", "Body");

            var staticTextFooter = StaticTexts.AddToPane(10, "BOY_197", Translation.Footer);
            staticTextFooter.Visible = false;

            var staticTextOutput = StaticTexts.AddToPane(10, "BOY_178", Translation.OutPut);
            var staticTextPath = StaticTexts.AddToPane(10, "BOY_179", Translation.FilePath, 50);
            var staticTextLogFolder = StaticTexts.AddToPane(10, "BOY_222", Translation.LogFolder, 50);
            
            // The export type combo is bound to U_BOY_FE_EXPORTTYPE. Its value picks the layout in
            // ShowHideComponentsOfFileExporter.
            var comboExportType = ComboBoxes.AddToPane(10, "BOY_188", true, "@BOY_41_FUNCTIONS", "U_BOY_FE_EXPORTTYPE", 550);

            var editHeader = EditTexts.AddTextAreaToPane(10, "BOY_226", "Header", "@BOY_41_FUNCTIONS", "U_BOY_FE_HTEMPLATE", 550, 55, true);
            editHeader.Visible = false;

            //edit text of Body
            var editBody = EditTexts.AddTextAreaToPane(10, "BOY_176", "Body", "@BOY_41_FUNCTIONS", "U_BOY_FE_BTEMPLATE", 550, 125, true);
            var editFooter = EditTexts.AddTextAreaToPane(10, "BOY_227", "Footer", "@BOY_41_FUNCTIONS", "U_BOY_FE_FTEMPLATE", 550, 50, true);
            editFooter.Visible = false;

            var editPath = EditTexts.AddToPane(10, "BOY_182", Translation.FilePath, "@BOY_41_FUNCTIONS", "U_BOY_FE_FILENAME", 267);

            var comboTxtOrCsv = ComboBoxes.AddToPane(10, "180", true, "@BOY_41_FUNCTIONS", "U_BOY_FE_FILETYPE", 75);

            var checkBoxOpenDocAfterGeneration = CheckBoxes.AddToPane(10, "181", Translation.OpenFileAfterGeneration, "@BOY_41_FUNCTIONS", "U_BOY_FE_OPENDOC", 150);

            var checkBoxAddLineBreakBetweenBody = CheckBoxes.AddToPane(10, "BOY_CB182", Translation.AddLineBreakBetweenBody, "@BOY_41_FUNCTIONS", "U_BOY_FE_ADDBREAK", 290);

            var editPathLog = EditTexts.AddToPane(10, "BOY_223", Translation.LogFolder, "@BOY_41_FUNCTIONS", "U_BOY_FE_LOG", 469);
            
            var buttonFilePath = Buttons.AddToPane(10, "BOY_183", "...", 14, 14);
            var buttonHeaderSourceDataSql = Buttons.AddToPane(10, "BOY_192", "Header SQL Source", 110);
            buttonHeaderSourceDataSql.Visible = false;
            var buttonHeaderSourceDataCSharp = Buttons.AddToPane(10, "BOY_228", "Header C# Source", 110);
            buttonHeaderSourceDataCSharp.Visible = false;

            var buttonBodySourceDataSql = Buttons.AddToPane(10, "BOY_230", "Body SQL Source", 110);
            var buttonBodySourceDataCSharp = Buttons.AddToPane(10, "BOY_231", "Body C# Source", 110);

            var buttonBodyLineSources = Buttons.AddToPane(10, "BOY_195", Translation.LineSources, 110);
            
            var buttonFooterSourceDataSql = Buttons.AddToPane(10, "BOY_199", "Footer SQL Source",110);
            buttonFooterSourceDataSql.Visible = false;
            var buttonFooterSourceDataCSharp = Buttons.AddToPane(10, "BOY_229", "Footer C# Source",110);
            buttonFooterSourceDataCSharp.Visible = false;

            var buttonOpenMarkAsHandledSql = Buttons.AddToPane(10, "BOY_100", Translation.MarkAsHandled + " SQL", 110);
            var buttonOpenMarkAsHandledCSharp = Buttons.AddToPane(10, "BOY_232", Translation.MarkAsHandled + " C#", 110);
            
            var buttonOpenDefaultHandling = Buttons.AddToPane(10, "BOY_202", Translation.DefaultFormatting, 110, 14);
            var buttonPathLog = Buttons.AddToPane(10, "BOY_224", "...", 14, 14);

            var comboEncoding = ComboBoxes.AddToPane(10, "BOY_187", true, "@BOY_41_FUNCTIONS", "U_BOY_FE_ENCODING", 125);

            // The export type label is the anchor of the whole layout. Every other item is placed
            // directly or indirectly relative to it.
            staticTextExporterType.Move(5,59);
            comboExportType.PlaceRightTo(staticTextExporterType);

            staticTextHeader.PlaceBelow(staticTextExporterType);
            editHeader.PlaceRightTo(staticTextHeader);

            // Body and footer are offset from the label above them by fixed gaps (43 and 113). The
            // gaps leave room for the header and body text areas, whose heights are 55 and 125.
            staticTextBody.PlaceBelow(staticTextHeader, 43);
            editBody.PlaceRightTo(staticTextBody);

            staticTextFooter.PlaceBelow(staticTextBody, 113);
            editFooter.PlaceRightTo(staticTextFooter);
            
            checkBoxAddLineBreakBetweenBody.PlaceBelow(editFooter, 1);

            // The output row hangs below the footer label, so it keeps its place whether or not
            // the footer is visible.
            staticTextOutput.PlaceBelow(staticTextFooter, 53);
            staticTextPath.PlaceRightTo(staticTextOutput);

            editPath.PlaceRightTo(staticTextPath);
            buttonFilePath.PlaceRightTo(editPath, 1);
            comboTxtOrCsv.PlaceRightTo(buttonFilePath, 1);
            comboEncoding.PlaceRightTo(comboTxtOrCsv, 1);

            checkBoxOpenDocAfterGeneration.PlaceBelow(editPath);
            checkBoxOpenDocAfterGeneration.Move(-3, 0);

            buttonOpenDefaultHandling.PlaceBelow(comboEncoding);
            staticTextLogFolder.PlaceBelow(staticTextPath, 20);
            editPathLog.PlaceRightTo(staticTextLogFolder);
            buttonPathLog.PlaceRightTo(editPathLog, 1);
            
            // Source buttons are placed beside their text areas after those text areas have their
            // final position. With resize false the mark-as-handled padding is the fixed 5.
            PlaceButtons(false, 1,
                buttonHeaderSourceDataSql, editHeader, buttonHeaderSourceDataCSharp,
                buttonBodySourceDataSql, editBody, buttonBodySourceDataCSharp, buttonBodyLineSources,
                buttonFooterSourceDataSql, editFooter, buttonFooterSourceDataCSharp, 
                buttonOpenMarkAsHandledSql, comboEncoding, buttonOpenMarkAsHandledCSharp);

            // LinkTo ties each item to the edit text it belongs to. The browse buttons and both
            // combos follow the file path or log folder edit text.
            buttonPathLog.LinkTo(editPathLog);
            buttonFilePath.LinkTo(editPath);
            comboTxtOrCsv.LinkTo(editPath);
            comboEncoding.LinkTo(editPath);
            buttonOpenDefaultHandling.LinkTo(comboEncoding);


            // Help buttons are added for the export type, file type and encoding combos.
            Buttons.AddHelpButtonToPane(10, "BOY_188", true);
            Buttons.AddHelpButtonToPane(10, "180", true);
            Buttons.AddHelpButtonToPane(10, "BOY_187", true);
        }

        /// <summary>
        /// Puts the SQL source button 5 to the right of each text area and stacks the C# button
        /// (and, for the body, the line sources button) 3 below it. The mark-as-handled buttons sit
        /// beside the encoding combo.
        /// </summary>
        private void PlaceButtons(bool resize, double factor, B1Item buttonHeaderSourceDataSql, B1Item editHeader, B1Item buttonHeaderSourceDataCSharp, B1Item buttonBodySourceDataSql, B1Item editBody, B1Item buttonBodySourceDataCSharp, B1Item buttonBodyLineSources, B1Item buttonFooterSourceDataSql, B1Item editFooter, B1Item buttonFooterSourceDataCSharp, B1Item buttonOpenMarkAsHandledSql, B1Item comboEncoding, B1Item buttonOpenMarkAsHandledCSharp)
        {
            buttonHeaderSourceDataSql.PlaceRightTo(editHeader, 5);
            buttonHeaderSourceDataCSharp.PlaceBelow(buttonHeaderSourceDataSql, 3);

            buttonBodySourceDataSql.PlaceRightTo(editBody, 5);
            buttonBodySourceDataCSharp.PlaceBelow(buttonBodySourceDataSql, 3);
            buttonBodyLineSources.PlaceBelow(buttonBodySourceDataCSharp, 3);

            buttonFooterSourceDataSql.PlaceRightTo(editFooter, 5);
            buttonFooterSourceDataCSharp.PlaceBelow(buttonFooterSourceDataSql, 3);

            // With resize the gap scales with the factor and is truncated to an int; for example
            // factor 1.5 gives (int)(19 * 1.5) = (int)28.5 = 28. Without resize the gap is always
            // 5.
            var paddingBetweenItems = resize ? (int)(19 * factor) : 5;
            buttonOpenMarkAsHandledSql.PlaceRightTo(comboEncoding, paddingBetweenItems);
            buttonOpenMarkAsHandledCSharp.PlaceBelow(buttonOpenMarkAsHandledSql, 3);
        }
        
        /// <summary>
        /// Switches the exporter pane between the two export types. Single hides header, footer and
        /// the line-break check box and lets the body fill the space. Batch shows them and shrinks
        /// the body to make room.
        /// </summary>
        private void ShowHideComponentsOfFileExporter()
        {
            // Does nothing unless the exporter pane is the active one. Freeze stops the form
            // redrawing until all changes are made.
            if (PaneLevel != ConfigurationType.FileExporter) return;
            using (Freeze())
            {
                // The selected combo value is cast to ConfigurationFileExporterType. A value that
                // is neither Single nor Batch reaches the default branch and throws.
                switch ((ConfigurationFileExporterType) ComboBoxFileExporterExportType.Selected.ValueAsInteger)
                {
                        case ConfigurationFileExporterType.Single:
                        ButtonFileExporterHeaderSourceDataCSharp.Visible = false;
                        
                        ButtonFileExporterHeaderSourceDataSql.Visible = false;
                        
                        EditTextFileExporterHeader.Visible = false;
                        StaticTextFileExporterHeader.Visible = false;
                        ButtonFileExporterFooterSourceDataCSharp.Visible = false;
                        
                        ButtonFileExporterFooterSourceDataSql.Visible = false;
                        
                        EditTextFileExporterFooter.Visible = false;
                        StaticTextFileExporterFooter.Visible = false;
                        CheckBoxFileExporterAddLineBreakBetweenBody.Visible = false;

                        // The hidden header keeps its position, so its Top is used as the place
                        // where the body text, its label and its first button move up to.
                        EditTextFileExporterBody.Top = EditTextFileExporterHeader.Top;
                        // Height leaves 170 units scaled by the font size factor for the rest of
                        // the pane. For example, ClientHeight 600 with factor 1 gives 600 - 170 =
                        // 430.
                        EditTextFileExporterBody.Height = (int)(ClientHeight - 170 * SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                        ButtonFileExporterBodySourceDataSql.Top = EditTextFileExporterHeader.Top;
                        // The C# and line sources buttons are placed again below the moved SQL
                        // button, so the stack keeps its 3-unit gaps.
                        ButtonFileExporterBodySourceDataCSharp.PlaceBelow(ButtonFileExporterBodySourceDataSql, 3);
                        ButtonFileExporterBodyLineSources.PlaceBelow(ButtonFileExporterBodySourceDataCSharp, 3);
                        StaticTextFileExporterBody.Top = EditTextFileExporterHeader.Top;
                        break;
                    case ConfigurationFileExporterType.Batch:
                        ButtonFileExporterHeaderSourceDataCSharp.Visible = true;

                        ButtonFileExporterHeaderSourceDataSql .Visible = true;
                        
                        EditTextFileExporterHeader.Visible = true;
                        StaticTextFileExporterHeader.Visible = true;
                        ButtonFileExporterFooterSourceDataCSharp.Visible = true;
                        
                        ButtonFileExporterFooterSourceDataSql.Visible = true;
                        
                        EditTextFileExporterFooter.Visible = true;
                        StaticTextFileExporterFooter.Visible = true;
                        CheckBoxFileExporterAddLineBreakBetweenBody.Visible = true;
                        
                        // In batch mode the body is put back at 131, below the header. It is
                        // shorter than in single mode: with ClientHeight 600 and factor 1 it gets
                        // 600 - 300 = 300.
                        EditTextFileExporterBody.Top = 131;
                        EditTextFileExporterBody.Height =
                            (int)
                            (ClientHeight -
                             300*SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                        // The footer follows the new body height, and its buttons are placed again
                        // beside it afterwards. Doing this the other way round would leave them at
                        // the footer's old position.
                        EditTextFileExporterFooter.PlaceBelow(EditTextFileExporterBody);

                        ButtonFileExporterBodySourceDataSql.Top = EditTextFileExporterBody.Top;
                        ButtonFileExporterBodySourceDataCSharp.PlaceBelow(ButtonFileExporterBodySourceDataSql, 3);
                        ButtonFileExporterBodyLineSources.PlaceBelow(ButtonFileExporterBodySourceDataCSharp, 3);
                        StaticTextFileExporterBody.Top = EditTextFileExporterBody.Top;

                        ButtonFileExporterFooterSourceDataSql.PlaceRightTo(EditTextFileExporterFooter, 5);
                        ButtonFileExporterFooterSourceDataCSharp.PlaceBelow(ButtonFileExporterFooterSourceDataSql, 3);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Each accessor looks up an item by the ID it was created with in DesignFormFileExporter.
        /// The IDs must stay in step with that method.
        /// </summary>
        private B1CheckBox CheckBoxFileExporterAddLineBreakBetweenBody
        {
            get { return CheckBoxes["BOY_CB182"]; }
        }

        private B1StaticText StaticTextFileExporterBody
        {
            get { return StaticTexts["BOY_177"]; }
        }

        private B1EditText EditTextFileExporterBody
        {
            get { return EditTexts["BOY_176"]; }
        }

        private B1Button ButtonFileExporterBodyLineSources
        {
            get { return Buttons["BOY_195"]; }
        }

        private B1Button ButtonFileExporterBodySourceDataSql
        {
            get { return Buttons["BOY_230"]; }
        }

        private B1Button ButtonFileExporterBodySourceDataCSharp
        {
            get { return Buttons["BOY_231"]; }
        }

        private B1StaticText StaticTextFileExporterFooter
        {
            get { return StaticTexts["BOY_197"]; }
        }

        private B1EditText EditTextFileExporterFooter
        {
            get { return EditTexts["BOY_227"]; }
        }

        private B1Button ButtonFileExporterFooterSourceDataSql
        {
            get { return Buttons["BOY_199"]; }
        }

        private B1Button ButtonFileExporterFooterSourceDataCSharp
        {
            get { return Buttons["BOY_229"]; }
        }

        private B1StaticText StaticTextFileExporterHeader
        {
            get { return StaticTexts["BOY_191"]; }
        }

        private B1EditText EditTextFileExporterHeader
        {
            get { return EditTexts["BOY_226"]; }
        }

        private B1Button ButtonFileExporterHeaderSourceDataSql
        {
            get { return Buttons["BOY_192"]; }
        }

        private B1Button ButtonFileExporterHeaderSourceDataCSharp
        {
            get { return Buttons["BOY_228"]; }
        }

        private B1ComboBox ComboBoxFileExporterExportType
        {
            get { return ComboBoxes["BOY_188"]; }
        }

        /// <summary>
        /// Fills the three combos with their valid values before applying the layout.
        /// ShowHideComponentsOfFileExporter reads the export type's selected value, so it is called
        /// last.
        /// </summary>
        private void OpenFormFileExporter()
        {

            ComboBoxFileExporterSaveFileType.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxFileExporterSaveFileType.SetValidValues(SaveFileTypeController.GetAsValidValues());
            ComboBoxFileExporterExportType.ExpandType = BoExpandType.et_ValueDescription;
            ComboBoxFileExporterExportType.SetValidValues(FileExporterTypeController.GetAsValidValues());

            ComboBoxFileExporterEncoding.SetValidValues(EncodingsController.GetAsValidValues());
            ShowHideComponentsOfFileExporter();
        }

        private B1ComboBox ComboBoxFileExporterEncoding
        {
            get { return ComboBoxes["BOY_187"]; }
        }
        
        private B1ComboBox ComboBoxFileExporterSaveFileType
        {
            get { return ComboBoxes["180"]; }
        }
        
        /// <summary>
        /// Handles exporter pane events in a single else-if chain, so at most one action runs for
        /// each event. The SQL buttons pass the form's UniqueID and the stored SQL to
        /// SourceDataForm, which sends its result back through selectBack.
        /// </summary>
        private void EventItemFileExporter(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed("BOY_183"))
            {
                // An empty result from the save dialog is treated as cancelled, and both the path
                // and the form mode stay unchanged.
                var chosenFile = SBO.UI.Dialogs.SaveFileDialog.ChooseFile();
                if (!string.IsNullOrEmpty(chosenFile))
                {
                    // The chosen path is written through the data source and the form moves to
                    // update mode so the new path can be saved.
                    EditTextFileExporterSaveFilePath.SetDatasourceValue(chosenFile);
                    SwitchToUpdate();
                }
            }
            else if (pVal.IsComboSelect("BOY_188"))
            {
                // Selecting another export type changes the layout at once.
                ShowHideComponentsOfFileExporter();
            }
            else if (pVal.IsItemPressed("BOY_195"))
            {
                OpenLineSourceForm();
            }
            else if (pVal.IsItemPressed("BOY_192"))
            {
                var headerSql = Dbds.GetValueAsString("U_BOY_FE_HEADERDATAS");
                SourceDataForm.OpenForm(UniqueID, SourceDataForm.SourceDataType.Header, headerSql);
            }
            else if (pVal.IsItemPressed("BOY_230"))
            {
                var bodySql = Dbds.GetValueAsString("U_BOY_FE_BODYDATAS");
                SourceDataForm.OpenForm(UniqueID, SourceDataForm.SourceDataType.Body, bodySql);
            }
            else if (pVal.IsItemPressed("BOY_199"))
            {
                var footerSql = Dbds.GetValueAsString("U_BOY_FE_FOOTERDATAS");
                SourceDataForm.OpenForm(UniqueID, SourceDataForm.SourceDataType.Footer, footerSql);
            }
            else if (pVal.IsItemPressed("BOY_100"))
            {
                var mahSql = Dbds.GetValueAsString("U_BOY_FE_MAHS");
                SourceDataForm.OpenForm(UniqueID, SourceDataForm.SourceDataType.MarkAsHandled, mahSql);
            }
            else if (pVal.IsItemPressed("BOY_202"))
            {
                DefaultFormattingForm.OpenForm(this);
            }
            else if (pVal.IsItemPressed("BOY_224"))
            {
                ChooseFileAndSaveToEdittext("BOY_223");
            }
            else if (pVal.IsItemPressed("BOY_231"))
            {
                // The C# buttons pass a field name and a code template to OpenCSharpForm. The
                // mark-as-handled button uses its own template.
                OpenCSharpForm("BOY_FE_BODYDATAC", CSharpTemplateController.GetHeaderDataTemplateCSharp());
            }
            else if (pVal.IsItemPressed("BOY_228"))
            {
                OpenCSharpForm("BOY_FE_HEADERDATAC", CSharpTemplateController.GetHeaderDataTemplateCSharp());
            }
            else if (pVal.IsItemPressed("BOY_229"))
            {
                OpenCSharpForm("BOY_FE_FOOTERDATAC", CSharpTemplateController.GetHeaderDataTemplateCSharp());
            }
            else if (pVal.IsItemPressed("BOY_232"))
            {
                OpenCSharpForm("BOY_FE_MAHC", CSharpTemplateController.GetMarkAsHandledTemplateCSharp());
            }
        }

        /// <summary>
        /// Copies every row of the lines data source into LineSourceModel objects, reading key,
        /// data and type by row index. It then opens the line sources form with them and the
        /// current code references. With zero rows an empty list is passed.
        /// </summary>
        private void OpenLineSourceForm()
        {
            var lineSouceModels = new List<LineSourceModel>();
            var cSharpField = Dbds.GetValueAsString("U_BOY_FE_CODER");
            for (int i = 0; i < DbdsFileExporter.Size; i++)
            {
                var key = DbdsFileExporter.GetValueAsString("U_BOY_FE_KEY", i);
                var data = DbdsFileExporter.GetValueAsString("U_BOY_FE_DATA", i);
                var type = DbdsFileExporter.GetValueAsInteger("U_BOY_FE_TYPE", i);
                lineSouceModels.Add(new LineSourceModel(key, data, type));
            }
            LineSourcesForm.OpenForm(UniqueID, cSharpField, lineSouceModels);
        }

        /// <summary>
        /// Receives SQL from SourceDataForm and writes it to the field of the given source type. An
        /// unknown type throws before the form mode is touched.
        /// </summary>
        internal void selectBack(string sqlData, SourceDataForm.SourceDataType sourceDataType)
        {
            using (Freeze())
            {
                switch (sourceDataType)
                {
                    case SourceDataForm.SourceDataType.Header:
                        Dbds.SetValue("U_BOY_FE_HEADERDATAS", sqlData);
                        break;
                    case SourceDataForm.SourceDataType.Body:
                        Dbds.SetValue("U_BOY_FE_BODYDATAS", sqlData);
                        break;
                    case SourceDataForm.SourceDataType.Footer:
                        Dbds.SetValue("U_BOY_FE_FOOTERDATAS", sqlData);
                        break;
                    case SourceDataForm.SourceDataType.MarkAsHandled:
                        Dbds.SetValue("U_BOY_FE_MAHS", sqlData);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Only OK mode moves to update mode; add and update mode stay as they are so a new
                // record is not turned into an update.
                if (Mode == BoFormMode.fm_OK_MODE) SwitchToUpdate();
            }
        }

        /// <summary>
        /// Receives the result of the line sources form. It replaces the code references and every
        /// row of the lines data source with the returned list, in list order.
        /// </summary>
        internal void SelectBackFromLineSourecForm(string codeReferences, List<LineSourceModel> lineSourceModels)
        {
            using (Freeze())
            {
                Dbds.SetValue("U_BOY_FE_CODER", codeReferences);
                // The old rows are cleared first, so lines removed in the line sources form do not
                // survive. An empty list leaves the table with no rows.
                DbdsFileExporter.Clear();
                for (int i = 0; i < lineSourceModels.Count; i++)
                {
                    // Each row is inserted before its values are set, so index i always points at
                    // the row just added for model i.
                    DbdsFileExporter.InsertRecord();
                    DbdsFileExporter.SetValue("U_BOY_FE_KEY", i, lineSourceModels[i].Key);
                    DbdsFileExporter.SetValue("U_BOY_FE_DATA", i, lineSourceModels[i].Data);
                    DbdsFileExporter.SetValue("U_BOY_FE_TYPE", i, lineSourceModels[i].DataType);
                }
                if (Mode == BoFormMode.fm_OK_MODE) SwitchToUpdate();
            }
        }

        /// <summary>
        /// Line table of the function record. It holds one row per line source, with key, data and
        /// type.
        /// </summary>
        private B1DBDatasource DbdsFileExporter
        {
            get { return DBDatasources["@BOY_41_FUNC_L06"]; }
        }

        private B1EditText EditTextFileExporterSaveFilePath
        {
            get { return EditTexts["BOY_182"]; }
        }
        #endregion
    }
}
