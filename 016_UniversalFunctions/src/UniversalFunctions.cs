/*
 * Declares the IFunction extension point and the string identifiers the add-on uses to reach SAP
 * Business One objects: menu UIDs, user table and column names, a widget UID and UDO codes.
 * Constants are grouped in nested structs, so callers write paths such as
 * Tables.FunctionConfiguration.Fields.Dashboard.FormWidth. Column names are stored without the U_
 * prefix that data source and UDO access adds, as ImportExportController shows with
 * U_BOY_DASHBOARD. Several names repeat across groups; where two groups sit in the same table, the
 * repeated value points at the same column.
 */
using SBO.DI;
using SBO.UI;
using UniversalFunctions.Model;

namespace UniversalFunctions
{
    /// <summary>
    /// When you implement this interface you create an extension of the Universal Functions.
    /// </summary>
    public interface IFunction
    {
        /// <summary>
        /// When this functions is called it should do something
        /// </summary>
        /// <param name="activationsArguments">The arguments the Universal Function were called with, when it was activated</param>
        void ActivateFunction(IFunctionActivationArguments activationsArguments);
    }

    /// <summary>
    /// Menu item UIDs. Configuration equals Tables.FunctionConfiguration.Uid and Udo.Functions, and
    /// UniversalFunctionSchedules equals Tables.UniversalFunctionSchedules.Uid, so changing one of
    /// these strings makes it differ from its twins.
    /// </summary>
    public struct MenuItems
    {
        public const string UniversalFunctionMenuHeader = "BOY_23_UFMH";
        public const string Configuration = "BOY_41_FUNCTIONS";
        public const string PickColor = "BOY_41_PICK_COLOR";
        public const string ExportAll = "BOY_41_EXALL";
        public const string EditSqlReportFromVars = "BOY_41_EQSLVR";
        public const string EditSqlReportFromReport = "BOY_41_EQSLR";
        public const string EditSqlReportFromChart = "BOY_41_EQSLC";
        public const string EditChartDesign = "BOY_41_ECHART";
        public const string UniversalFunctionSchedules = "BOY_41_UFSCHEDULES";
        /// <summary>
        /// Same value as Udo.UniversalFunctionBatch, while the batch table Uid is BOY_41_UFBATCHES.
        /// </summary>
        public const string BatchUniversalFunction = "BOY_41_UFBATCH";
        public const string BatchUniversalFunctionRunner = "BOY_41_UFBRUNNER";
        public const string SqlReportRefreshRightClick = "BOY_41_REFRESHRC";
        public const string EditCrystalReport = "BOY_41_ECRYS";
        public const string ForceLoadOfUserControls = "BOY_41_FORCEUC";
        public const string ForceWriteBackOfUserControls = "BOY_41_FORCEUCBACK";
    }

    /// <summary>
    /// Each table struct carries the table Uid and, except FunctionConfigurationLines08, 09 and 10,
    /// a nested Fields struct with its column names.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Header table of the function configuration. Fields holds the columns shared by every
        /// function type, followed by one nested struct per function type; by their placement, all
        /// of them name columns of this one header table.
        /// </summary>
        public struct FunctionConfiguration
        {
            public const string Uid = "BOY_41_FUNCTIONS";

            public struct Fields
            {
                public const string FunctionType = "BOY_FUNC";
                public const string Remarks = "BOY_RMKS";
                public const string Category = "BOY_CATE";

                public struct ContentCreator
                {
                    public const string RenderMode = "BOY_CCRENMODE";
                }

                public struct CrystalReport
                {
                    public const string File = "BOY_CRFILE";
                    public const string ActionOpenReport = "BOY_CRACTOR";
                    public const string ActionSaveReport = "BOY_CRACTSR";
                    public const string ActionPrintReport = "BOY_CRACTPR";
                    public const string SaveFile = "BOY_CRSAVEFILE";
                    public const string SaveFileType = "BOY_CRSAVEFILEFOR";
                    public const string Printer = "BOY_CRPRINTER";
                    public const string BlockEvent = "BOY_CRBLOCK";
                    /// <summary>
                    /// NumberOfCopies and NumberOfCopiesEx name two different columns, so a value
                    /// written under one is not seen under the other.
                    /// </summary>
                    [System.Obsolete("Use EX version instead")]
                    public const string NumberOfCopies = "BOY_CRNUMCP";
                    public const string NumberOfCopiesEx = "BOY_CRNUMCPEX";
                    public const string Datasource = "BOY_CRDS";
                    public const string OpenReportAfterGeneration = "BOY_OCRAG";
                    public const string ReportViewerType = "BOY_VIEWER";
                    public const string CrystalVars = "BOY_CRYSVAR";
                    public const string CrystalVarsTitle = "BOY_CRYVARTI";
                    public const string CustomReportDataSource = "BOY_CUSTDS";
                }

                /// <summary>
                /// The header columns ImportExportController reads and writes with a U_ prefix; for
                /// example, FormWidth becomes U_BOY_WDT. FormWidth, FormHeight, FormTitle and
                /// FormState have the same values as the SqlReport constants of the same names, so
                /// both function types use the same four columns.
                /// </summary>
                public struct Dashboard
                {
                    public const string DashboardCode = "BOY_DASHBOARD";
                    public const string FormWidth = "BOY_WDT";
                    public const string FormHeight = "BOY_HGT";
                    public const string FormTitle = "BOY_TIT";
                    public const string FormState = "BOY_STA";
                    public const string ShowDashBoard = "BOY_SHOWDB";
                    public const string SaveDashBoard = "BOY_SAVEDB";
                    public const string FilePath = "BOY_DBFP";
                    /// <summary>
                    /// Holds the B1DashboardSaveFormat as its integer value, which AddUdoObject
                    /// writes as text.
                    /// </summary>
                    public const string FileType = "BOY_DBFT";
                    /// <summary>
                    /// The column ImportExportController reads into OpenSavedDashboard and writes
                    /// to XML as OpenFileAfterSave.
                    /// </summary>
                    public const string OpenSavedDashBoard = "BOY_OSDB";
                }

                public struct DynamicCode
                {
                    public const string Code = "BOY_DYCO";
                    public const string Language = "BOY_DYCOL";
                    public const string References = "BOY_DYCOR";
                    public const string Usings = "BOY_DYCOU";
                }

                public struct ExternalLauncher
                {
                    /// <summary>
                    /// File and FileEx are separate columns, as are Args and ArgsEx below, so old
                    /// and new values are stored apart.
                    /// </summary>
                    [System.Obsolete("Use EX version")]
                    public const string File = "BOY_FILE";
                    public const string FileEx = "BOY_FILEEX";
                    [System.Obsolete("Use EX version")]
                    public const string Args = "BOY_ARGS";
                    public const string ArgsEx = "BOY_ARGSEX";
                    public const string Style = "BOY_STY";
                    public const string WorkDir = "BOY_WDIR";
                }

                /// <summary>
                /// Header, body and footer each get three columns: SQL data, C# data and a
                /// template.
                /// </summary>
                public struct FileExporter
                {
                    public const string BodyDataSql = "BOY_FE_BODYDATAS";
                    public const string BodyDataCsharp = "BOY_FE_BODYDATAC";
                    public const string BodyTemplate = "BOY_FE_BTEMPLATE";
                    public const string HeaderDataSql = "BOY_FE_HEADERDATAS";
                    public const string HeaderDataCsharp = "BOY_FE_HEADERDATAC";
                    public const string HeaderTemplate = "BOY_FE_HTEMPLATE";
                    public const string FooterDataSql = "BOY_FE_FOOTERDATAS";
                    public const string FooterDataCsharp = "BOY_FE_FOOTERDATAC";
                    public const string FooterTemplate = "BOY_FE_FTEMPLATE";
                    public const string FileName = "BOY_FE_FILENAME";
                    public const string FileType = "BOY_FE_FILETYPE";
                    public const string FileEncoding = "BOY_FE_ENCODING";
                    public const string OpenDocument = "BOY_FE_OPENDOC";
                    public const string AddLineBreakBetweenBody = "BOY_FE_ADDBREAK";
                    public const string ExportType = "BOY_FE_EXPORTTYPE";
                    public const string MarkAsHandledSql = "BOY_FE_MAHS";
                    public const string MarkAsHandledCsharp = "BOY_FE_MAHC";
                    public const string NumberGroupSeparator = "BOY_FE_FORNGS";
                    public const string NumberDecimalSeparator = "BOY_FE_FORNDS";
                    public const string NumberDecimalDigits = "BOY_FE_FORNDD";
                    public const string DateTimeFormat = "BOY_FE_FORDTF";
                    public const string CodeReferences = "BOY_FE_CODER";
                    /// <summary>
                    /// FileImporter has its own LogFolder and code reference columns with different
                    /// names, so the two functions never share these settings.
                    /// </summary>
                    public const string LogFolder = "BOY_FE_LOG";
                }

                public struct FileImporter
                {
                    public const string GuidOfCode = "BOY_FI_GUIDOFCO";
                    public const string WorkFolder = "BOY_FI_WORK";
                    public const string SuccessFolder = "BOY_FI_SUCCESS";
                    public const string ErrorFolder = "BOY_FI_ERROR";
                    public const string LogFolder = "BOY_FI_LOG";
                    public const string FileFilter = "BOY_FI_FFILTER";
                    public const string CodeReferences = "BOY_FI_CODEREF";
                }

                /// <summary>
                /// The NoConditionentry columns and SqlConditionSql are separate columns, so both
                /// sets of settings can be stored at the same time, whatever ConditionType holds.
                /// </summary>
                public struct LineLoop
                {
                    public const string FreezeDuringLineLoop = "BOY_LL_FDLL";
                    public const string LineItemUid = "BOY_LL_IUID";
                    public const string IgnoreLastLine = "BOY_LL_ILL";
                    public const string IgnoreTextLinesAndSubTotals = "BOY_LL_ITLST";
                    public const string Direction = "BOY_LL_DIR";
                    public const string ConditionType = "BOY_LL_CT";
                    public const string NoConditionentryFirstPassUniversalFunction = "BOY_LL_NCFPUF";
                    public const string NoConditionentryLinePassUniversalFunction = "BOY_LL_NCLUF";
                    public const string NoConditionentryFinalResultValue = "BOY_LL_NCFRV";
                    public const string NoConditionentryFinalResultType = "BOY_LL_NCFRT";
                    public const string SqlConditionSql = "BOY_LL_SCSQL";
                }

                public struct Macro
                {
                    public const string MacroText = "BOY_MCRO";
                    public const string Debug = "BOY_MCRODEBUG";
                }

                public struct Message
                {
                    public const string Text = "BOY_MSG";
                    public const string Type = "BOY_MSGT";
                    public const string BlockEvent = "BOY_MSGB";
                }

                /// <summary>
                /// ReportingGroup1 to ReportingGroup10 are ten separate columns, not a list.
                /// </summary>
                public struct SqlReport
                {
                    public const string Sql = "BOY_SQL";
                    /// <summary>
                    /// Same column as Dashboard.FormWidth; the same holds for FormHeight, FormTitle
                    /// and FormState.
                    /// </summary>
                    public const string FormWidth = "BOY_WDT";
                    public const string FormHeight = "BOY_HGT";
                    public const string Collapslevel = "BOY_CL";
                    public const string StartCollapsed = "BOY_SCL";
                    public const string FormTitle = "BOY_TIT";
                    public const string FormState = "BOY_STA";
                    /// <summary>
                    /// Format, SqlVars and SelectDataTarget each have an Ex twin that names a
                    /// different column, so values written under the old name are not read under
                    /// the new one.
                    /// </summary>
                    [System.Obsolete("Use EX version")]
                    public const string Format = "BOY_FOR";
                    public const string FormatEx = "BOY_FOREX";
                    [System.Obsolete("Use EX version")]
                    public const string SqlVars = "BOY_SQLVAR";
                    public const string SqlVarsEx = "BOY_SQLVAREX";
                    public const string SqlVarsTitle = "BOY_SQLVARTI";
                    public const string Refresh = "BOY_REFR";
                    [System.Obsolete("Use EX version")]
                    public const string SelectDataTarget = "BOY_SSDT";
                    public const string SelectDataTargetEx = "BOY_SSDTEX";
                    public const string AutoRefreshSeconds = "BOY_ARSEC";
                    public const string GridOrChart = "BOY_GRIDORCHART";
                    public const string FormTypeSuffix = "BOY_FT_SUFFIX";
                    public const string FixedColumnCount = "BOY_FIXCOLCNT";
                    public const string FirstColumnIsSelectionCheckbox = "BOY_FCISCB";
                    public const string BandedRowColors = "BOY_BANDEDROWCOL";
                    public const string ReportingGroup1 = "BOY_REPGRP1";
                    public const string ReportingGroup2 = "BOY_REPGRP2";
                    public const string ReportingGroup3 = "BOY_REPGRP3";
                    public const string ReportingGroup4 = "BOY_REPGRP4";
                    public const string ReportingGroup5 = "BOY_REPGRP5";
                    public const string ReportingGroup6 = "BOY_REPGRP6";
                    public const string ReportingGroup7 = "BOY_REPGRP7";
                    public const string ReportingGroup8 = "BOY_REPGRP8";
                    public const string ReportingGroup9 = "BOY_REPGRP9";
                    public const string ReportingGroup10 = "BOY_REPGRP10";
                    public const string Layout = "BOY_SQL_LAYOUT";
                    public const string ShowRowHeader = "BOY_SQL_ROWHEAD";
                }
            }
        }

        /// <summary>
        /// Line table of the file exporter, where each row pairs a Key with Data and a DataType.
        /// </summary>
        public struct FunctionConfigurationFileExporter
        {
            public const string Uid = "BOY_41_FUNC_L06";

            public struct Fields
            {
                public const string Key = "BOY_FE_KEY";
                public const string Data = "BOY_FE_DATA";
                public const string DataType = "BOY_FE_TYPE";
            }
        }

        /// <summary>
        /// Line table of the content creator. Width and Height reuse the names BOY_WDT and BOY_HGT
        /// of the header's FormWidth and FormHeight, but here they are columns of this line table.
        /// </summary>
        public struct FunctionConfigurationLineContentCreator
        {
            public const string Uid = "BOY_41_FUNC_L02";

            public struct Fields
            {
                public const string Active = "BOY_ACT";
                public const string ItemUid = "BOY_UID";
                public const string Top = "BOY_TOP";
                public const string Left = "BOY_LFT";
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                public const string FromPane = "BOY_FPN";
                public const string ToPane = "BOY_TPN";
                public const string Type = "BOY_TYP";
                public const string DescriptionAndCaption = "BOY_DESC";
                public const string EditableInOk = "BOY_EOK";
                public const string EditAbleInFind = "BOY_EFI";
                public const string EditAbleInAdd = "BOY_EAD";
                public const string BindingTable = "BOY_BTBL";
                public const string BindingField = "BOY_BFLD";
                public const string ValidValues = "BOY_VV";
                public const string AffectsFormMode = "BOY_AFM";
                public const string RightJustified = "BOY_RJ";
                public const string SuppressZeroes = "BOY_SZ";
                public const string TextStyle = "BOY_TS";
                public const string ForeColor = "BOY_FC";
                public const string BackColor = "BOY_BC";
                public const string FontSize = "BOY_FS";
                public const string LinkedObject = "BOY_LO";
                public const string LinkTo = "BOY_LT";
                public const string GroupWith = "BOY_GW";
                public const string ValOff = "BOY_VOFF";
                public const string ValOn = "BOY_VON";
                public const string IsPassword = "BOY_ISPASS";
            }
        }

        /// <summary>
        /// Same three column names as FunctionConfigurationLineDashboard, but in table
        /// BOY_41_FUNC_L03, so Crystal Report parameters and dashboard parameters are stored apart.
        /// </summary>
        public struct FunctionConfigurationLineCrystalReport
        {
            public const string Uid = "BOY_41_FUNC_L03";

            public struct Fields
            {
                public const string Parameter = "BOY_PAR";
                public const string Value = "BOY_VAL";
                public const string Remark = "BOY_REMARKS";
            }
        }

        public struct FunctionConfigurationLineDashboard
        {
            public const string Uid = "BOY_41_FUNC_L07";

            public struct Fields
            {
                public const string Parameter = "BOY_PAR";
                public const string Value = "BOY_VAL";
                public const string Remark = "BOY_REMARKS";
            }
        }

        public struct FunctionConfigurationLineLineLoopFinalResult
        {
            public const string Uid = "BOY_41_FUNC_L05";

            public struct Fields
            {
                public const string Condition = "BOY_LL_FRC";
                public const string ConditionCompareValue = "BOY_LL_FRCCV";
                public const string CompareType = "BOY_LL_FRCT";
                public const string CompareValueType = "BOY_LL_FRCVT";
                public const string UniversalFunctionToExecute = "BOY_LL_FRUF";
            }
        }

        public struct FunctionConfigurationLineLineLoopSql
        {
            public const string Uid = "BOY_41_FUNC_L04";

            public struct Fields
            {
                public const string Result = "BOY_LL_RES";
                public const string BreakLoop = "BOY_LL_BL";
                public const string FirstPassUniversalFunction = "BOY_LL_FPUF";
                public const string LinePassUniversalFunction = "BOY_LL_LUF";
                /// <summary>
                /// FinalResultValue and FinalResultValueEx are different columns.
                /// </summary>
                [System.Obsolete("Use EX version")]
                public const string FinalResultValue = "BOY_LL_FRV";
                public const string FinalResultValueEx = "BOY_LL_FRVEX";
                public const string FinalResultType = "BOY_LL_FRT";
            }
        }

        /// <summary>
        /// Lines08, Lines09 and Lines10 declare only a table Uid, with no Fields struct.
        /// </summary>
        public struct FunctionConfigurationLines08
        {
            public const string Uid = "BOY_41_FUNC_L08";
        }

        public struct FunctionConfigurationLines09
        {
            public const string Uid = "BOY_41_FUNC_L09";
        }

        public struct FunctionConfigurationLines10
        {
            public const string Uid = "BOY_41_FUNC_L10";
        }

        /// <summary>
        /// Description and ValidValues reuse the names BOY_DESC and BOY_VV from the content creator
        /// lines, but they belong to different tables, L01 and L02.
        /// </summary>
        public struct FunctionConfigurationLinesMustHaveValidValues
        {
            public const string Uid = "BOY_41_FUNC_L01";

            public struct Fields
            {
                public const string ItemUid = "BOY_ITM";
                public const string ColumnUid = "BOY_COL";
                public const string Description = "BOY_DESC";
                public const string IgnoreLastRow = "BOY_ILL";
                public const string ValidValues = "BOY_VV";
                public const string EmptyValue = "BOY_ETV";
                public const string ValueType = "BOY_VTYP";
            }
        }

        /// <summary>
        /// Its Uid, BOY_41_UFBATCHES, differs from Udo.UniversalFunctionBatch and
        /// MenuItems.BatchUniversalFunction, which are both BOY_41_UFBATCH.
        /// </summary>
        public struct UniversalFunctionBatch
        {
            public const string Uid = "BOY_41_UFBATCHES";

            public struct Fields
            {
                public const string Remarks = "BOY_REMARK";
                /// <summary>
                /// UniversalFunction, Active and LoggingEnabled have the same names as in
                /// UniversalFunctionSchedules, but each table has its own columns.
                /// </summary>
                public const string UniversalFunction = "BOY_UNI";
                public const string ShowInForm = "BOY_SHOWIF";
                public const string LoggingEnabled = "BOY_LOGGING";
                public const string Users = "BOY_USERS";
                public const string UserSettings = "BOY_USETTINGS";
                public const string Active = "BOY_ACTIVE";
                /// <summary>
                /// Same name as SqlReport.Sql, but this is a column of the batch table.
                /// </summary>
                public const string Sql = "BOY_SQL";
            }
        }

        /// <summary>
        /// The Uid matches MenuItems.UniversalFunctionSchedules, while Udo.Schedule is
        /// BOY_41_UFSCHEDULE without the trailing S.
        /// </summary>
        public struct UniversalFunctionSchedules
        {
            public const string Uid = "BOY_41_UFSCHEDULES";

            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string UniversalFunction = "BOY_UNI";
                public const string UniversalFunctionScheduleType = "BOY_UNITYPE";
                public const string ConfigurationId = "BOY_CONFID";
                public const string Active = "BOY_ACTIVE";
                public const string LoggingEnabled = "BOY_LOGGING";
                public const string WarningEmail = "BOY_WARNING";
            }
        }
    }

    /// <summary>
    /// Only the SQL report widget is declared.
    /// </summary>
    public struct Widgets
    {
        public const string SqlReportWidget = "BOY_41_WID_SQL";
    }

    /// <summary>
    /// UDO codes; Functions equals Tables.FunctionConfiguration.Uid.
    /// </summary>
    public struct Udo
    {
        public const string Functions = "BOY_41_FUNCTIONS";
        public const string Schedule = "BOY_41_UFSCHEDULE";
        public const string UniversalFunctionBatch = "BOY_41_UFBATCH";
    }
}
