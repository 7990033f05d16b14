/*
 * Part of the configuration form. It rebuilds the dashboard parameter matrix from a stored
 * dashboard definition, and it holds the item UIDs that the form's code uses to address its
 * controls. DashboardRefreshParameters first flushes the matrix into DbdsDashboard and reads those
 * rows into a lookup. It then clears the source, decodes the selected dashboard's Base64 XML into
 * a DevExpress dashboard and writes one row per dashboard parameter, reusing values typed earlier
 * for parameters of the same name. Finally it reloads the matrix from the source, so matrix and
 * source are synchronized at both ends. The nested structs hold only constants, grouped first by
 * item kind and then by function type, so one function type's controls are spread over several
 * structs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using SBO.UI;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm : SBO.QuariFen.ModuleFormAdapterEx
    {
        /// <summary>
        /// Looks the matrix up by UID on every access rather than keeping a reference. The literal
        /// is the same value as Matrix.Dashboard.Uid, so the two must change together.
        /// </summary>
        private SBO.UI.FormItems.B1Matrix MatrixDashboard { get { return this.Matrixes["BOY_DBM1"]; } }

        /// <summary>
        /// Rebuilds the parameter rows for the dashboard selected in ComboboxDashboards. Example:
        /// rows A="5" and C="x" exist, and the stored dashboard declares A and B, where B is also a
        /// default editor parameter. Afterwards the rows are A="5" and B="B", and C is gone because
        /// the dashboard does not declare it. Exceptions are caught below, logged and shown on the
        /// status bar, and are not rethrown.
        /// </summary>
        private void DashboardRefreshParameters()
        {
            try
            {
                // This warning is followed by either the success message at the end of the block
                // or the error message in the catch.
                Notification.StatusbarWarning(Translation.UpdatingParametersPleaseWait);
                // The disposable returned by Freeze() is disposed when the block ends, including
                // when an exception leaves it for the catch below.
                using (Freeze())
                {
                    //Save current parameter values so we don't change what the user might have entered yet
                    this.MatrixDashboard.FlushToDataSource();
                    // Keyed by parameter name, holding the pair (entered value, remarks).
                    // FlushToDataSource above is what makes edits that are still only in the
                    // matrix visible here; without it they would be lost when the source is
                    // cleared.
                    Dictionary<string, KeyValuePair<string, string>> currentEnteredValuesAndRemarks = new Dictionary<string, KeyValuePair<string, string>>();
                    for (int i = 0; i < this.DbdsDashboard.Size; i++)
                    {
                        string parameterName = this.DbdsDashboard.GetValueAsString("U_BOY_PAR", i); //Parameter
                        string enteredValue = this.DbdsDashboard.GetValueAsString("U_BOY_VAL", i); //Value
                        string remarks = this.DbdsDashboard.GetValueAsString("U_BOY_REMARKS", i); //Remarks
                        // When a parameter name appears on several rows, only the first row's pair
                        // is kept. Later duplicates are skipped instead of making Dictionary.Add
                        // throw.
                        if (!currentEnteredValuesAndRemarks.ContainsKey(parameterName))
                        {
                            currentEnteredValuesAndRemarks.Add(parameterName, new KeyValuePair<string, string>(enteredValue, remarks));
                        }

                    }

                    //Clear parameters
                    this.DbdsDashboard.Clear();
                    // Becomes true once a dashboard parameter has produced a row. It stays false
                    // when no dashboard is found, its XML is empty, or it declares no parameters.
                    bool madeChanges = false;
                    // The dashboard code is taken from the combobox's data source value. A null
                    // result is handled by the null-conditional check below, which treats it the
                    // same as empty XML.
                    Dashboard dashboard = DashboardController.Instance.GetByCode(ComboboxDashboards.GetDataSourceValueAsString(), true);
                    if (!string.IsNullOrWhiteSpace(dashboard?.DashboardXml))
                    {
                        // DashboardXml holds Base64 text, which is decoded to bytes and read
                        // through a MemoryStream. Text that is not valid Base64 makes
                        // Convert.FromBase64String throw a FormatException, which lands in the
                        // catch block.
                        DevExpress.DashboardCommon.Dashboard loadedDashboard = new DevExpress.DashboardCommon.Dashboard();

                        // Load a previously saved dashboard.  
                        using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(dashboard.DashboardXml)))
                        {
                            loadedDashboard.LoadFromXml(ms);
                        }
                        // Fetched once before the loop and only compared by Name against each
                        // dashboard parameter.
                        var defaultParameters = new DashboardParameterController().GetDefaultParametersForEditor();
                        // Rows are written in the order the loaded dashboard lists its parameters,
                        // not in the order of the rows that were there before.
                        foreach (var parameter in loadedDashboard.Parameters)
                        {

                            // Set inside the loop, so it ends up true exactly when the dashboard
                            // has one or more parameters.
                            madeChanges = true;

                            // Every SetValue that follows uses Size - 1, the last row, as the row
                            // just inserted.
                            this.DbdsDashboard.InsertRecord();
                            string parameterName = parameter.Name;

                            this.DbdsDashboard.SetValue("U_BOY_PAR", this.DbdsDashboard.Size - 1, parameterName);

                            // A value typed before the refresh takes precedence. The default check
                            // is only tried for names that are not in the saved lookup.
                            if (currentEnteredValuesAndRemarks.ContainsKey(parameterName))
                            {
                                this.DbdsDashboard.SetValue("U_BOY_VAL", this.DbdsDashboard.Size - 1, currentEnteredValuesAndRemarks[parameterName].Key);
                                this.DbdsDashboard.SetValue("U_BOY_REMARKS", this.DbdsDashboard.Size - 1, currentEnteredValuesAndRemarks[parameterName].Value);
                            }
                            else if (defaultParameters.Any(x => x.Name == parameterName))
                            {
                                // The value written is the parameter name itself, e.g. a default
                                // parameter named X gets value "X". Parameters that are neither
                                // saved nor default get no value set here.
                                this.DbdsDashboard.SetValue("U_BOY_VAL", this.DbdsDashboard.Size - 1, parameterName);
                            }


                            // Runs for every parameter after the branches above. It writes the
                            // parameter's type name, passed through StringHelper.ShortenString
                            // with a limit of 254, into the remarks field of the same row.
                            this.DbdsDashboard.SetValue("U_BOY_REMARKS", this.DbdsDashboard.Size - 1, StringHelper.ShortenString(parameter.Type.Name, 254));


                        }

                        // Called once after all rows are added, and only when dashboard XML was
                        // present.
                        this.MatrixDashboard.UpdateRowHeaderNumbers();
                    }

                    // When no parameter row was written, this leaves the cleared source holding
                    // exactly one row, with an empty value.
                    if (!madeChanges)
                    {
                        //No parameters, add a new row anyway
                        this.DbdsDashboard.InsertRecord();
                        this.DbdsDashboard.SetValue("U_BOY_VAL", this.DbdsDashboard.Size - 1, string.Empty);
                    }

                    // Pushes the rebuilt source back into the matrix. This pairs with the flush at
                    // the start; without it the matrix would keep showing the old rows.
                    this.MatrixDashboard.LoadFromDataSource();
                    // Reached on every path that did not throw, including the one where only the
                    // empty row was added.
                    this.SwitchToUpdate();

                    Notification.StatusbarSuccess(Translation.ParametersUpdatedSucessfully);
                }
            }
            catch (Exception exception)
            {
                // The full exception text goes to the log, while the status bar shows the
                // translated prefix followed by only the exception message.
                SBO.Logging.Log.WriteDefaultLogEntry("Could not load dashboard parameters in Universal Function - Dashboard: " + exception);
                Notification.StatusbarError(Translation.CouldNotLoadParametes + exception.Message);
            }
        }

        /// <summary>
        /// Builds a new dictionary on each call, mapping the two-letter codes RE, MA and MI to
        /// captions. The captions are read from Translation at the time of the call.
        /// </summary>
        private static Dictionary<string, string> DashboardStateGetAsValidValues()
        {
            return new Dictionary<string, string>()
            {
                { "RE", Translation.Normal},
                { "MA", Translation.Maximized },
                { "MI", Translation.Minimized }
            };
        }

        /// <summary>
        /// Twelve integer constants numbered 1 to 12, with no gaps or repeats, named after the
        /// function types that the UID structs below are grouped by. As const values they are
        /// compiled into every place that uses them.
        /// </summary>
        public struct Panelevels
        {
            public const int MustHaveSpecificValue = 1;
            public const int Message = 2;
            public const int SqlReport = 3;
            public const int ContentCreator = 4;
            public const int ExternalLauncher = 5;
            public const int Macro = 6;
            public const int CrystalReport = 7;
            public const int DynamicCode = 8;
            public const int LineLoop = 9;
            public const int FileExporter = 10;
            public const int FileImporter = 11;
            public const int Dashboard = 12;
        }

        /// <summary>
        /// Button UIDs. Import and Export are not tied to a function type; the nested structs are.
        /// Inside ConfigurationForm the names Button, ComboBox and Checkbox bind to these nested
        /// structs before any type of the same name brought in by the using directives.
        /// </summary>
        public struct Button
        {
            public const string Import = "BOY_51";
            public const string Export = "BOY_52";
            /// <summary>
            /// The nested struct names repeat across item kinds, so Button.CrystalReport and
            /// EditText.CrystalReport are different types holding different UIDs.
            /// </summary>
            public struct ContentCreator
            {
                public const string AddButton = "BOY_33";
                public const string RemoveButton = "BOY_34";
            }

            public struct MustHaveSpecificValue
            {
                public const string AddButton = "BOY_10";
                public const string RemoveButton = "BOY_11";
            }

            public struct CrystalReport
            {
                public const string ChooseReport = "BOY_64";
                public const string ChooseSaveFile = "BOY_65";
                public const string RefreshParameters = "BOY_67";
                public const string CoosePrinter = "BOY_71";
                public const string Variables = "BOY_B1";

            }
            public struct ExternalLauncher
            {
                public const string SelectFile = "BOY_164";
                public const string SelectArguments = "BOY_165";
            }

            public struct Macro
            {
                public const string QuickInsertCommand = "BOY_144";
                public const string Wizard = "BOY_146";
            }

            public struct LineLoop
            {
                public const string AddSqlButton = "BOY_127";
                public const string RemoveSqlButton = "BOY_128";
                public const string AddFinalResultButton = "BOY_139";
                public const string RemoveFinalResultButton = "BOY_140";
                public const string CommonLineItemUid = "BOY_158";
            }

            public struct FileExporter
            {
                public const string ChooseSaveFile = "BOY_183";
                public const string HeaderSourceDataSql = "BOY_192";
                public const string HeaderSourceDataCSharp = "BOY_228";
                public const string FooterSourceDataSql = "BOY_199";
                public const string FooterSourceDataCSharp = "BOY_229";
                public const string BodySourceDataSql = "BOY_230";
                public const string BodySourceDataCSharp = "BOY_231";
                public const string BodyLineSources = "BOY_195";
                public const string MarkAsHandledSql = "BOY_100";
                public const string MarkAsHandledCSharp = "BOY_232";
                public const string DefaultFormatting = "BOY_202";
                public const string LogFolder = "BOY_224";
            }

            public struct FileImporter
            {
                public const string WorkFolder = "BOY_217";
                public const string SuccessFolder = "BOY_218";
                public const string ErrorFolder = "BOY_219";
                public const string LogFolder = "BOY_220";
                public const string EditCode = "BOY_225";


            }
            public struct SqlReport
            {
                public const string FormatWizard = "BOY_131";
                public const string SqlVarsWizard = "BOY_132";
                public const string SqlPermissionGroups = "BOY_B1 ";
            }
            public struct DynamicCode
            {
                public const string Test = "BOY_153";
            }
            /// <summary>
            /// Dashboard items use a BOY_DB prefix with a letter code per item kind instead of a
            /// running number. The codes are B for button, M for matrix, E for edit, S for static,
            /// CB for combobox, C for checkbox and LB for linked button.
            /// </summary>
            public struct Dashboard
            {
                public const string RefreshParameters = "BOY_DBB1";
                public const string ChooseSaveFile = "BOY_DBB2";
            }
        }

        /// <summary>
        /// Matrix UIDs, each with a Columns struct for its column UIDs. A column UID is the matrix
        /// UID plus a letter suffix, e.g. BOY_66 gives BOY_66a to BOY_66d. The struct is private,
        /// so only code inside ConfigurationForm can use it.
        /// </summary>
        private struct Matrix
        {

            public struct ContentCreator
            {
                public const string Uid = "BOY_32";
                public struct Columns
                {
                    public const string Hash = "BOY_32a";
                    public const string ItemUid = "BOY_32b";
                    public const string Top = "BOY_32c";
                    public const string Left = "BOY_32d";
                    public const string Width = "BOY_32e";
                    public const string Height = "BOY_32f";
                    public const string FromPane = "BOY_32g";
                    public const string ToPane = "BOY_32h";
                    public const string Type = "BOY_32i";
                    public const string DescriptionAndCaption = "BOY_32j";
                    public const string EditableInOk = "BOY_32k";
                    public const string EditAbleInFind = "BOY_32l";
                    public const string EditAbleInAdd = "BOY_32m";
                    public const string BindingTable = "BOY_32n";
                    public const string BindingField = "BOY_32o";
                    public const string ValidValues = "BOY_32p";
                    public const string AffectsFormMode = "BOY_32q";
                    public const string RightJustified = "BOY_32r";
                    public const string SuppressZeroes = "BOY_32s";
                    public const string TextStyle = "BOY_32t";
                    public const string ForeColor = "BOY_32u";
                    public const string BackColor = "BOY_32v";
                    public const string FontSize = "BOY_32w";
                    public const string LinkedObject = "BOY_32x";
                    public const string LinkTo = "BOY_32y";
                    public const string GroupWith = "BOY_32z";
                    /// <summary>
                    /// After z the suffixes continue as aa, ab, ac and ad, which keeps these four
                    /// distinct from the single-letter ones.
                    /// </summary>
                    public const string ValOff = "BOY_32aa";
                    public const string ValOn = "BOY_32ab";
                    public const string Active = "BOY_32ac";
                    public const string IsPassword = "BOY_32ad";


                }
            }
            public struct MustHaveSpecificValue
            {
                public const string Uid = "BOY_9";
                public struct Columns
                {
                    public const string Hash = "BOY_9a";
                    public const string ItemUid = "BOY_9b";
                    public const string ColumnUid = "BOY_9c";
                    public const string Description = "BOY_9d";
                    public const string IgnoreLastRow = "BOY_9e";
                    public const string ValidValues = "BOY_9f";
                    public const string EmptyValue = "BOY_9g";
                    public const string ValueType = "BOY_9h";
                }

            }

            public struct CrystalReport
            {
                public const string Uid = "BOY_66";
                public struct Columns
                {
                    public const string Hash = "BOY_66a";
                    public const string Parameter = "BOY_66b";
                    public const string Value = "BOY_66c";
                    public const string Remarks = "BOY_66d";
                }
            }

            public struct LineLoopSql
            {
                public const string Uid = "BOY_137";
                public struct Columns
                {
                    public const string Hash = "BOY_137a";
                    public const string Result = "BOY_137b";
                    public const string FirstPassUf = "BOY_137c";
                    public const string LinePassUf = "BOY_137d";
                    public const string FinalResultValue = "BOY_137e";
                    public const string FinalResultType = "BOY_137f";
                    public const string BreakLoop = "BOY_137g";
                }
            }

            public struct LineLoopFinalResult
            {
                public const string Uid = "BOY_138";
                public struct Columns
                {
                    public const string Hash = "BOY_138a";
                    public const string Condition = "BOY_138b";
                    public const string ConditionCompareValue = "BOY_138c";
                    public const string CompareType = "BOY_138d";
                    public const string CompareValueType = "BOY_138e";
                    public const string UniversalFunctionToExecute = "BOY_138f";
                }
            }

            /// <summary>
            /// This is the matrix returned by MatrixDashboard. Its columns use the capital suffixes
            /// A to D.
            /// </summary>
            public struct Dashboard
            {
                public const string Uid = "BOY_DBM1";
                public struct Columns
                {
                    public const string Hash = "BOY_DBM1A";
                    public const string Parameter = "BOY_DBM1B";
                    public const string Value = "BOY_DBM1C";
                    public const string Remarks = "BOY_DBM1D";
                }
            }


        }

        /// <summary>
        /// Edit field UIDs: top-level entries for the shared code, name and remarks fields, plus
        /// nested ones per function type. UIDs only need to be distinct within one form;
        /// CustomUfChooseFromListForm uses BOY_5 and BOY_6 for its own buttons.
        /// </summary>
        public struct EditText
        {
            public const string Code = "BOY_5";
            public const string Name = "BOY_6";
            public const string Remarks = "BOY_7";
            public struct Macro
            {
                public const string MacroText = "BOY_50";
            }
            public struct ExternalLauncher
            {
                public const string File = "BOY_39";
                public const string Args = "BOY_40";
                public const string WorkDir = "BOY_41";
            }
            public struct Message
            {
                public const string MessageText = "BOY_12";
            }
            public struct CrystalReport
            {
                public const string File = "BOY_59";
                public const string SaveFile = "BOY_60";
                public const string Printer = "BOY_61";
                public const string NumberOfCopies = "BOY_96";
            }
            public struct LineLoop
            {
                public const string LineItemUid = "BOY_108";
                public const string NoConditionFirstPassUf = "BOY_109";
                public const string NoConditionLineUf = "BOY_110";
                public const string NoConditionFinalResultValue = "BOY_111";
                public const string Sql = "BOY_112";
            }

            public struct FileExporter
            {
                public const string Body = "BOY_176";
                public const string SaveFilePath = "BOY_182";
                public const string LogFolder = "BOY_223";
                public const string Header = "BOY_226";
                public const string Footer = "BOY_227";
            }

            public struct FileImporter
            {
                public const string CSharp = "BOY_210";
                public const string WorkFolder = "BOY_212";
                public const string SuccessFolder = "BOY_213";
                public const string ErrorFolder = "BOY_214";
                public const string LogFolder = "BOY_215";
                public const string Filter = "BOY_216";

            }
            public struct DynamicCode
            {
                public const string Code = "BOY_78";
                public const string Reference = "BOY_79";
                public const string Using = "BOY_80";

            }

            public struct Dashboard
            {
                public const string Width = "BOY_DBE1";
                public const string Height = "BOY_DBE2";
                public const string Title = "BOY_DBE3";
                public const string FilePath = "BOY_DBE4";
            }
            public struct SqlReport
            {
                public const string Sql = "BOY_17";
                public const string Width = "BOY_18";
                public const string Height = "BOY_19";
                public const string Title = "BOY_21";
                public const string Format = "BOY_22";
                public const string SqlVars = "BOY_76";
                public const string SelectTarget = "BOY_87";
                public const string FormTypeSuffix = "BOY_SR_E1";
                public const string FixedColumnCount = "BOY_SR_E2";
            }
        }

        /// <summary>
        /// Static text UIDs. Many share a nested struct name or member name with EditText, but the
        /// values differ, e.g. StaticText.Code is BOY_1 while EditText.Code is BOY_5.
        /// </summary>
        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Type = "BOY_3";
            public const string Remarks = "BOY_4";
            public const string Category = "BOY_S1";
            public struct SqlReport
            {
                public const string Sql = "BOY_24";
                public const string Width = "BOY_25";
                public const string Height = "BOY_SR_S3";
                public const string ViewType = "BOY_26";
                public const string CollapsLevel = "BOY_27";
                public const string Title = "BOY_28";
                public const string State = "BOY_29";
                public const string Format = "BOY_30";
                public const string SqlVars = "BOY_75";
                public const string ResfreshOption = "BOY_85";
                public const string SelectTarget = "BOY_88";
                public const string AutoRefresh = "BOY_147";
                public const string FormTypeSuffix = "BOY_SR_S1";
                public const string FixedColumnCount = "BOY_SR_S2";
            }
            public struct ExternalLauncher
            {
                public const string File = "BOY_35";
                public const string Args = "BOY_36";
                public const string Style = "BOY_37";
                public const string WorkDir = "BOY_38";
            }

            public struct Macro
            {
                public const string Tip = "BOY_SM1";
                public const string Command = "BOY_142";
            }
            public struct Message
            {
                public const string MessageText = "BOY_15";
                public const string MessageType = "BOY_16";
            }
            public struct CrystalReport
            {
                public const string ViewerType = "BOY_105";
                public const string File = "BOY_53";
                public const string Parameters = "BOY_54";
                public const string Action = "BOY_55";
                public const string SaveFile = "BOY_56";
                public const string SaveFileType = "BOY_57";
                public const string Printer = "BOY_58";
                public const string DependencyWarning = "BOY_74";
                public const string NumberOfCopies = "BOY_94";
                public const string DatabaseSource = "BOY_95";
            }
            public struct DynamicCode
            {
                public const string Reference = "BOY_82";
                public const string Using = "BOY_83";
                public const string Language = "BOY_84";
                public const string VariablesToUse = "BOY_148";
                public const string VariableDi = "BOY_149";
                public const string VariableUi = "BOY_150";
                public const string VariableForm = "BOY_151";
                public const string Warning = "BOY_152";
                public const string ScheduleWarning = "BOY_S2";

            }

            public struct LineLoop
            {
                public const string LineItemUid = "BOY_98";
                public const string NoConditionFirstPassUf = "BOY_101";
                public const string NoConditionLineUf = "BOY_102";
                public const string NoConditionFinalResultValue = "BOY_103";
                public const string FinalResult = "BOY_106";
                public const string Direction = "BOY_122";
                public const string UfStringExplation = "BOY_196";
                public const string Warning = "BOY_SLL1";

                public const string SqlStructure = "BOY_LL_S2";
            }

            public struct ContentCreator
            {
                public const string RenderMode = "BOY_155";
            }

            public struct FileExporter
            {
                public const string Body = "BOY_177";
                public const string Output = "BOY_178";
                public const string SaveFile = "BOY_179";
                public const string ExportType = "BOY_190";
                public const string Header = "BOY_191";
                public const string Footer = "BOY_197";
                public const string LogFolder = "BOY_222";
            }

            public struct FileImporter
            {
                public const string CSharp = "BOY_203";
                public const string WorkFolder = "BOY_221";
                public const string SuccessFolder = "BOY_206";
                public const string ErrorFolder = "BOY_207";
                public const string LogFolder = "BOY_208";
                public const string Filter = "BOY_209";

            }

            public struct Dashboard
            {
                public const string Width = "BOY_DBS1";
                public const string Title = "BOY_DBS2";
                public const string State = "BOY_DBS3";
                public const string DashboardCode = "BOY_DBS4";
                public const string Parameters = "BOY_DBS5";
                public const string Action = "BOY_DBS6";
                public const string FilePath = "BOY_DBS7";
                public const string FileType = "BOY_DBS8";
            }
        }

        /// <summary>
        /// Combobox UIDs. Type and Category sit at the top level, outside any function type.
        /// </summary>
        public struct ComboBox
        {
            public const string Type = "BOY_8";
            public const string Category = "BOY_C1";
            public struct ExternalLauncher
            {
                public const string Style = "BOY_49";
                public const string Programs = "BOY_77";
            }
            public struct LineLoop
            {
                public const string NoConditionFinalResultType = "BOY_116";
                public const string Direction = "BOY_123";
                public const string CommonLineItemUid = "BOY_159";
                public const string CommonSql = "BOY_LL_CB1";
            }
            public struct CrystalReport
            {
                public const string SaveFileType = "BOY_63";
                public const string DatabaseSource = "BOY_97";
                public const string ViewerType = "BOY_104";
                public const string CustomDataSource = "BOY_233";
            }
            public struct ContentCreator
            {
                public const string RenderMode = "BOY_156";
            }
            public struct DynamicCode
            {
                public const string Language = "BOY_81";
            }
            public struct Macro
            {
                public const string Command = "BOY_143";
            }
            public struct Message
            {
                public const string Type = "BOY_13";
            }
            public struct FileExporter
            {
                public const string SaveFileType = "180";
                public const string ExportType = "BOY_188";
                public const string Encoding = "BOY_187";
            }

            public struct Dashboard
            {
                public const string DashboardCode = "BOY_DBCB1";
                public const string State = "BOY_DBCB2";
                public const string FileType = "BOY_DBCB3";
            }
            public struct SqlReport
            {
                public const string State = "BOY_23";
                public const string ResfreshOption = "BOY_86";
                public const string AutoRefresh = "BOY_154";
                public const string CollapsLevel = "BOY_20";
                public const string GridOrChart = "BOY_C2";
            }

        }
        /// <summary>
        /// Checkbox UIDs. Unlike the other item-kind structs, this one has nested structs only and
        /// no top-level constants.
        /// </summary>
        public struct Checkbox
        {
            public struct SqlReport
            {
                public const string StartCollapsed = "BOY_31";
                public const string BandedRowColor = "BOY_SR_CK1";
                public const string FirstColumnIsSelectionCheckbox = "BOY_SR_CK2";
                public const string ShowLineNumbers = "BOY_SR_CK3";
            }
            public struct CrystalReport
            {
                public const string OpenReport = "BOY_68";
                public const string SaveReport = "BOY_69";
                public const string PrintReport = "BOY_70";
                public const string BlockEvent = "BOY_72";
                public const string OpenReportAfterGeneration = "BOY_161";
            }
            public struct LineLoop
            {
                public const string FreezeDuringLineLoop = "BOY_157";
                public const string IgnoreTextLineAndSubTotal = "BOY_107";
                public const string IgnoreLastLine = "BOY_121";
            }
            public struct Message
            {
                public const string BlockEvent = "BOY_14";
            }
            public struct Macro
            {
                public const string Debug = "163";
            }

            public struct FileExporter
            {
                public const string OpenDocument = "181";
                public const string AddLineBreakBetweenBody = "BOY_CB182";
            }
            public struct Dashboard
            {
                public const string ShowDashBoard = "BOY_DBC1";
                public const string SaveDashBoard = "BOY_DBC2";
                public const string OpenSavedDashBoard = "BOY_DBC4";
            }
        }
        /// <summary>
        /// Linked button UIDs. This struct is private like Matrix, StaticText, OptionButton and
        /// UserDatasource, while Button, EditText, ComboBox, Checkbox and Panelevels are public and
        /// can be reached from outside the form class.
        /// </summary>
        private struct LinkedButton
        {
            public struct CrystalReport
            {
                public const string DatasourceOptions = "BOY_234";
            }
            public struct LineLoop
            {
                public const string NoConditionFirstPassUf = "BOY_129";
                public const string NoConditionLinePassUf = "BOY_130";
            }

            public struct Dashboard
            {
                public const string DashboardEditor = "BOY_DBLB1";
            }
        }
        private struct OptionButton
        {
            public struct LineLoop
            {
                public const string NoCondition = "BOY_125";
                public const string SqlCondition = "BOY_126";
            }
        }
        /// <summary>
        /// User data source UIDs rather than visible items. The top-level entries are not grouped
        /// under a function type.
        /// </summary>
        private struct UserDatasource
        {
            public const string ExternalLauncherPrograms = "BOY_89";
            public const string AddTargetParentFormUid = "BOY_90";
            public const string AddTargetItemUid = "BOY_91";
            public const string AddTargetColUid = "BOY_92";
            public const string AddTargetRow = "BOY_93";
            public const string AddTargetUf = "BOY_141";
            public struct Macro
            {
                public const string Command = "BOY_145";
            }
            public struct LineLoop
            {
                public const string CommonLineItemUid = "BOY_160";
                public const string CommonSql = "BOY_LL_U1";

            }
            public struct FileImporter
            {
                public const string CSharpCode = "BOY_U1";
            }
        }
    }
}
