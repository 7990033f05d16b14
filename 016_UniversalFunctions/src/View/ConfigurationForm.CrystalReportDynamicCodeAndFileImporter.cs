/*
 * Holds the Crystal Report, dynamic code and file importer parts of the partial ConfigurationForm.
 * The Crystal Report part reads the parameter fields of a chosen report file into the line data
 * source "@BOY_41_FUNC_L03". It keeps the values the user already entered for parameter names that
 * still exist, and it routes button and combo events to file dialogs, printer and database forms
 * and a variables wizard. The dynamic code part builds pane 8 and, on its compile button, passes
 * the editor contents to RunDynamicCodeController, whose messages are shown through
 * Controller_Notify. The file importer part builds pane 11, derives default success, error and log
 * folders from the work folder, and previews, edits or removes the code stored under the key in
 * "U_BOY_FI_GUIDOFCO". The item properties look items up by the same ids the design methods
 * create, so those items exist only after the matching design method has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Elderix.Utilities;
using static Elderix.Utilities.EventHelper;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;
using SBO.UI.Events;
using Shared;
using Shared.Control;
using Shared.Model;
using Shared.UserControls;
using Shared.View;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Functions.CrystalReport.View;
using UniversalFunctions.Functions.DynamicCode.Control;
using UniversalFunctions.Functions.DynamicCode.Model;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Rebuilds the parameter rows from the report file while carrying over earlier input.
        /// Example: rows A=1 and C=3 exist and the report declares A and B. Afterwards there are
        /// two rows: A keeps value 1, B has an empty value (or its own name if it is one of the
        /// listed system names), and C is dropped.
        /// </summary>
        private void CrystalReportRefreshParameters()
        {
            Notification.StatusbarWarning(LRF.Translation.UpdatingParametersPleaseWait);
            // Copies what is typed in the matrix into the data source first; without this, edits
            // not yet flushed would be missing from the backup and lost at Clear.
            MatrixCrystalReport.FlushToDataSource();

            // Backup existing values
            Dictionary<string, KeyValuePair<string, string>> existingValuesMatchedBackup = new Dictionary<string, KeyValuePair<string, string>>();
            // Backs up every current row keyed by parameter name, so values can be matched to the
            // new parameter list by name rather than by row position.
            for (int i = 0; i < DbdsCrystalReport.Size; i++)
            {
                string parameterName = DbdsCrystalReport.GetValueAsString("U_BOY_PAR", i);
                string parameterValue = DbdsCrystalReport.GetValueAsString("U_BOY_VAL", i);
                string parameterRemarks = DbdsCrystalReport.GetValueAsString("U_BOY_REMARKS", i);
                
                // When a name occurs more than once, only the first row's value and remarks are
                // kept; later duplicates are dropped from the backup and so from any restore.
                if (!existingValuesMatchedBackup.ContainsKey(parameterName))
                {
                    existingValuesMatchedBackup.Add(parameterName, new KeyValuePair<string, string>(parameterValue, parameterRemarks));
                }
            }

            // Removes all rows; from here on the data source holds only what the report load or
            // the restore in the catch block inserts.
            DbdsCrystalReport.Clear();

            // Get values from CR
            bool valuesAdded = false;
            string reportFile = EditTextCrystalReportFile.ValueAsString;

            // An empty path skips loading entirely; the code then falls through to the blank-row
            // step and still switches the form to update.
            if (reportFile != string.Empty)
            {
                try
                {
                    ReportDocument rd = new ReportDocument();
                    // Load throws for a missing or unreadable file, which is handled by the catch
                    // block below rather than reaching the caller.
                    rd.Load(reportFile);
                    for (int i = 0; i < rd.ParameterFields.Count; i++)
                    {
                        string paramValueType = string.Empty;
                        // This is set before the record is inserted, so a load that fails partway
                        // still counts as having added rows. On a failure the backed up rows are
                        // put back instead.
                        valuesAdded = true;

                        DbdsCrystalReport.InsertRecord();
                        ParameterField p = rd.ParameterFields[i];

                        string name = p.Name;
                        // Size - 1 addresses the row just added by InsertRecord; every SetValue in
                        // this loop depends on that row being last.
                        DbdsCrystalReport.SetValue("U_BOY_PAR", DbdsCrystalReport.Size - 1, name);
                        
                        // The lookup uses the dictionary's default comparer, so a restored value
                        // is found only when the name matches exactly, including case.
                        if (existingValuesMatchedBackup.ContainsKey(name)) // Value
                        {
                            DbdsCrystalReport.SetValue("U_BOY_VAL", DbdsCrystalReport.Size - 1, existingValuesMatchedBackup[name].Key);
                            DbdsCrystalReport.SetValue("U_BOY_REMARKS", DbdsCrystalReport.Size - 1, existingValuesMatchedBackup[name].Value);
                        }
                        else if (name.ToUpperInvariant() == "DOCKEY@" ||
                                 name.ToUpperInvariant() == "OBJECTID@" ||
                                 name.ToUpperInvariant() == "$[CURRENT_LANGUAGE]" ||
                                 name.ToUpperInvariant() == "$[CURRENT_PANE]" ||
                                 name.ToUpperInvariant() == "$[ROW]" ||
                                 name.ToUpperInvariant() == "$[XML_FOLDER]" ||
                                 name.ToUpperInvariant() == "$[EXTENSION_FOLDER]" ||
                                 name.ToUpperInvariant() == "$[EXCEL_FOLDER]" ||
                                 name.ToUpperInvariant() == "$[BITMAP_FOLDER]" ||
                                 name.ToUpperInvariant() == "$[WORD_FOLDER]" ||
                                 name.ToUpperInvariant() == "$[ATTACHMENT_FOLDER]" ||
                                 name.ToUpperInvariant() == "$[INSTALLATIONID]" ||
                                 name.ToUpperInvariant() == "$[SYSTEMID]" ||
                                 name.ToUpperInvariant() == "$[SERVERTIME]" ||
                                 name.ToUpperInvariant() == "$[SERVERDATE]" ||
                                 name.ToUpperInvariant() == "$[SERVERNAME]" ||
                                 name.ToUpperInvariant() == "$[COMPANYNAME]" ||
                                 name.ToUpperInvariant() == "$[LOCALIZATION]" ||
                                 name.ToUpperInvariant() == "$[DATABASENAME]" ||
                                 name.ToUpperInvariant() == "$[USERNAME]" ||
                                 name.ToUpperInvariant() == "$[PERIOD]" ||
                                 name.ToUpperInvariant() == "$[USER]" ||
                                 name.ToUpperInvariant() == "$[OBJECTNAME]" ||
                                 name.ToUpperInvariant() == "SCHEMA@" ||
                                 name.ToUpperInvariant() == "$[BOY_TABLE]" ||
                                 name.ToUpperInvariant() == "$[BOY_TABLE_IDENTIFIER]")
                        {
                            // These names are compared in upper case, so any casing matches. The
                            // value becomes the parameter's own name as the report spells it, e.g.
                            // "DocKey@" gets the value "DocKey@".
                            DbdsCrystalReport.SetValue("U_BOY_VAL", DbdsCrystalReport.Size - 1, name);
                        }

                        // Type
                        switch (p.ParameterValueType)
                        {
                            // A value kind not handled below leaves paramValueType empty, so the
                            // remarks then hold only the subreport note or nothing.
                            case ParameterValueKind.NumberParameter:
                                paramValueType = "Number";
                                break;
                            case ParameterValueKind.CurrencyParameter:
                                paramValueType = "Currency";
                                break;
                            case ParameterValueKind.BooleanParameter:
                                paramValueType = "Boolean";
                                break;
                            case ParameterValueKind.DateParameter:
                                paramValueType = "Date";
                                break;
                            case ParameterValueKind.StringParameter:
                                paramValueType = "String";
                                break;
                            case ParameterValueKind.DateTimeParameter:
                                paramValueType = "DateTime";
                                break;
                            case ParameterValueKind.TimeParameter:
                                paramValueType = "Time";
                                break;
                        }

                        // Add if this parameter is to be used in a subreport
                        if (!string.IsNullOrEmpty(p.ReportName))
                        {
                            // A non-empty ReportName marks a parameter belonging to a subreport;
                            // e.g. a number parameter gets "Number | " followed by the translated
                            // warning.
                            paramValueType = paramValueType + " | " + LRF.Translation.SubReportParameterWarning;
                        }

                        // Runs for every row, including those restored from the backup above, so
                        // after a successful load the remarks always hold the type text.
                        // ShortenString limits the text to 254 characters.
                        DbdsCrystalReport.SetValue("U_BOY_REMARKS", DbdsCrystalReport.Size - 1, paramValueType.ShortenString(254));
                    }
                    // Renumbers the matrix row headers to match the rows just inserted.
                    MatrixCrystalReport.UpdateRowHeaderNumbers();
                }
                catch (Exception exception)
                {
                    // A missing or unreadable report shows a message. The backed up rows are put
                    // back and the matrix is reloaded without changing the form mode.
                    Notification.MessageBox(LRF.Translation.ErrorGettingParametersFromCrystalReport + @" (" + exception.Message + @")");
                    // Discards any rows inserted before the failure, so the restore starts from an
                    // empty data source.
                    DbdsCrystalReport.Clear();
                    // Rows come back in the order of the backup dictionary; duplicate names
                    // already collapsed there, so fewer rows than before can return.
                    foreach (KeyValuePair<string, KeyValuePair<string, string>> backup in existingValuesMatchedBackup)
                    {
                        DbdsCrystalReport.InsertRecord();
                        DbdsCrystalReport.SetValue("U_BOY_PAR", DbdsCrystalReport.Size - 1, backup.Key);
                        DbdsCrystalReport.SetValue("U_BOY_VAL", DbdsCrystalReport.Size - 1, backup.Value.Key);
                        DbdsCrystalReport.SetValue("U_BOY_REMARKS", DbdsCrystalReport.Size - 1, backup.Value.Value);
                    }
                    // With nothing to restore, one blank row is added so the matrix still offers a
                    // line for entering a parameter.
                    if (existingValuesMatchedBackup.Count == 0)
                    {
                        DbdsCrystalReport.InsertRecord();
                        DbdsCrystalReport.SetValue("U_BOY_VAL", DbdsCrystalReport.Size - 1, string.Empty);
                    }
                    MatrixCrystalReport.LoadFromDataSource();
                    // Returning here skips SwitchToUpdate and the success status, so a failed
                    // refresh leaves the form mode as it was.
                    return;
                }
            }

            // If no parameters was found - add empty line for easier adding of parameter property (if form is in "Add" state)
            if (!valuesAdded)
            {
                // valuesAdded is still false when the path was empty or the report declares no
                // parameters; both cases end with a single blank row.
                DbdsCrystalReport.InsertRecord();
                DbdsCrystalReport.SetValue("U_BOY_VAL", DbdsCrystalReport.Size - 1, string.Empty);
            }

            MatrixCrystalReport.LoadFromDataSource();
            // Switches the form to update mode so the rebuilt rows are treated as a change to the
            // record.
            SwitchToUpdate();
            Notification.StatusbarSuccess(LRF.Translation.ParametersUpdatedSucessfully);
        }

        /// <summary>
        /// Line data source for the report parameters, with the columns U_BOY_PAR (name), U_BOY_VAL
        /// (value) and U_BOY_REMARKS (type and notes); it is looked up again on each access.
        /// </summary>
        private B1DBDatasource DbdsCrystalReport
        {
            get { return DBDatasources["@BOY_41_FUNC_L03"]; }
        }

        /// <summary>
        /// Dispatches item events of the Crystal Report pane by item id; the branches form one
        /// else-if chain, so at most one of them runs per event.
        /// </summary>
        private void EventItemCrystalReport(B1ItemEvent pVal)
        {
            // Disable selection of rows in matrix (for adding parameters)
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_66", "BOY_66a");

            // BOY_64 lets the user pick a report file; a cancelled dialog returns an empty string
            // and nothing changes.
            if (pVal.IsItemPressed("BOY_64"))
            {
                // Choose CR-file
                string choosenFile = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(CommonDialogFilterTypes.CrystalReport);

                if (!string.IsNullOrEmpty(choosenFile))
                {
                    // The path must be stored first because CrystalReportRefreshParameters reads
                    // it back from EditTextCrystalReportFile.
                    EditTextCrystalReportFile.SetDatasourceValue(choosenFile);

                    // Exceptions that escape the refresh are passed to
                    // ShowMissingCrystalRuntimeError instead of reaching the event loop.
                    try
                    {
                        CrystalReportRefreshParameters();
                    }
                    catch (Exception exception)
                    {
                        ShowMissingCrystalRuntimeError(exception);
                    }
                }
            }
            else if (pVal.IsItemPressed("BOY_65"))
            {
                // Choose save path for CR
                CrystalReportSaveFormat crystalReportSaveFormat = (CrystalReportSaveFormat)ComboBoxCrystalReportSaveFileType.GetDataSourceValueAsInteger();

                // FilterIndex in a WinForms dialog is one-based and selects an entry of the
                // FilterAll filter. Example: Excel selects the third entry, both RTF formats share
                // the fourth, and any other format selects the fifth.
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.FilterAll)
                };

                switch (crystalReportSaveFormat)
                {
                    case CrystalReportSaveFormat.Pdf:
                        saveFileDialog.FilterIndex = 1;
                        break;
                    case CrystalReportSaveFormat.Excel:
                        saveFileDialog.FilterIndex = 3;
                        break;
                    case CrystalReportSaveFormat.Word:
                        saveFileDialog.FilterIndex = 2;
                        break;
                    case CrystalReportSaveFormat.Rtf:
                    case CrystalReportSaveFormat.RtfEditable:
                        saveFileDialog.FilterIndex = 4;
                        break;
                    default:
                        saveFileDialog.FilterIndex = 5;
                        break;
                }

                // The chosen path is stored and the form switched to update only when the user
                // confirms; cancelling leaves the save file unchanged.
                string choosenFile = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(saveFileDialog);

                if (!string.IsNullOrEmpty(choosenFile))
                {
                    EditTextCrystalReportSaveFile.SetDatasourceValue(choosenFile);
                    SwitchToUpdate();
                }
            }
            else if (pVal.IsItemPressed("BOY_67"))
            {
                // Set parameter values from CR
                try
                {
                    // BOY_67 re-reads the parameters from the already stored path without a file
                    // dialog, with the same error handling as BOY_64.
                    CrystalReportRefreshParameters();
                }
                catch (Exception exception)
                {
                    ShowMissingCrystalRuntimeError(exception);
                }
            }
            else if (pVal.IsItemPressed("BOY_71"))
            {
                // Open printer selection
                ChoosePrinterForm.OpenForm(UniqueID, "BOY_61");
            }
            else if (pVal.IsComboSelect("BOY_97"))
            {
                // Changing the data source combo re-enables or clears the custom data source combo
                // to match the new choice.
                EnableDisableCustomDataSource();
            }
            else if (pVal.IsComboSelect("BOY_233"))
            {
                // Selecting an entry in the custom data source combo may open the form for
                // defining a new database entry.
                HandleDatabaseSelect();
            }
            else if (pVal.IsItemPressed("BOY_234"))
            {
                // The link button opens a different form depending on the selected data source.
                HandleReportOptionsLinkButton();
            }
            else if (pVal.IsItemPressed("BOY_B1"))
            {
                OpenVariablesWizard(pVal);
            }
        }

        /// <summary>
        /// With a custom connection, opens the database information form positioned on the selected
        /// code; the null argument passes no callback. Any other data source opens the internal
        /// database information form.
        /// </summary>
        private void HandleReportOptionsLinkButton()
        {
            if (ComboBoxCrystalReportDatasource.GetDataSourceValueAsInteger() == (int)CrystalReportDatabaseSource.CustomConnection)
            {
                new AdditionalDatabaseInformationForm(null).NavigateTo(ComboboxCustomDataSource.GetDataSourceValueAsString());
            }
            else
            {
                DatabaseInformationInternalForm.OpenForm();
            }
        }

        /// <summary>
        /// Keeps the custom data source combo usable only together with a custom connection.
        /// </summary>
        private void EnableDisableCustomDataSource()
        {
            if (ComboBoxCrystalReportDatasource.GetDataSourceValueAsInteger() == (int)CrystalReportDatabaseSource.CustomConnection)
            {
                ComboboxCustomDataSource.SetEnabledStatus(BoAutoFormMode.afm_All, true);
            }
            else
            {
                // Clearing the value first keeps a stale code from being saved with a non-custom
                // data source.
                ComboboxCustomDataSource.SetDatasourceValue(string.Empty);
                ComboboxCustomDataSource.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                // This must follow the afm_All call, since that call also disables Find mode; in
                // Find mode the combo stays usable as a search field.
                ComboboxCustomDataSource.SetEnabledStatus(BoAutoFormMode.afm_Find, true);
            }
        }

        /// <summary>
        /// The special key entry only opens the form and is never kept as a value. The callback
        /// reloads the combo's valid values under Freeze once a new entry has been defined.
        /// </summary>
        private void HandleDatabaseSelect()
        {
            if (ComboboxCustomDataSource.GetDataSourceValueAsString() == AddDatabaseInformationKey)
            {
                new AdditionalDatabaseInformationForm(() => { using (Freeze()) { SetCustomDataSourceValidValues(); } });
                // Resets the combo at once so the special key is not stored as the chosen data
                // source.
                ComboboxCustomDataSource.SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// Fills the combo with code-to-name pairs plus the special "define new" entry at the end.
        /// ToDictionary throws on duplicate codes, and Add throws if a stored code equals
        /// AddDatabaseInformationKey.
        /// </summary>
        private void SetCustomDataSourceValidValues()
        {
            Dictionary<string, string> customDataSourceValidValues = AdditionalDatabaseInformationController.GetDatabaseInformations().ToDictionary(x => x.Code, x => x.Name);
            customDataSourceValidValues.Add(AddDatabaseInformationKey, LRF.Translation.DashDefineNew);

            ComboboxCustomDataSource.SetValidValues(customDataSourceValidValues, true);
            // Shows only descriptions, so users see the names and the "define new" text instead of
            // the codes.
            ComboboxCustomDataSource.ExpandType = BoExpandType.et_DescriptionOnly;
        }

        /// <summary>
        /// Opens the variables wizard on the current title and raw variable text from the header
        /// data source; the wizard reports the edited format back through UpdateCrystalVars.
        /// </summary>
        private void OpenVariablesWizard(B1ItemEvent pVal)
        {
            string vartitel = Dbds.GetValueAsString("U_BOY_CRYVARTI");
            InputVariableFormat inputVariableFormat = new InputVariableFormat(Dbds.GetValueAsString("U_BOY_CRYSVAR"), vartitel);

            new InputVarsWizardForm(LRF.Translation.CrystalReportVariablesWizard, pVal.FormUID, inputVariableFormat, UpdateCrystalVars);
        }

        /// <summary>
        /// Writes through the form handed back by the wizard, not through this form's Dbds. The
        /// title and raw format are stored in the header table and the form is then switched to
        /// update.
        /// </summary>
        private void UpdateCrystalVars(B1Form parentForm, InputVariableFormat inputVariableFormat)
        {
            B1DBDatasource dbds = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];

            dbds.SetValue("U_BOY_CRYVARTI", inputVariableFormat.Title);
            dbds.SetValue("U_BOY_CRYSVAR", inputVariableFormat.VariablesRawFormat);

            parentForm.SwitchToUpdate();
        }

        /// <summary>
        /// Lets the report file field stretch with the form width while the data source, save file
        /// and printer fields stay pinned to the right edge.
        /// </summary>
        private void SetAnchorsCrystalReports()
        {
            B1Anchors.Add(EditTextCrystalReportFile, B1AnchorStyles.AnchorLeftRight);
            B1Anchors.Add(ComboBoxCrystalReportDatasource, B1AnchorStyles.AnchorRight);
            B1Anchors.Add(EditTextCrystalReportSaveFile, B1AnchorStyles.AnchorRight);
            B1Anchors.Add(EditTextCrystalReportPrinter, B1AnchorStyles.AnchorRight);
        }

        /// <summary>
        /// BOY_61 is also the item id passed to ChoosePrinterForm, which is how the chosen printer
        /// reaches this field.
        /// </summary>
        private B1EditText EditTextCrystalReportPrinter
        {
            get { return EditTexts["BOY_61"]; }
        }

        private B1ComboBox ComboboxCustomDataSource
        {
            get { return ComboBoxes["BOY_233"]; }
        }

        private B1EditText EditTextCrystalReportSaveFile
        {
            get { return EditTexts["BOY_60"]; }
        }

        private void DesignFormDynamicCode()
        {
            // Ref/using

            B1StaticText staticTextReferenceTitle = StaticTexts.AddToPane(8, "BOY_82", "References", 80);
            B1StaticText staticTextUsingTitle = StaticTexts.AddToPane(8, "BOY_83", "Using/Imports", 70);
            B1StaticText staticTextLanguageTitle = StaticTexts.AddToPane(8, "BOY_84", "Language", 60);

            // Variables to use
            B1StaticText staticTextVariablesTitle = StaticTexts.AddToPane(8, "BOY_148", "Variables to use", 80);
            B1StaticText staticTextVariablesCompany = StaticTexts.AddToPane(8, "BOY_149", @"company     [SAPBobsCOM.Company]", 190);
            B1StaticText staticTextVariablesApplication = StaticTexts.AddToPane(8, "BOY_150", @"application   [SAPbouiCOM.Application]", 190);
            B1StaticText staticTextVariablesForm = StaticTexts.AddToPane(8, "BOY_151", @"form            [SAPbouiCOM.Form]", 190);

            // Warning
            B1StaticText staticTextWarning = StaticTexts.AddToPane(8, "BOY_152", "WARNING: Only recommended for developers - All support from Elderix IT A/S on Dynamic Code are considered \"Premium\" (paid) services!", 665);
            staticTextWarning.ForeColorEx = Color.Maroon;
            B1StaticText staticTextWarningSat = StaticTexts.AddToPane(8, "BOY_S2", "WARNING: if dynamic code is used in a schedule you cannot use 'application' and 'form' variables or dynamic syntax  ", 665);
            staticTextWarningSat.ForeColorEx = Color.Maroon;

            // Code
            B1EditText editTextFree = EditTexts.AddTextAreaToPane(8, "BOY_78", "Code", "@BOY_41_FUNCTIONS", "U_BOY_DYCO", 665, 260, true);

            B1EditText editTextReferencesMore = EditTexts.AddToPane(8, "BOY_79", "Additional references", "@BOY_41_FUNCTIONS", "U_BOY_DYCOR", 175);
            B1EditText editTextUsingMore = EditTexts.AddToPane(8, "BOY_80", "Additional using/imports", "@BOY_41_FUNCTIONS", "U_BOY_DYCOU", 175);

            // Keys are the ProgrammingLanguage values written as invariant integer strings, so
            // GetDataSourceValueAsInteger can later cast the stored key straight back to the enum.
            SBO.UI.Collections.ValidValues languageValidValues = new SBO.UI.Collections.ValidValues
            {
                {Convert.ToInt32(ProgrammingLanguage.CSharp).ToString(CultureInfo.InvariantCulture), LRF.Translation.CSharp},
                {Convert.ToInt32(ProgrammingLanguage.VbNet).ToString(CultureInfo.InvariantCulture), "VB.Net"}
            };

            B1ComboBox comboBoxReferenceLanguage = ComboBoxes.AddToPane(8, "BOY_81", languageValidValues, true, "@BOY_41_FUNCTIONS", "U_BOY_DYCOL", 50);

            // Compile button
            B1Button buttonCompileCode = Buttons.AddToPane(8, "BOY_153", "Test compile code", 125);

            // Placement
            staticTextWarning.Move(120, 50); // Move above the editor
            editTextFree.Move(-5000, -4500); // Move outside, in order to prevent focus FX bug

            // The offset is the text area's own height (260) plus 3, so the rows below leave room
            // for the editor even though the text area itself sits off-screen.
            staticTextWarningSat.PlaceBelow(staticTextWarning, editTextFree.Height + 3); // With hidden editors, so real editor can be enlarged
            staticTextReferenceTitle.PlaceBelow(staticTextWarningSat);
            editTextReferencesMore.PlaceRightTo(staticTextReferenceTitle);
            staticTextUsingTitle.PlaceRightTo(editTextReferencesMore, 5);
            editTextUsingMore.PlaceRightTo(staticTextUsingTitle);
            staticTextLanguageTitle.PlaceRightTo(editTextUsingMore, 5);
            comboBoxReferenceLanguage.PlaceRightTo(staticTextLanguageTitle);
            staticTextVariablesTitle.PlaceBelow(staticTextReferenceTitle);
            staticTextVariablesCompany.PlaceRightTo(staticTextVariablesTitle);
            staticTextVariablesApplication.PlaceBelow(staticTextVariablesCompany);
            staticTextVariablesForm.PlaceBelow(staticTextVariablesApplication);
            // The compile button sits below the language label in the right-hand column of this
            // row group.
            buttonCompileCode.PlaceBelow(staticTextLanguageTitle);

            // Linking
            staticTextUsingTitle.LinkTo(editTextReferencesMore);
            // These links chain the labels and fields in the imports row together.
            editTextUsingMore.LinkTo(staticTextUsingTitle);
        }

        /// <summary>
        /// Makes the language combo show only the language names, not the stored numeric keys.
        /// </summary>
        private void OpenFormDynamicCode()
        {
            ComboBoxDynamicCodeLanguage.ExpandType = BoExpandType.et_DescriptionOnly;
        }

        /// <summary>
        /// Handles only the test compile button; a successful compile shows a confirmation and the
        /// code's result is otherwise not used here.
        /// </summary>
        private void EventItemDynamicCode(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed("BOY_153"))
            {
                // Trigger codebackend - in case the user is still typing
                _codeEditorUserControl.SendCodeBackTextToUdo();
                
                // Read after SendCodeBackTextToUdo so that the code includes the latest text from
                // the editor control.
                string code = EditTextDynamicCodeCode.ValueAsString;
                ProgrammingLanguage programmingLanguage = (ProgrammingLanguage)ComboBoxDynamicCodeLanguage.GetDataSourceValueAsInteger();
                string references = EditTextDynamicCodeReference.ValueAsString;
                string namespaces = EditTextDynamicCodeUsing.ValueAsString;

                // The arguments have no previous form, and CommonEvent carries this event's bubble
                // flag and raw event info, so the code is compiled against this configuration
                // form.
                FunctionActivationArguments functionActivationArguments = new FunctionActivationArguments(String.Empty)
                {
                    AddOnData = Addon.AddonData,
                    CommonEvent = new CommonEventObject(pVal.BubbleEvent, 0, 0, TypeEx, null, pVal.RawEventInfo),
                    CurrentForm = this,
                    PreviousForm = null
                };

                RunDynamicCodeController runDynamicCodeController = new RunDynamicCodeController();
                // A new controller is made and subscribed on each click, so its Notify messages
                // surface as message boxes only for this run.
                runDynamicCodeController.Notify += Controller_Notify;

                // The success message appears only when CompileAndRunCode returns true; the final
                // false argument is passed through as given.
                if (runDynamicCodeController.CompileAndRunCode(code, programmingLanguage, references, namespaces, functionActivationArguments, false))
                {
                    Notification.MessageBox(@"Code can successfully compile " + Environment.NewLine + @"(NB: This is not a guarantee that functionality is correct though)");
                }
            }
        }

        /// <summary>
        /// Shows each message the controller raises in a message box.
        /// </summary>
        private void Controller_Notify(object sender, NotifyEventArgs e)
        {
            Notification.MessageBox(e.Message);
        }

        private B1EditText EditTextDynamicCodeUsing
        {
            get { return EditTexts["BOY_80"]; }
        }

        private B1EditText EditTextDynamicCodeReference
        {
            get { return EditTexts["BOY_79"]; }
        }

        private B1ComboBox ComboBoxDynamicCodeLanguage
        {
            get { return ComboBoxes["BOY_81"]; }
        }

        /// <summary>
        /// The code area stretches in both directions when the form is resized.
        /// </summary>
        private void SetAnchorsDynamicCode()
        {
            B1Anchors.Add(EditTextDynamicCodeCode, B1AnchorStyles.AnchorLeftRightTopBottom);
        }

        private void DesignFormFileImporter()
        {
            // Long text user data source that holds the shortened code preview filled by
            // UpdateFileImportData.
            UserDatasources.Add("BOY_U1", BoDataType.dt_LONG_TEXT);

            // Title
            B1StaticText staticTextSectionFileImportTitle = StaticTexts.AddToPane(11, "BOY_203", LRF.Translation.CToRun, 100);

            // Generelt
            B1StaticText staticTextSectionFileImport = StaticTexts.AddToPane(11, "BOY_221", LRF.Translation.WorkFolder, 100);
            B1StaticText staticTextSectionFileImportSuccessFolder = StaticTexts.AddToPane(11, "BOY_206", LRF.Translation.SuccessFolder, 100);
            B1StaticText staticTextSectionFileImportErrorFolder = StaticTexts.AddToPane(11, "BOY_207", LRF.Translation.ErrorFolder, 100);
            B1StaticText staticTextSectionFileImportLogFolder = StaticTexts.AddToPane(11, "BOY_208", LRF.Translation.LogFolder, 100);
            B1StaticText staticTextSectionFileImportFileFilter = StaticTexts.AddToPane(11, "BOY_209", LRF.Translation.FileFilter, 40);
            
            // Titler og labels
            B1EditText editTextFileImporterCSharp = EditTexts.AddTextAreaToPane(11, "BOY_210", LRF.Translation.CToRun, "BOY_U1", 650, 254, true);
            // The preview is read-only in every form mode; the code is edited through the editor
            // opened from BOY_225.
            editTextFileImporterCSharp.SetEnabledStatus(BoAutoFormMode.afm_All, false);

            B1EditText editTextSectionFileImport = EditTexts.AddToPane(11, "BOY_212", LRF.Translation.WorkFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_WORK", 480);
            B1EditText editTextSectionFileImportSuccessFolder = EditTexts.AddToPane(11, "BOY_213", LRF.Translation.SuccessFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_SUCCESS", 650);
            B1EditText editTextSectionFileImportErrorFolder = EditTexts.AddToPane(11, "BOY_214", LRF.Translation.ErrorFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_ERROR", 650);
            B1EditText editTextSectionFileImportLogFolder = EditTexts.AddToPane(11, "BOY_215", LRF.Translation.LogFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_LOG", 650);
            B1EditText editTextSectionFileImportFileFilter = EditTexts.AddToPane(11, "BOY_216", LRF.Translation.FileFilter, "@BOY_41_FUNCTIONS", "U_BOY_FI_FFILTER", 100);

            B1Button buttonSectionFileImportWorkFolder = Buttons.AddToPane(11, "BOY_217", "...", 14, 14);
            B1Button buttonSectionFileImportSuccessFolder = Buttons.AddToPane(11, "BOY_218", "...", 14, 14);
            B1Button buttonSectionFileImportErrorFolder = Buttons.AddToPane(11, "BOY_219", "...", 14, 14);
            B1Button buttonSectionFileImportLogFolder = Buttons.AddToPane(11, "BOY_220", "...", 14, 14);
            B1Button buttonFileImporterCSharp = Buttons.AddToPane(11, "BOY_225", "...", 14, 14);

            // Placement
            staticTextSectionFileImportTitle.Move(5, 59);
            PlaceItems(2, false, staticTextSectionFileImportTitle, editTextFileImporterCSharp);
            buttonFileImporterCSharp.PlaceRightTo(editTextFileImporterCSharp, 1);
            staticTextSectionFileImport.Move(5, 314);
            editTextSectionFileImport.PlaceRightTo(staticTextSectionFileImport);
            staticTextSectionFileImportSuccessFolder.PlaceBelow(staticTextSectionFileImport);
            PlaceItems(2, true, staticTextSectionFileImportSuccessFolder, editTextSectionFileImportSuccessFolder, staticTextSectionFileImportErrorFolder, editTextSectionFileImportErrorFolder, staticTextSectionFileImportLogFolder, editTextSectionFileImportLogFolder);
            PlaceItems(2, false, 1, 1, editTextSectionFileImport, buttonSectionFileImportWorkFolder, editTextSectionFileImportSuccessFolder, buttonSectionFileImportSuccessFolder, editTextSectionFileImportErrorFolder, buttonSectionFileImportErrorFolder, editTextSectionFileImportLogFolder, buttonSectionFileImportLogFolder);
            staticTextSectionFileImportFileFilter.PlaceRightTo(buttonSectionFileImportWorkFolder);
            editTextSectionFileImportFileFilter.PlaceRightTo(staticTextSectionFileImportFileFilter);

            // Links each folder button to its text field and chains the file filter label and
            // field onto the work folder button.
            buttonSectionFileImportWorkFolder.LinkTo(editTextSectionFileImport);
            staticTextSectionFileImportFileFilter.LinkTo(buttonSectionFileImportWorkFolder);
            editTextSectionFileImportFileFilter.LinkTo(staticTextSectionFileImportFileFilter);
            buttonSectionFileImportErrorFolder.LinkTo(editTextSectionFileImportErrorFolder);
            buttonSectionFileImportSuccessFolder.LinkTo(editTextSectionFileImportSuccessFolder);
            buttonSectionFileImportLogFolder.LinkTo(editTextSectionFileImportLogFolder);
        }

        /// <summary>
        /// Fills the three derived folders only when a work folder is set and all three are empty.
        /// If any one already has a value, none are changed.
        /// </summary>
        private void PreFillUffiFolders()
        {
            string workFolder = EditTextFileImporterWorkFolder.ValueAsString;
            string successFolder = EditTextFileImporterSuccessFolder.ValueAsString;
            string errorFolder = EditTextFileImporterErrorFolder.ValueAsString;
            string logFolder = EditTextFileImporterLogFolder.ValueAsString;

            if (!string.IsNullOrEmpty(workFolder) && string.IsNullOrEmpty(successFolder) && string.IsNullOrEmpty(errorFolder) && string.IsNullOrEmpty(logFolder))
            {
                // Only one trailing backslash is removed. Example: "C:\Imp\" becomes "C:\Imp",
                // which gives "C:\Imp\Success", "C:\Imp\Error" and "C:\Imp\Log".
                if (workFolder.EndsWith(@"\"))
                {
                    // Delete last slash, in order to merge with next string 
                    workFolder = workFolder.Substring(0, workFolder.Length - 1);
                }

                successFolder = workFolder + @"\Success";
                errorFolder = workFolder + @"\Error";
                logFolder = workFolder + @"\Log";

                EditTextFileImporterErrorFolder.ValueAsString = errorFolder;
                EditTextFileImporterLogFolder.ValueAsString = logFolder;
                EditTextFileImporterSuccessFolder.ValueAsString = successFolder;
            }
        }

        private B1EditText EditTextFileImporterLogFolder
        {
            get { return EditTexts["BOY_215"]; }
        }

        private B1EditText EditTextFileImporterErrorFolder
        {
            get { return EditTexts["BOY_214"]; }
        }
        
        private B1EditText EditTextFileImporterSuccessFolder
        {
            get { return EditTexts["BOY_213"]; }
        }
        
        private B1EditText EditTextFileImporterWorkFolder
        {
            get { return EditTexts["BOY_212"]; }
        }

        /// <summary>
        /// Turning AffectsFormMode off around the assignment keeps inserting the template text from
        /// changing the form mode. The default references are written straight to the header field
        /// U_BOY_FI_CODEREF.
        /// </summary>
        private void AddTemplateCodeForFileImport()
        {
            EditTextFileImporterCSharp.AffectsFormMode = false;
            EditTextFileImporterCSharp.ValueAsString = CSharpImportTemplateController.GetImportTemplate();
            EditTextFileImporterCSharp.AffectsFormMode = true;

            string defaultReferences = CSharpImportTemplateController.GetDefaultReferences();
            Dbds.SetValue("U_BOY_FI_CODEREF", defaultReferences);
        }

        private B1EditText EditTextFileImporterCSharp
        {
            get { return EditTexts["BOY_210"]; }
        }

        /// <summary>
        /// Removes the stored code entry whose key is in U_BOY_FI_GUIDOFCO; an empty key means
        /// nothing is stored, so no call is made.
        /// </summary>
        private void RemoveCsharpFromVelreVikForFileImporter()
        {
            string guidOfCode = Dbds.GetValueAsString("U_BOY_FI_GUIDOFCO");
            if (!String.IsNullOrEmpty(guidOfCode))
            {
                ExtendedDataStore eds = new ExtendedDataStore();
                eds.RemoveData(guidOfCode);
            }
        }

        /// <summary>
        /// Refreshes the read-only preview from the stored code. Text longer than 5000 characters
        /// is shortened by ShortenString, which appends the "See rest of code" suffix.
        /// </summary>
        private void UpdateFileImportData()
        {
            string guidOfCode = Dbds.GetValueAsString("U_BOY_FI_GUIDOFCO");
            string cSharpString = GetCodeForUffiFromGuid(guidOfCode);
            UserDatasourceFIleImporterCSharpCode.ValueAsString = cSharpString.ShortenString(5000, " ...[See rest of code in editor]");
        }

        private B1UserDatasource UserDatasourceFIleImporterCSharpCode
        {
            get { return UserDatasources["BOY_U1"]; }
        }

        /// <summary>
        /// Opens the full editor on the stored code and the current references. Saving in the
        /// editor raises SaveData, which is handled by FormSaveData.
        /// </summary>
        private void OpenCSharpEditorForUffi()
        {
            string references = Dbds.GetValueAsString("U_BOY_FI_CODEREF");
            string guidOfCode = Dbds.GetValueAsString("U_BOY_FI_GUIDOFCO");
            string cSharpString = GetCodeForUffiFromGuid(guidOfCode);

            CSharpEditorForm editorForm = new CSharpEditorForm(UniqueID, cSharpString, references) { ShowInTaskbar = true };
            editorForm.SaveData += FormSaveData;
            // The Application.Run call that follows keeps a message loop running on this thread
            // for the non-modal editor, so it does not return while that loop runs.
            editorForm.Show();

            // This allows showing of a non-modal form from AddOn C# code.
            System.Windows.Forms.Application.Run(new ApplicationContext());
        }
    }
}
