/*
 * Connects a family of configurable functions to an SAP Business One add-on host. It creates the
 * user tables, fields and objects that store the configurations, and registers menus, permissions,
 * event filters, help texts, widgets and dead form actions. It also carries stored data forward on
 * upgrade. At run time the ActivateUniversalFunction overloads wrap a host event into activation
 * arguments, and ExecuteUniversalFunction looks up the stored type code and hands off to the
 * matching function class. Type codes are compared as eight-digit zero-padded strings from
 * GetPaneLevelAsString, so dispatch, feedback counts and name lookup share one format. Static
 * result fields hold values that ReplaceSpecialKeywords splices into text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Cockpit;
using SBO.UI.Events;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Dashboard;
using UniversalFunctions.Functions.ContentCreator;
using UniversalFunctions.Functions.CrystalReport;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Functions.DynamicCode;
using UniversalFunctions.Functions.ExternalLauncher;
using UniversalFunctions.Functions.FileExporter;
using UniversalFunctions.Functions.FileImporter;
using UniversalFunctions.Functions.LineLoop;
using UniversalFunctions.Functions.Macro;
using UniversalFunctions.Functions.MustHaveValue;
using UniversalFunctions.Functions.Message;
using UniversalFunctions.Functions.SqlReport;
using UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using File = System.IO.File;
using Notification = SBO.UI.Notification;
using SqlReportFunction = UniversalFunctions.Functions.SqlReport.Function;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using SqlErrorForm = SBO.QuariFen.View.SqlErrorForm;
using Shared.Control;
using Shared.Model;
using System.Windows.Forms;
using B1DashboardSaveFormat = Shared.Model.B1DashboardSaveFormat;

namespace UniversalFunctions
{
    /// <summary>
    /// Module entry point derived from ModuleAdapter. The host calls the overridden Setup*, Event*
    /// and feedback methods. Most overrides call the base implementation first and then add this
    /// module's own tables, fields, objects, menus and handling on top of it.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Off by default. SetupWidgets registers the SQL report cockpit widget only while this is
        /// true. Because it is a public static field, it has to be set before the host calls
        /// SetupWidgets for the widget to appear.
        /// </summary>
        public static bool LegacySupportForCockpit = false;
        /// <summary>
        /// Usage counters that ReportFeedback passes with Operation.IncrementCount. Being static,
        /// they last for the life of the process, and nothing in this class saves or resets them.
        /// </summary>
        public static int MacroWizardUsageCount;
        public static int MacroWizardQuickInsertUsageCount;
        internal static int GoldenArrowDrillDown;
        internal static int MacroDebugSessionsStarted;
        internal static int MacroAdvancedEditorOpenCount;
        /// <summary>
        /// Form types the event filter must cover for SQL report forms and their variable forms:
        /// one base type plus one extra type per configuration with a form type suffix. Both lists
        /// are null until SetupEventFilter runs and are replaced each time it runs.
        /// </summary>
        public static List<string> PossibleSqlReportFormTypes;
        public static List<string> PossibleSqlReportVarFormTypes;

        /// <summary>
        /// Backing store for LineLoopResultAsString. It starts as an empty string rather than null,
        /// so ReplaceSpecialKeywords can substitute it before any line loop has run.
        /// </summary>
        private static string _lineLoopResultAsString = String.Empty;

        /// <summary>
        /// Hands the add-on data to the base adapter and sets the compiled help file name that this
        /// module uses for its help lookups.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Text result of a line loop, which ReplaceSpecialKeywords inserts for $[LLRESULT.STRING].
        /// The value goes straight into Regex.Replace as the replacement, and Regex.Replace throws
        /// ArgumentNullException for a null replacement. Any code that sets this property therefore
        /// affects later substitutions.
        /// </summary>
        public static string LineLoopResultAsString
        {
            get { return _lineLoopResultAsString; }
            set { _lineLoopResultAsString = value; }
        }

        /// <summary>
        /// Builds the authorization tree for this module: one root entry with four children, each
        /// tied to the form type or types it guards. A child can cover several forms, as the batch
        /// runner entry does with its three form types, so one permission switches all of them
        /// together.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return new PermissionTree(null, new PermissionEntry("BOY_B1UP_UF", Translation.UniversalFunctions, string.Empty, true,
             new PermissionEntry("BOY_B1UP_UF_CONFIG", SboTranslation.Configuration, "BOY_41_Config", true),
             new PermissionEntry("BOY_B1UP_UF_SCHE", Translation.Scheduler, "BOY_41_UFSCHEDULE", true),
             new PermissionEntry("BOY_B1UP_UF_BACF", Translation.BatchConfiguration, "BOY_41_BATCHCFFORM", true),
             new PermissionEntry("BOY_B1UP_UF_BACR", Translation.BatchRunner, new List<string> { "BOY_41_BATCCRFROM", "BOY_41_BATCHRSFROM", "BOY_41_BATCHRSERFROM" }, true)
            ));
        }

        /// <summary>
        /// Numeric result of a line loop. ReplaceSpecialKeywords formats it either with the
        /// invariant culture or with the current culture. For example, 1234.5 becomes "1234.5" in
        /// the invariant form but "1234,5" under a culture that uses a comma as the decimal
        /// separator.
        /// </summary>
        public static double LineLoopResultAsDouble { get; set; }

        /// <summary>
        /// Key inserted for $[CRYSTAL_KEY]. A null value becomes an empty string at substitution
        /// time, so leaving it unset never breaks ReplaceSpecialKeywords.
        /// </summary>
        public static string CrystalGoldenArrowKey { get; set; }

        /// <summary>
        /// Search result text. The setter is public but the getter is private, so inside this class
        /// only ReplaceSpecialKeywords reads it, and it uses the value for both the string
        /// placeholder and the number placeholder.
        /// </summary>
        public static string B1SearchLoopResultAsString { private get; set; }

        /// <summary>
        /// Builds usage statistics under the module key. Entries are added only when the
        /// configuration cache is already loaded. A call made earlier returns the module with no
        /// entries instead of forcing a load. Per-type counts compare each configuration's Function
        /// value with a padded code; Message is code 2, so it is matched as "00000002".
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            // The module object is created first and returned even when the cache check below
            // fails, so the caller always gets a non-null result.
            var module = new FeedbackModule("BOY_41", "Universal Function");

            if (ConfigurationController.IsCached)
            {
                var configurations = ConfigurationController.GetConfigurations();
                // Schedules are read once and used twice: for the schedule total and for the
                // dynamic code schedule count at the end.
                var schedules = UniversalFunctionScheduleController.GetSchedules();

                module.AddEntry(new ModuleEntry("Number of configurations", configurations.Count));
                module.AddEntry(new ModuleEntry("UF Schedules", schedules.Count));
                module.AddEntry(new ModuleEntry("UF Batches", UniversalFunctionBatchController.GetConfigurations().Count));
                // These static counters are passed with Operation.IncrementCount, unlike the
                // configuration totals above, which use the constructor without an operation.
                module.AddEntry(new ModuleEntry("Macro wizard usage count", MacroWizardUsageCount, Operation.IncrementCount));
                module.AddEntry(new ModuleEntry("Macro wizard quick insert usage count", MacroWizardQuickInsertUsageCount, Operation.IncrementCount));

                // Each line below scans all configurations again for one type code. The
                // code-to-type pairs are the same as in ExecuteUniversalFunction: 1 must-have
                // value, 2 message, 3 SQL report, 4 content creator, 5 external launcher, 6 macro,
                // 7 Crystal report, 8 dynamic code, 9 line loop, 10 file exporter, 11 file
                // importer.
                module.AddEntry(new ModuleEntry("Message", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(2))));
                module.AddEntry(new ModuleEntry("Must have specific value", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(1))));
                module.AddEntry(new ModuleEntry("SQL Report", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(3))));
                module.AddEntry(new ModuleEntry("Content Creator", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(4))));
                module.AddEntry(new ModuleEntry("External Launcher", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(5))));
                module.AddEntry(new ModuleEntry("Macro", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(6))));
                module.AddEntry(new ModuleEntry("Crystal Report", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(7))));
                module.AddEntry(new ModuleEntry("Line Loop", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(9))));
                module.AddEntry(new ModuleEntry("UFFE", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(10))));
                module.AddEntry(new ModuleEntry("UFFI", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(11))));
                // Code 8 is listed after 10 and 11 here; the counts are independent of one
                // another, so their order only affects the order of the entries.
                module.AddEntry(new ModuleEntry("DynamicCode", configurations.Count(c => c.Value.Function == GetPaneLevelAsString(8))));
                module.AddEntry(new ModuleEntry("GoldenArrowDrillDown", GoldenArrowDrillDown, Operation.IncrementCount));
                module.AddEntry(new ModuleEntry("Macro Debug Sessions Started", MacroDebugSessionsStarted, Operation.IncrementCount));
                module.AddEntry(new ModuleEntry("Macro Advanced Editor Open Count", MacroAdvancedEditorOpenCount, Operation.IncrementCount));
                // Counts schedules whose type is DynamicCode, using the schedule list read at the
                // start of this block.
                module.AddEntry(new ModuleEntry("Schedule Dynamic Code Count", schedules.Count(x => x.UniversalFunctionScheduleType == ScheduleTypes.DynamicCode)));
            }     

            return module;
        }

        /// <summary>
        /// Registers the user tables after the base adapter's own tables. The functions header and
        /// the batches table are master data, schedules are a document table, and ten line tables
        /// are master data lines that SetupUDO later attaches as children of the functions object.
        /// The metadataChanges flag is passed by reference through every call, so the caller
        /// receives one combined result.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Table names come from constants and are used again by SetupFields and SetupUDO, so a
            // renamed constant changes all three places together.
            UserDefinedTables.Add(Constants.Functions, Constants.Translation.UniversalFunctions.SetTableLocalizedString(), BoUTBTableType.bott_MasterData, ref metadataChanges);
            UserDefinedTables.Add(Constants.Schedules, Constants.Translation.UFSchedules.SetTableLocalizedString(), BoUTBTableType.bott_Document, ref metadataChanges);
            UserDefinedTables.Add(Constants.Batches, Constants.Translation.UFBatch.SetTableLocalizedString(), BoUTBTableType.bott_MasterData, ref metadataChanges);

            // The line tables must exist before SetupUDO runs, because the functions object lists
            // all ten of them as children. In SetupFields only Line01 to Line07 receive fields.
            UserDefinedTables.Add(Constants.Line01, Constants.Translation.UniversalFunctionLine01.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line02, Constants.Translation.UniversalFunctionLine02.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line03, Constants.Translation.UniversalFunctionLine03.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line04, Constants.Translation.UniversalFunctionLine04.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line05, Constants.Translation.UniversalFunctionLine05.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line06, Constants.Translation.UniversalFunctionLine06.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line07, Constants.Translation.UniversalFunctionLine07.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line08, Constants.Translation.UniversalFunctionLine08.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line09, Constants.Translation.UniversalFunctionLine09.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
            UserDefinedTables.Add(Constants.Line10, Constants.Translation.UniversalFunctionLine10.SetTableLocalizedString(), BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
        }

        /// <summary>
        /// Adds the user fields, grouped by the function type that reads them, to the functions,
        /// schedules, batches and line tables. Alphanumeric fields take an explicit size, and Text
        /// fields take none. Defaults are always strings, so enum defaults are written as their
        /// integer value formatted with the invariant culture; the stored default therefore has the
        /// same digits on every client locale.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Header fields used by every function type. The remarks size comes from its field
            // constant, while function and category are given a fixed size of 50 characters.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFunction.Code, Constants.Translation.Function.SetTableLocalizedString(), 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldRemarks.Code, Constants.Translation.Remarks.SetTableLocalizedString(), Constants.FieldRemarks.Size, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCategory.Code, Constants.Translation.Category.SetTableLocalizedString(), 50, ref metadataChanges);

            // Message function fields: the message as a Text field, the message type as a
            // three-character code defaulting to "MSG", and a one-character blocking flag
            // defaulting to "Y".
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldMessage.Code, Constants.Translation.Message.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldMessageType.Code, Constants.Translation.MessageType.SetTableLocalizedString(), 3, "MSG", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldMessageBlockEventFields.Code, Constants.Translation.MessageBlockEvent.SetTableLocalizedString(), 1, "Y", true, ref metadataChanges);

            // SQL report fields. The query is a Text field; height and width are numeric fields
            // without an explicit size; the collapse level has a size of 3.
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldSql.Code, Constants.Translation.SQL.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFormHeight.Code, Constants.Translation.FormHeight.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFormWidth.Code, Constants.Translation.FormWidth.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldCollapsLevel.Code, Constants.Translation.CollapsLevel.SetTableLocalizedString(), 3, ref metadataChanges);
            // One-character flags in this file default to Constants.Yes or Constants.No instead of
            // literals, so every flag follows the same two values.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldGridStartCollapsed.Code, Constants.Translation.GridStartCollapsed.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFormTitle.Code, Constants.Translation.FormTitle.SetTableLocalizedString(), 100, ref metadataChanges);
            // Form state is a two-character code defaulting to "RE". The dashboard block further
            // down requests the same default for its form state.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFormState.Code, Constants.Translation.FormState.SetTableLocalizedString(), 2, "RE", true, ref metadataChanges);

            // Format, variables and select target are stored as Text fields.
            // MigrateAlphaRegularDataToTextFields copies older alphanumeric values into fields of
            // this kind during upgrade.
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFormatEx.Code, Constants.Translation.FormatEx.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldSqlVarsEx.Code, Constants.Translation.SqlVarsEx.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldSqlVarsTitle.Code, Constants.Translation.SqlVarsTitle.SetTableLocalizedString(), 254, ref metadataChanges);

            // The refresh default is the integer of RefreshOption.NoRefresh written as text, which
            // has to fit the two-character field.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldRefresh.Code, Constants.Translation.Refresh.SetTableLocalizedString(), 2, ((int)RefreshOption.NoRefresh).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldSsDtEx.Code, Constants.Translation.SelectTargetEx.SetTableLocalizedString(), ref metadataChanges);

            // Numeric defaults: 0 auto-refresh seconds, grid-or-chart value 1, and 1 fixed column.
            // The suffix is limited to six characters; SetupEventFilter appends it to build report
            // form types.
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldAutoRefreshSeconds.Code, Constants.Translation.AutoRefreshSeconds.SetTableLocalizedString(), 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldGridOrChart.Code, Constants.Translation.GridOrChart.SetTableLocalizedString(), 2, 1.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFormTypeSuffix.Code, Constants.Translation.FormTypeSuffix.SetTableLocalizedString(), 6, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFixColCnt.Code, Constants.Translation.FixedColumnCount.SetTableLocalizedString(), 11, "1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldBandedRowCol.Code, Constants.Translation.BandedRowColor.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);

            // Ten one-character reporting group flags, all defaulting to Constants.Yes, followed
            // by the layout text and two display flags that default to Constants.No.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup1.Code, Constants.Translation.ReportingGroup1.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup2.Code, Constants.Translation.ReportingGroup2.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup3.Code, Constants.Translation.ReportingGroup3.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup4.Code, Constants.Translation.ReportingGroup4.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup5.Code, Constants.Translation.ReportingGroup5.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup6.Code, Constants.Translation.ReportingGroup6.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup7.Code, Constants.Translation.ReportingGroup7.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup8.Code, Constants.Translation.ReportingGroup8.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup9.Code, Constants.Translation.ReportingGroup9.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldReportingGroup10.Code, Constants.Translation.ReportingGroup10.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldSqlLayout.Code, Constants.Translation.ReportingLayout.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldShowRowHeader.Code, Constants.Translation.ShowRowHeader.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFirstColIsCb.Code, Constants.Translation.FirstColIsCB.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);

            // External launcher fields: file and arguments as Text fields, a working directory of
            // 254 characters, and a three-character window style defaulting to "NOR".
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldExternalLauncherFile.Code, Constants.Translation.File.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldExternalLauncherArgs.Code, Constants.Translation.ArgsEx.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldExternalLauncherWorkingDirectory.Code, Constants.Translation.WorkDir.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldExternalLauncherStyle.Code, Constants.Translation.Style.SetTableLocalizedString(), 3, "NOR", true, ref metadataChanges);

            // Macro text, a debug flag defaulting to No, and the content creator render mode,
            // whose default is the integer of RenderMode.Xml.
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldMacro.Code, Constants.Translation.Macro.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldMacroDebug.Code, Constants.Translation.Debug.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            // The render mode is numeric with size 11, so its default is the enum's integer as
            // invariant text rather than the enum's name.
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldContentCreatorRenderMode.Code, Constants.Translation.RenderMode.SetTableLocalizedString(), 11, ((int)Functions.ContentCreator.Model.RenderMode.Xml).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // Crystal report fields: report file, open/print/save flags, save format, printer,
            // save path and an event-blocking flag. Open and block default to Yes; print and save
            // default to No.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportFile.Code, Constants.Translation.CrystalReportFile.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportOpenReport.Code, Constants.Translation.CrystalReportOpenReport.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportPrintReport.Code, Constants.Translation.CrystalReportPrintReport.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportSaveReport.Code, Constants.Translation.CrystalReportSaveReport.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            // The save format defaults to the integer of CrystalReportSaveFormat.Pdf.
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldCrystalReportSaveFormat.Code, Constants.Translation.CrystalReportSaveFormat.SetTableLocalizedString(), 11, ((int)CrystalReportSaveFormat.Pdf).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportPrinter.Code, Constants.Translation.CrystalReportPrinter.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportSaveFile.Code, Constants.Translation.CrystalReportSaveFile.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportBlockOtherEvents.Code, Constants.Translation.CrystalReportBlockEvent.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            // The default data source depends on the connection: HANA databases get ThisDatabase,
            // other databases get ThisDatabaseCompatibleConnection. Both branches add the same
            // field and differ only in that default.
            if (Addon.IsHanaConnection)
            {
                UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldCrystalReportDatabaseSource.Code, Constants.Translation.CrystalReportDatabaseSource.SetTableLocalizedString(), 11, ((int)CrystalReportDatabaseSource.ThisDatabase).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            }
            else
            {
                UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldCrystalReportDatabaseSource.Code, Constants.Translation.CrystalReportDatabaseSource.SetTableLocalizedString(), 11, ((int)CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            }
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportCDBSource.Code, Constants.Translation.CrystalReportCDBSource.SetTableLocalizedString(), 254, ref metadataChanges);
            // The number of copies is a Text field with default "1" instead of a numeric field;
            // MigrateNumberOfCopiesField casts older values to NVARCHAR when moving them.
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldCrystalReportPrintNumberOfCopies.Code, Constants.Translation.CrystalReportPrintNumberOfCopies.SetTableLocalizedString(), "1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportOpenAfterGeneration.Code, Constants.Translation.CrystalReportOpenAfterGeneration.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            // Viewer type defaults to the integer of ReportViewerType.ExternalViewer; Crystal
            // report variables and their title follow, in the same pattern as the SQL report
            // variables.
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldCrystalReportViewerType.Code, Constants.Translation.CrystalReportViewerType.SetTableLocalizedString(), 5, ((int)ReportViewerType.ExternalViewer).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldCrystalReportVars.Code, Constants.Translation.CrystalReportVars.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldCrystalReportVarsTitle.Code, Constants.Translation.CrystalReportVarsTitle.SetTableLocalizedString(), 254, ref metadataChanges);

            // Dynamic code fields: source text, a one-character language whose default is the
            // integer of ProgrammingLanguage.CSharp, and references and using imports of up to 254
            // characters each.
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldDynamicCodeCode.Code, Constants.Translation.DynamicCode.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldDynamicCodeLanguage.Code, Constants.Translation.DynamicCodeLanguage.SetTableLocalizedString(), 1, ((int)Functions.DynamicCode.Model.ProgrammingLanguage.CSharp).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldDynamicCodeReferences.Code, Constants.Translation.DynamicCodeReferences.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldDynamicCodeUsings.Code, Constants.Translation.DynamicCodeUsingImports.SetTableLocalizedString(), 254, ref metadataChanges);

            // Line loop header fields: item UID, two skip flags, condition type, the no-condition
            // actions, final result value and type, direction, condition SQL and a freeze flag.
            // The function codes referenced here are 50 characters, the same size as the function
            // field.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopItemUid.Code, Constants.Translation.LLItemUid.SetTableLocalizedString(), 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopIgnoreLastLine.Code, Constants.Translation.LLIgnoreLastLine.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopIgnoreTextAndSub.Code, Constants.Translation.LLIgnoreTextAndSub.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldLineLoopConditionType.Code, Constants.Translation.LLConditionType.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopConditionType.NoCondition).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopActionNoConditionFirstPassUf.Code, Constants.Translation.LLNCFirstPassUF.SetTableLocalizedString(), 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopActionNoConditionLineUf.Code, Constants.Translation.LLNCLineUF.SetTableLocalizedString(), 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopActionNoConditionFinalResultValue.Code, Constants.Translation.LLNCFinalResultValue.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldLineLoopActionNoConditionFinalResultType.Code, Constants.Translation.LLNCFinalResultType.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopActionFinalResultType.Overwrite).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldLineLoopDirection.Code, Constants.Translation.LLDirection.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopDirection.FirstToLast).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldLineLoopPreResultCondtionSql.Code, Constants.Translation.LLConditionSQL.SetTableLocalizedString(), ref metadataChanges);
            // Unlike the neighboring flags, this one passes false as the last argument of
            // AddAlphaRegular.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldLineLoopFreezeDuringLoop.Code, Constants.Translation.LLFreezeDuringLoop.SetTableLocalizedString(), 1, Constants.Yes, false, ref metadataChanges);

            // File exporter fields. Header, body and footer each get an SQL source, a C# source
            // and a template, all as Text fields, followed by separator, file name and code
            // reference texts.
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterHeaderDataSql.Code, Constants.Translation.FEHeaderDataSql.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterHeaderDataCSharp.Code, Constants.Translation.FEHeaderDataCCode.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterBodyDataSql.Code, Constants.Translation.FEBodyDataSql.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterBodyDataCSharp.Code, Constants.Translation.FEBodyDataCCode.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterFooterDataSql.Code, Constants.Translation.FEFooterDataSql.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterFooterDataCSharp.Code, Constants.Translation.FEFooterDataCCode.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterTemplateHeader.Code, Constants.Translation.FETemplateHeader.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterTemplateBody.Code, Constants.Translation.FETemplateBody.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterTemplateFooter.Code, Constants.Translation.FETemplateFooter.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterMacroHeaderSeparatorSql.Code, Constants.Translation.FEMAHSql.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterMacroHeaderSeparatorCCode.Code, Constants.Translation.FEMAHCCode.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterFileName.Code, Constants.Translation.FEFileName.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileExporterCodeReference.Code, Constants.Translation.FECodeRef.SetTableLocalizedString(), ref metadataChanges);
            // File type defaults to Xml and export type to Single, both written as the integer of
            // the enum value.
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFileExporterFileType.Code, Constants.Translation.FEFileType.SetTableLocalizedString(), 11, ((int)ConfigurationFileExporterFileType.Xml).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            // Encoding is stored as an encoding name defaulting to "utf-8"; the date format
            // defaults to "MM/dd/yyyy".
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterEncoding.Code, Constants.Translation.FEFileEncoding.SetTableLocalizedString(), 254, "utf-8", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterOpenDocAfterGeneration.Code, Constants.Translation.FEOpenAfterGeneration.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterAddLineBreak.Code, Constants.Translation.FEAddLineBreak.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFileExporterExportType.Code, Constants.Translation.FEExportType.SetTableLocalizedString(), 11, ((int)ConfigurationFileExporterType.Single).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterFormatNumberGroupSeparator.Code, Constants.Translation.FEFormatNGS.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterFormatNumberDecimalSeparator.Code, Constants.Translation.FEFormatNDS.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFileExporterFormatNumberDecimalDigits.Code, Constants.Translation.FEFormatNDD.SetTableLocalizedString(), 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterDateFormat.Code, Constants.Translation.FEFormatDateTimeFormat.SetTableLocalizedString(), 50, "MM/dd/yyyy", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileExporterLog.Code, Constants.Translation.FELog.SetTableLocalizedString(), 254, ref metadataChanges);

            // File importer fields: the GUID key of its C# code, working, success, error and log
            // directories, and a file filter defaulting to "*.*".
            // MigrateUffiCodeFromVelreVikToInternalStorage uses that GUID as the storage key.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileImporterGuidOfCode.Code, Constants.Translation.FIGuidOfCSharpCode.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileImporterWorkingDirectory.Code, Constants.Translation.FIWorking.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileImporterSuccessDirectory.Code, Constants.Translation.FISuccess.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileImporterErrorDirectory.Code, Constants.Translation.FIError.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileImporterLogDirectory.Code, Constants.Translation.FILog.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFileImporterFileFilter.Code, Constants.Translation.FIFilter.SetTableLocalizedString(), 254, "*.*", true, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Functions, Constants.FieldFileImporterCodeReference.Code, Constants.Translation.FICodeRef.SetTableLocalizedString(), ref metadataChanges);

            // Schedule fields on the schedules table. The function type defaults to the integer of
            // ScheduleTypes.Batch. MigrateSetDefaultValueOnOldSchedules gives the same Batch type
            // to older rows that still hold the enum's default value.
            UserDefinedFields.AddAlphaRegular(Constants.Schedules, Constants.FieldUfScheduleName.Code, Constants.Translation.Name.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Schedules, Constants.FieldUfScheduleUniversalFunctionCode.Code, Constants.Translation.UfId.SetTableLocalizedString(), 50, ref metadataChanges);          
            // This default uses ToString() without a culture argument; a small integer formats to
            // the same digits in any culture.
            UserDefinedFields.AddNumeric(Constants.Schedules, Constants.FieldUfScheduleUniversalFunctionCodeType.Code, Constants.Translation.UfFunctionType.SetTableLocalizedString(), 2, ((int)ScheduleTypes.Batch).ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Schedules, Constants.FieldUfScheduleConfigurationId.Code, Constants.Translation.UfConfigCode.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Schedules, Constants.FieldUfScheduleActive.Code, Constants.Translation.UfActive.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Schedules, Constants.FieldUfScheduleLogging.Code, Constants.Translation.UfLogging.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Schedules, Constants.FieldUfScheduleWarning.Code, Constants.Translation.SendWarningEmail.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);

            // Dashboard fields on the functions table: the dashboard code, form size, title and
            // state, show/save/open flags, and a file path and file type.
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldDashboardCode.Code, Constants.Translation.DashboardCode.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFormHeight.Code, Constants.Translation.FormHeight.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldFormWidth.Code, Constants.Translation.FormWidth.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFormTitle.Code, Constants.Translation.FormTitle.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldFormState.Code, Constants.Translation.FormState.SetTableLocalizedString(), 2, "RE", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldShowDashBoard.Code, Constants.Translation.ShowDashBoard.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldSaveDashBoard.Code, Constants.Translation.SaveDashBoard.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldOpenSaveDB.Code, Constants.Translation.OpenSaveDB.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Functions, Constants.FieldDBFilePath.Code, Constants.Translation.DBFilePath.SetTableLocalizedString(), 254, ref metadataChanges);
            // The dashboard file type defaults to the integer of B1DashboardSaveFormat.Pdf in a
            // one-digit numeric field.
            UserDefinedFields.AddNumeric(Constants.Functions, Constants.FieldDBFileType.Code, Constants.Translation.DBFileType.SetTableLocalizedString(), 1, ((int)B1DashboardSaveFormat.Pdf).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // Line01 fields: a linked item and column, description, ignore-last-line flag, valid
            // values, empty value and value type. Item UIDs allow 10 characters and column UIDs
            // 52.
            UserDefinedFields.AddAlphaRegular(Constants.Line01, Constants.Fields.LinkedItemUid.Code, Constants.Translation.LinkedItem.SetTableLocalizedString(), 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line01, Constants.Fields.LinkedColumnUid.Code, Constants.Translation.LinkedColumn.SetTableLocalizedString(), 52, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line01, Constants.Fields.Description.Code, Constants.Translation.Description.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line01, Constants.Fields.IgnoreLastLine.Code, Constants.Translation.IgnoreLastLine.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line01, Constants.Fields.ValidValues.Code, Constants.Translation.ValidValues.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line01, Constants.Fields.EmptyValue.Code, Constants.Translation.EmptyValue.SetTableLocalizedString(), 100, ref metadataChanges);
            // The value type defaults to the integer of DynamicItemDataFormatType.String.
            UserDefinedFields.AddNumeric(Constants.Line01, Constants.Fields.ValueType.Code, Constants.Translation.ValueType.SetTableLocalizedString(), 11, ((int)SBO.Businesslogic.DynamicItemDataFormatType.String).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // Line02 fields describe one item placed on a form: position, size, from and to panes,
            // edit modes, text style, colors, font size, links, grouping, check-box on/off values
            // and a password flag.
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.Active.Code, Constants.Translation.Active.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.BindToField.Code, Constants.Translation.BindingField.SetTableLocalizedString(), 52, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.BindToTable.Code, Constants.Translation.BindingTable.SetTableLocalizedString(), 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.DescriptionAndCaption.Code, Constants.Translation.Description.SetTableLocalizedString(), 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.EditAbleInAdd.Code, Constants.Translation.EditAbleInAdd.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.EditAbleInFind.Code, Constants.Translation.EditAbleInFind.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.EditAbleInOk.Code, Constants.Translation.EditAbleInOk.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            // From pane and to pane both default to "0".
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.FromPane.Code, Constants.Translation.FromPane.SetTableLocalizedString(), 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.Height.Code, Constants.Translation.Height.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.Left.Code, Constants.Translation.Left.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.Top.Code, Constants.Translation.Top.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.ToPane.Code, Constants.Translation.ToPane.SetTableLocalizedString(), 11, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.ItemType.Code, Constants.Translation.Type.SetTableLocalizedString(), 8, "0", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.ItemUid.Code, Constants.Translation.Uid.SetTableLocalizedString(), 10, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.Width.Code, Constants.Translation.Width.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.ValidValues.Code, Constants.Translation.ValidValues.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.AffectsFormMode.Code, Constants.Translation.AffectsFormMode.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.RightJustified.Code, Constants.Translation.RightJustified.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.SuppressZeroes.Code, Constants.Translation.SuppressZeroes.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.TextStyle.Code, Constants.Translation.TextStyle.SetTableLocalizedString(), 8, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.ForeColor.Code, Constants.Translation.ForeColor.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.BackColor.Code, Constants.Translation.BackColor.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line02, Constants.Fields.FontSize.Code, Constants.Translation.FontSize.SetTableLocalizedString(), ref metadataChanges);
            // Linked object defaults to "-1".
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.LinkedObject.Code, Constants.Translation.LinkedObject.SetTableLocalizedString(), 20, "-1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.LinkTo.Code, Constants.Translation.LinkItemUid.SetTableLocalizedString(), 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.GroupWith.Code, Constants.Translation.GroupWithItemUid.SetTableLocalizedString(), 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.ValOff.Code, Constants.Translation.ValOff.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.ValOn.Code, Constants.Translation.ValOn.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line02, Constants.Fields.IsPassword.Code, Constants.Translation.IsPassword.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);

            // Line03 holds parameter/value/remarks rows, with the value as a Text field so it has
            // no length limit; Line07 below repeats the same three fields.
            UserDefinedFields.AddAlphaRegular(Constants.Line03, Constants.Fields.Parameter.Code, Constants.Translation.Parameter.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Line03, Constants.Fields.Value.Code, Constants.Translation.Value.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line03, Constants.Fields.ParameterValueRemarks.Code, Constants.Translation.Remarks.SetTableLocalizedString(), 254, ref metadataChanges);

            // Line04 fields are line loop actions: an action result, a break-after-execution flag,
            // first-pass and per-line function codes, and a final result expression and type.
            UserDefinedFields.AddAlphaRegular(Constants.Line04, Constants.Fields.LineLoopActionResult.Code, Constants.Translation.LLAActionResult.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line04, Constants.Fields.LineLoopActionBreakLoopAfterExecution.Code, Constants.Translation.LLABreakLoopAfterExecution.SetTableLocalizedString(), 1, Constants.No, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line04, Constants.Fields.LineLoopActionFirstPassUF.Code, Constants.Translation.LLAFirstPassUF.SetTableLocalizedString(), 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line04, Constants.Fields.LineLoopActionLineUF.Code, Constants.Translation.LLALineUF.SetTableLocalizedString(), 50, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Line04, Constants.Fields.LineLoopActionFinalResultValue.Code, Constants.Translation.LLAFinalResultValueExpression.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line04, Constants.Fields.LineLoopActionFinalResultType.Code, Constants.Translation.LLAFinalResultType.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopActionFinalResultType.Overwrite).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // Line05 fields are line loop conditions: the condition, compare value, compare type,
            // compare value type, and the function code to execute. The condition defaults to
            // DoNotExecute, the compare type to Equal and the value type to String.
            UserDefinedFields.AddNumeric(Constants.Line05, Constants.Fields.LineLoopCondition.Code, Constants.Translation.LLCCondition.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopFinalResultCondition.DoNotExecute).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line05, Constants.Fields.LineLoopConditionCompareValue.Code, Constants.Translation.LLCCondition.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line05, Constants.Fields.LineLoopConditionCompareType.Code, Constants.Translation.LLCCompareType.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopFinalResultCompareType.Equal).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line05, Constants.Fields.LineLoopConditionCompareValueType.Code, Constants.Translation.LLCCompareValueType.SetTableLocalizedString(), 11, ((int)ConfigurationLineLoopFinalResultCompareValueType.String).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line05, Constants.Fields.LineLoopConditionExecuteUf.Code, Constants.Translation.LLCExecuteUF.SetTableLocalizedString(), 50, ref metadataChanges);

            // Line06 fields are file exporter keys, each with a Text data field and a data type
            // that defaults to Sql.
            UserDefinedFields.AddAlphaRegular(Constants.Line06, Constants.Fields.FileExporterKey.Code, Constants.Translation.FEKey.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Line06, Constants.Fields.FileExporterData.Code, Constants.Translation.FEData.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddNumeric(Constants.Line06, Constants.Fields.FileExporterType.Code, Constants.Translation.FEType.SetTableLocalizedString(), 11, ((int)ConfigurationFileExporterDataTypes.Sql).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(Constants.Line07, Constants.Fields.Parameter.Code, Constants.Translation.Parameter.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Line07, Constants.Fields.Value.Code, Constants.Translation.Value.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Line07, Constants.Fields.ParameterValueRemarks.Code, Constants.Translation.Remarks.SetTableLocalizedString(), 254, ref metadataChanges);

            // Batch fields: remarks, active, show-in-form and logging flags, the batch SQL, the
            // users text, a one-character user setting defaulting to "0", and the function code to
            // run.
            UserDefinedFields.AddAlphaRegular(Constants.Batches, Constants.FieldBatchRemarks.Code, Constants.Translation.Remarks.SetTableLocalizedString(), 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Batches, Constants.FieldBatchActive.Code, Constants.Translation.UfActive.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Batches, Constants.FieldBatchShowInForm.Code, Constants.Translation.ShowInForm.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Batches, Constants.FieldBatchLogging.Code, Constants.Translation.UfLogging.SetTableLocalizedString(), 1, Constants.Yes, true, ref metadataChanges);
            UserDefinedFields.AddText(Constants.Batches, Constants.FieldBatchSql.Code, Constants.Translation.SQL.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddText(Constants.Batches, Constants.FieldBatchUsers.Code, Constants.Translation.Users.SetTableLocalizedString(), ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Batches, Constants.FieldBatchUserSettings.Code, Constants.Translation.Usersettings.SetTableLocalizedString(), 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Constants.Batches, Constants.FieldBatchUfCode.Code, Constants.Translation.UfId.SetTableLocalizedString(), 50, ref metadataChanges);
        }

        /// <summary>
        /// Registers three user-defined objects after the base setup: the functions master data
        /// object with its ten child tables, a schedule document object, and a batch master data
        /// object. The tables named here must already exist from SetupTables. The search field
        /// collections decide which columns the object's find dialog offers.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // The functions object can be searched by Code and Name, with captions from the shared
            // translations.
            var findColumns = new UserDefinedObjectsSearchFields
            {
                {"Code", SboTranslation.Code},
                {"Name", SboTranslation.Name}
            };

            // Pairs each line table with a second constant from the same numbered family, one pair
            // per child table, in Line01 to Line10 order.
            var childTables = new UserDefinedObjectsLines
            {
                {Constants.Line01, Constants.Aline01},
                {Constants.Line02, Constants.Aline02},
                {Constants.Line03, Constants.Aline03},
                {Constants.Line04, Constants.Aline04},
                {Constants.Line05, Constants.Aline05},
                {Constants.Line06, Constants.Aline06},
                {Constants.Line07, Constants.Aline07},
                {Constants.Line08, Constants.Aline08},
                {Constants.Line09, Constants.Aline09},
                {Constants.Line10, Constants.Aline10}
            };

            // The functions table name is used both as the object code and as the table name.
            UserDefinedObjects.AddMasterDataUdo(Constants.Functions, Constants.Translation.UniversalFunctions.SetTableLocalizedString(), Constants.Functions, false, true, false, findColumns, Constants.AFunctions, childTables, ref metadataChanges);

            // A document object is numbered, so schedules are searched by DocEntry and the name
            // field, with fixed English captions.
            var findSchedules = new UserDefinedObjectsSearchFields
            {
                { "DocEntry", "Number" },
                { "U_BOY_NAME", "Name" }
            };
            UserDefinedObjects.AddDocumentUdo("BOY_41_UFSCHEDULE", "UF Schedule", "BOY_41_UFSCHEDULES", false, false, true, false, false, findSchedules, ref metadataChanges);

            // Batches use the same Code and Name search as the functions object, but the batch
            // object is registered without child tables.
            var findColumnsBatches = new UserDefinedObjectsSearchFields
            {
                { "Code", SboTranslation.Code },
                { "Name", SboTranslation.Name }
            };
            UserDefinedObjects.AddMasterDataUdo("BOY_41_UFBATCH", "UF Batch", "BOY_41_UFBATCHES", false, true, false, findColumnsBatches, "ABOY_41_UFBATCHES", ref metadataChanges);
        }

        /// <summary>
        /// Loads the predefined macro data once the base setup data is in place.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            Functions.Macro.Scripter.Control.DataStore.LoadPredefined();
        }
        /// <summary>
        /// Adds the module's menu header and four entries after the base menus.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // When the client runs through browser access, no entries are created, and the forms
            // are not reachable from this menu.
            if (!Addon.IsBrowserAccess())
            {
                // The menu IDs added here are the same IDs that EventMenu switches on, so renaming
                // one means changing both places.
                var parent = AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_23_UFMH", Translation.UniversalFunction);
                parent.AddMenuItem("BOY_41_FUNCTIONS", Translation.UniversalFunctionConfiguration);
                parent.AddMenuItem("BOY_41_UFBATCH", Translation.UnversalFunctionBatchConfiguration);
                parent.AddMenuItem("BOY_41_UFBRUNNER", Translation.UniversalFunctionBatchRunner);
                parent.AddMenuItem("BOY_41_UFSCHEDULES", Translation.UniversalFunctionSchedules);
            }

        }
        /// <summary>
        /// Opens forms for the module's own menu IDs. The configuration and batch configuration
        /// forms open in the before-action phase. The schedule form opens in the after-action
        /// phase. Other menu IDs pass through without action in this override.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_41_FUNCTIONS":

                    // An empty code opens the configuration form without an existing record.
                    // SetupDebugDeadFormActions passes a real code when it reopens a form that was
                    // showing a record.
                    if (pVal.BeforeAction)
                        View.ConfigurationForm.OpenForm(string.Empty);
                    break;
                case "BOY_41_UFSCHEDULES":

                    // Only the after-action phase opens the schedule form, so it opens once per
                    // click rather than twice.
                    if (!pVal.BeforeAction)
                        View.ScheduleForm.OpenForm();
                    break;
                case "BOY_41_UFBATCH":
                    // The batch form follows the configuration form: it opens before the action,
                    // with an empty code.
                    if (pVal.BeforeAction)
                        View.BatchConfigurationForm.OpenForm(string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Declares which event types the host should deliver for which form types. It then adds
        /// the SQL report form types built from the stored configurations. Form type "9999"
        /// receives item pressed events only for item BOY_41_1. Form types "0" and "9999" receive
        /// form load events; EventItem depends on the form load for type "0".
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are added without a form restriction, so EventMenu receives the module's
            // menu IDs from any form.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);
            // Item pressed events are delivered for the module's printer, selection, wizard,
            // exporter, batch and SQL report helper forms, and for a single item on form type
            // "9999".
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                new B1EventFilterForm("BOY_41_PRINTER"),
                new B1EventFilterForm("BOY_41_SELECTUF"),
                new B1EventFilterForm("BOY_41_MAC_WIZ"),
                new B1EventFilterForm("BOY_41_IE"),
                new B1EventFilterForm("BOY_41_SQLFORWIZ"),
                new B1EventFilterForm("BOY_41_FE_TSF"),
                new B1EventFilterForm("BOY_41_FE_DFF"),
                new B1EventFilterForm("BOY_41_BATCCRFROM"),
                new B1EventFilterForm("BOY_41_SCHPREV"),
                new B1EventFilterForm("BOY_41_BATCHRSFROM"),
                new B1EventFilterForm("BOY_41_BCIE"),
                new B1EventFilterForm("BOY_41_SQLREPORTWS"),
                new B1EventFilterForm("BOY_41_SQLREPGRP"),
                new B1EventFilterForm("9999", new B1EventFilterItem("BOY_41_1")));

            // Matrix link presses are delivered for two forms only.
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED,
                new B1EventFilterForm("BOY_41_IRF"),
                new B1EventFilterForm("BOY_41_SQLFORWIZ"));

            // Plain clicks go to the selection, wizard, schedule preview, batch and exporter list
            // forms; double clicks go to two of these.
            EventFilter.Add(B1EventTypes.et_CLICK,
                new B1EventFilterForm("BOY_41_SELECTUF"),
                new B1EventFilterForm("BOY_41_SQLFORWIZ"),
                new B1EventFilterForm("BOY_41_SCHPREV"),
                new B1EventFilterForm("BOY_41_BATCHRSFROM"),
                new B1EventFilterForm("BOY_41_BATCCRFROM"),
                new B1EventFilterForm("BOY_41_FE_LSDF"));

            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK,
                new B1EventFilterForm("BOY_41_SELECTUF"),
                new B1EventFilterForm("BOY_41_PRINTER"));

            EventFilter.Add(B1EventTypes.et_COMBO_SELECT,
                new B1EventFilterForm("BOY_41_MAC_WIZ"),
                new B1EventFilterForm("BOY_41_SQLFORWIZ"),
                new B1EventFilterForm("BOY_41_FE_SDF"),
                new B1EventFilterForm("BOY_41_FE_LSDF"));

            // Resize, close and activate events are limited to the content creator and exporter
            // forms, and the chart form also receives close and right-click events.
            EventFilter.Add(B1EventTypes.et_FORM_RESIZE,
                new B1EventFilterForm("BOY_41_CVCFORM"),
                new B1EventFilterForm("BOY_41_FE_SDF"));

            EventFilter.Add(B1EventTypes.et_VALIDATE,
                new B1EventFilterForm("BOY_41_SQLFORWIZ"));

            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK,
                new B1EventFilterForm("BOY_41_SQLCHART"));

            EventFilter.Add(B1EventTypes.et_KEY_DOWN,
                new B1EventFilterForm("BOY_41_SELECTUF"),
                new B1EventFilterForm("BOY_41_MAC_WIZ"));

            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST,
                new B1EventFilterForm("BOY_41_SQLFORWIZ"),
                new B1EventFilterForm("BOY_41_SQLREPORTWS"));

            // Form load is watched for form types "0" and "9999".
            EventFilter.Add(B1EventTypes.et_FORM_LOAD,
                new B1EventFilterForm("0"),
                new B1EventFilterForm("9999"));

            EventFilter.Add(B1EventTypes.et_FORM_CLOSE,
                new B1EventFilterForm("BOY_41_FE_SDF"),
                new B1EventFilterForm("BOY_41_CVCFORM"),
                new B1EventFilterForm("BOY_41_SQLCHART"));

            EventFilter.Add(B1EventTypes.et_FORM_ACTIVATE,
                new B1EventFilterForm("BOY_41_FE_SDF"),
                new B1EventFilterForm("BOY_41_CVCFORM"));
            // Both lists are rebuilt on every call, starting with the base form type that has no
            // suffix.
            PossibleSqlReportFormTypes = new List<string> { "BOY_41_SQLREPORT" };
            PossibleSqlReportVarFormTypes = new List<string> { "BOY_41_SQLREPORTVAR" };
            // Only SQL report configurations with a non-empty suffix add form types. Reports
            // without a suffix run under the base types above. The list reflects the
            // configurations that ConfigurationController holds at the moment the filter is built.
            var allConfigs = ConfigurationController.GetConfigurationsOfType((int)Constants.FunctionTypes.SqlReport).Values.Where(x => !String.IsNullOrEmpty(x.SqlReport.FormTypeSuffix)).ToList();
            // For example, a configuration with suffix "INV" adds "BOY_41_SQLREPORT_INV" here and
            // "BOY_41_SQLREPORTVAR_INV" on the next line.
            PossibleSqlReportFormTypes.AddRange(allConfigs.Select(x => "BOY_41_SQLREPORT_" + x.SqlReport.FormTypeSuffix));
            PossibleSqlReportVarFormTypes.AddRange(allConfigs.Select(x => "BOY_41_SQLREPORTVAR_" + x.SqlReport.FormTypeSuffix));

            // One filter form per report form type. The same array is passed for seven event
            // types, so report forms receive the same set of events as each other.
            var allTheArrays = PossibleSqlReportFormTypes.Select(
                x => new B1EventFilterForm(x)).ToArray();                        

            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, allTheArrays);
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED, allTheArrays);
            EventFilter.Add(B1EventTypes.et_CLICK, allTheArrays);
            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, allTheArrays);
            EventFilter.Add(B1EventTypes.et_FORM_RESIZE, allTheArrays);
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, allTheArrays);
            EventFilter.Add(B1EventTypes.et_KEY_DOWN, allTheArrays);

            // Variable forms only need item pressed, right-click and choose-from-list events.
            var allTheVarArrays = PossibleSqlReportVarFormTypes.Select(
                x => new B1EventFilterForm(x)).ToArray();
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, allTheVarArrays);
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, allTheVarArrays);
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, allTheVarArrays);            

            return EventFilter;
        }

        /// <summary>
        /// Runs a function from an item event. The event row is passed in both row slots of
        /// CommonEventObject. After execution the bubble flag is copied back, so a function that
        /// clears it cancels the host's event.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1ItemEvent pVal, B1Form eventForm, string universalFunctionToActivate)
        {
            // The function code is given both to the argument object and to
            // ExecuteUniversalFunction, so both must name the same function.
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(pVal.BubbleEvent, pVal.Row, pVal.Row, pVal.FormTypeEx, null, pVal.RawEventInfo),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);
            pVal.BubbleEvent = args.CommonEvent.BubbleEvent;
        }

        /// <summary>
        /// Form data events carry no row, so -1 fills both row slots, and the object key of the
        /// affected record is passed instead.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1FormDataEvent pVal, B1Form eventForm, string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(pVal.BubbleEvent, -1, -1, pVal.FormTypeEx, pVal.ObjectKey, pVal.RawEventInfo),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);
            pVal.BubbleEvent = args.CommonEvent.BubbleEvent;
        }

        /// <summary>
        /// Menu events carry no form type of their own, so the form type is read from eventForm,
        /// which therefore must not be null in this overload.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1MenuEvent pVal, B1Form eventForm, string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(pVal.BubbleEvent, -1, -1, eventForm.TypeEx, null, pVal.RawEventInfo),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);
            pVal.BubbleEvent = args.CommonEvent.BubbleEvent;
        }

        /// <summary>
        /// Runs a function without a host event. The bubble flag starts as true and there is no raw
        /// event information. Nothing is copied back, because there is no event to cancel.
        /// </summary>
        public static void ActivateUniversalFunction(AddonData addonData, B1Form eventForm, string universalFunctionToActivate)
        {
            IFunctionActivationArguments args = new FunctionActivationArguments(universalFunctionToActivate)
            {
                AddOnData = addonData,
                CommonEvent = new CommonEventObject(true, -1, -1, eventForm.TypeEx, null, null),
                CurrentForm = eventForm
            };

            ExecuteUniversalFunction(universalFunctionToActivate, args);
        }

        /// <summary>
        /// Resolves the stored type of the named function and creates a new instance of the
        /// matching function class for every call. Codes 1 to 12 each have one branch; the checks
        /// are not in numeric order, but every code is distinct, so the order does not affect the
        /// result. A type that matches no code shows a message box naming the requested code. Only
        /// SqlErrorException is caught; any other exception leaves this method.
        /// </summary>
        public static void ExecuteUniversalFunction(string universalFunctionToActivate, IFunctionActivationArguments args)
        {
            try
            {
                // The type comes back as the padded string stored with the configuration. Each
                // comparison below pads its code the same way, so "00000006" selects the macro
                // function.
                var functionType = UniversalFunctionController.GetUniversalFunctionType(universalFunctionToActivate);

                // Code 1 is the must-have-value function; the next branches handle message (2),
                // external launcher (5) and SQL report (3).
                if (functionType == GetPaneLevelAsString(1))
                    new Functions.MustHaveValue.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(2))
                    new Functions.Message.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(5))
                    new Functions.ExternalLauncher.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(3))
                    new SqlReportFunction().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(4))
                    new Functions.ContentCreator.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(6))
                    new Functions.Macro.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(7))
                    new Functions.CrystalReport.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(8))
                    new Functions.DynamicCode.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(9))
                    new Functions.LineLoop.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(10))
                    new Functions.FileExporter.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(11))
                    new Functions.FileImporter.Function().ActivateFunction(args);
                else if (functionType == GetPaneLevelAsString(12))
                    new Functions.Dashboard.Function().ActivateFunction(args);
                else
                    Notification.MessageBox(Translation.UniversalFunctionWithCode + ": " + universalFunctionToActivate + " " + Translation.WasEitherNotFoundOrHadAUnknownFunctionType);
            }
            catch (SqlErrorException ex)
            {
                // SQL errors from any function type end here and are shown in the SQL error form
                // instead of propagating to the event handler.
                SqlErrorForm.OpenForm(ex);
            }
        }

        /// <summary>
        /// Maps a padded type code to its translated display name, using the same code-to-type
        /// pairs as ExecuteUniversalFunction.
        /// </summary>
        public static string GetFunctionNameFromFunctionType(string type)
        {
            if (type == GetPaneLevelAsString(1))
                return Translation.MustHaveSpecificValue;
            if (type == GetPaneLevelAsString(2))
                return SboTranslation.Message;
            if (type == GetPaneLevelAsString(5))
                return Translation.ExternalLauncher;
            if (type == GetPaneLevelAsString(3))
                return Translation.SqlReport;
            if (type == GetPaneLevelAsString(4))
                return Translation.ContentCreator;
            if (type == GetPaneLevelAsString(6))
                return Translation.Macro;
            if (type == GetPaneLevelAsString(7))
                return SboTranslation.CrystalReport;
            if (type == GetPaneLevelAsString(8))
                return Translation.DynamicCode;
            if (type == GetPaneLevelAsString(9))
                return Translation.LineLoop;
            if (type == GetPaneLevelAsString(10))
                return Translation.FileExporter;
            if (type == GetPaneLevelAsString(11))
                return Translation.FileImporter;
            if (type == GetPaneLevelAsString(12))
                return Translation.Dashboard;

            // Any other input, including an unpadded "3" or code 0, returns an empty string rather
            // than null.
            return string.Empty;
        }

        /// <summary>
        /// Turns a type number into the eight-character zero-padded text used for stored function
        /// types. For example, 3 becomes "00000003" and 12 becomes "00000012". A number that
        /// already has eight or more digits, such as 123456789, is returned without padding. The
        /// invariant culture keeps the digits free of any locale formatting.
        /// </summary>
        public static string GetPaneLevelAsString(int panelevel)
        {
            var paneLevel = panelevel.ToString(CultureInfo.InvariantCulture);

            while (paneLevel.Length < 8)
                paneLevel = "0" + paneLevel;

            return paneLevel;
        }

        /// <summary>
        /// Replaces five placeholders, matched case-insensitively, with the static results held by
        /// this class. Text without any placeholder is returned unchanged. The invariant flag only
        /// affects the two number placeholders. A null value is not accepted: Regex.IsMatch throws
        /// ArgumentNullException for null input. For example, "$[llresult.number]" with 2.5 and
        /// invariant set to true gives "2.5".
        /// </summary>
        public static string ReplaceSpecialKeywords(string value, bool invariant)
        {
            // Each IsMatch check only skips the Replace call when the placeholder is absent; every
            // placeholder is handled independently, in a fixed order.
            if (Regex.IsMatch(value, @"\$\[LLRESULT.STRING\]", RegexOptions.IgnoreCase))
                value = Regex.Replace(value, @"\$\[LLRESULT.STRING\]", LineLoopResultAsString, RegexOptions.IgnoreCase);

            if (Regex.IsMatch(value, @"\$\[LLRESULT.NUMBER\]", RegexOptions.IgnoreCase))
            {
                // With invariant set to false, the current culture decides the decimal separator,
                // so 2.5 can become "2,5".
                var lineLoopNumber = invariant ? LineLoopResultAsDouble.ToString(CultureInfo.InvariantCulture) : LineLoopResultAsDouble.ToString();
                value = Regex.Replace(value, @"\$\[LLRESULT.NUMBER\]", lineLoopNumber, RegexOptions.IgnoreCase);
            }

            // The search text is replaced with an empty string when it has never been set.
            if (Regex.IsMatch(value, @"\$\[B1SRESULT.STRING\]", RegexOptions.IgnoreCase))
                value = Regex.Replace(value, @"\$\[B1SRESULT.STRING\]", B1SearchLoopResultAsString ?? String.Empty, RegexOptions.IgnoreCase);

            if (Regex.IsMatch(value, @"\$\[B1SRESULT.NUMBER\]", RegexOptions.IgnoreCase))
            {
                var searchNumber = Convert.ToDouble(B1SearchLoopResultAsString);
                var searchNumberText = invariant ? searchNumber.ToString(CultureInfo.InvariantCulture) : searchNumber.ToString();
                value = Regex.Replace(value, @"\$\[B1SRESULT.NUMBER\]", searchNumberText, RegexOptions.IgnoreCase);
            }

            // The Crystal report key falls back to an empty string in the same way as the search
            // text.
            if (Regex.IsMatch(value, @"\$\[CRYSTAL_KEY\]", RegexOptions.IgnoreCase))
                value = Regex.Replace(value, @"\$\[CRYSTAL_KEY\]", CrystalGoldenArrowKey ?? String.Empty, RegexOptions.IgnoreCase);

            return value;
        }

        /// <summary>
        /// After the base handling, picks out the loading of forms of type "0" and passes each one
        /// to the macro auto-press controller.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "0" && pVal.IsFormLoading())
            {
                try
                {
                    // Exceptions from the controller are caught here, so a failure does not leave
                    // this event handler.
                    Functions.Macro.Control.AutoPressNextPopupController.HandleEvent(eventForm);
                }
                catch (Exception ex)
                {
                    // The translated text is used as a composite format string. It is filled with
                    // the whole exception for the log and with only the message for the status
                    // bar.
                    var errorMessage = Translation.ErrorAutoPressingNextPopup;
                    Log.WriteDefaultLogEntry(string.Format(errorMessage, ex), LogEntryType.Error);
                    Notification.StatusbarError(string.Format(errorMessage, ex.Message));
                }
            }
        }

        /// <summary>
        /// Runs the base upgrade first, then one-time data migrations whose threshold version
        /// AddonVersionController.ShouldDoUpgradeLogic selects for the previous and running
        /// versions. The steps run in ascending threshold order. The 2015.0.3 pair is skipped on
        /// HANA connections.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            // The 5.2 step copies three alphanumeric fields into their text counterparts.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
                MigrateAlphaRegularDataToTextFields();

            // The 5.3 step moves external launcher arguments; the 2014 steps handle the copy count
            // and line loop final results.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 3, 0, 0)))
                MigrateUniversalFunctionExternalLauncherArgsToText();

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2014, 0, 1, 0)))
                MigrateNumberOfCopiesField();

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2014, 1, 0, 0)))
                MigrateLineLoopFinalResultValue();

            // These two steps read from external sources and write into internal storage. Both
            // depend on the threshold and on the connection not being HANA.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 3, 0)) && !Addon.IsHanaConnection)
            {
                MigrateUffiCodeFromVelreVikToInternalStorage();
                MigrateExternalUfSchedulesToInternalDatabase();
            }

            // Later steps remap high pane levels, copy the launcher file field, and give older
            // schedules a type.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 8, 0)))
                MigrateOver1000Panelevels();

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2016, 1, 0, 0)))
                MigrateUniversalFunctionExternalLauncherProgram();

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2017, 0, 1, 0)))
                MigrateSetDefaultValueOnOldSchedules();
        }

        /// <summary>
        /// Gives every returned schedule that still holds the enum's default value, whose
        /// underlying value is 0, the Batch type, and writes it back through the UDO layer.
        /// Schedules that already have a type are left as they are.
        /// </summary>
        private static void MigrateSetDefaultValueOnOldSchedules()
        {
            foreach (var schedule in UniversalFunctionScheduleController.GetSchedulesThereNeedUfType())
            {
                // default(ScheduleTypes) is the enum member with value 0, whatever its name.
                if (schedule.UniversalFunctionScheduleType == default(ScheduleTypes))
                {
                    schedule.UniversalFunctionScheduleType = ScheduleTypes.Batch;
                    B1UserObject.UpdateUdoEntry(schedule);
                }
            }
        }

        /// <summary>
        /// Copies the old file field into the extended file field where the extended field is empty
        /// or null. This happens only if the old field still exists, so running the step again does
        /// not overwrite values set since. LIKE '' without a wildcard matches only an empty string.
        /// </summary>
        private void MigrateUniversalFunctionExternalLauncherProgram()
        {
            if (UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_FILE"))
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE (U_{1} LIKE '' OR U_{1} IS NULL)", "BOY_41_FUNCTIONS", "BOY_FILEEX", "BOY_FILE"));
        }

        /// <summary>
        /// Moves pane levels 1000 to 1009 down to 100 to 109 in macro text and in the line table's
        /// pane columns. This happens only when both checks below are true. Any exception is logged
        /// as a warning and not rethrown, so the remaining upgrade steps still run.
        /// </summary>
        private void MigrateOver1000Panelevels()
        {
            try
            {
                var configs = ConfigurationController.GetConfigurations();

                // True when some macro consists exactly of one Panelevel call with a level from
                // 1000 to 1010. Configurations without a macro give false.
                var macroWithOver1000 = configs.Values.Any(x =>
                {
                    if (x.Macro != null)
                    {
                        if (x.Macro.Macro == "Panelevel(1000);" ||
                            x.Macro.Macro == "Panelevel(1001);" ||
                            x.Macro.Macro == "Panelevel(1002);" ||
                            x.Macro.Macro == "Panelevel(1003);" ||
                            x.Macro.Macro == "Panelevel(1004);" ||
                            x.Macro.Macro == "Panelevel(1005);" ||
                            x.Macro.Macro == "Panelevel(1006);" ||
                            x.Macro.Macro == "Panelevel(1007);" ||
                            x.Macro.Macro == "Panelevel(1008);" ||
                            x.Macro.Macro == "Panelevel(1009);" ||
                            x.Macro.Macro == "Panelevel(1010);"

                        )
                            return
                                x.Macro.Macro != "Panelevel(100);" ||
                                x.Macro.Macro != "Panelevel(101);" ||
                                x.Macro.Macro != "Panelevel(102);" ||
                                x.Macro.Macro != "Panelevel(103);" ||
                                x.Macro.Macro != "Panelevel(104);" ||
                                x.Macro.Macro != "Panelevel(105);" ||
                                x.Macro.Macro != "Panelevel(106);" ||
                                x.Macro.Macro != "Panelevel(107);" ||
                                x.Macro.Macro != "Panelevel(108);" ||
                                x.Macro.Macro != "Panelevel(109);" ||
                                x.Macro.Macro != "Panelevel(110);";
                    }
                    return false;
                });

                // True when some content creator has a line with a pane above 999, and none of its
                // lines uses panes 100 to 110 in either column, so that low range is still free
                // for the move.
                var cvcWithOver1000 = configs.Values.Any(x =>
                {
                    if (x.ContentCreator != null)
                    {
                        if (x.ContentCreator.Lines.Any(y => y.FromPane > 999 || y.ToPane > 999))
                        {
                            return
                                !x.ContentCreator.Lines.Any(
                                    y =>
                                        y.FromPane == 100 ||
                                        y.ToPane == 100 ||
                                        y.FromPane == 101 ||
                                        y.ToPane == 101 ||
                                        y.FromPane == 102 ||
                                        y.ToPane == 102 ||
                                        y.FromPane == 103 ||
                                        y.ToPane == 103 ||
                                        y.FromPane == 104 ||
                                        y.ToPane == 104 ||
                                        y.FromPane == 105 ||
                                        y.ToPane == 105 ||
                                        y.FromPane == 106 ||
                                        y.ToPane == 106 ||
                                        y.FromPane == 107 ||
                                        y.ToPane == 107 ||
                                        y.FromPane == 108 ||
                                        y.ToPane == 108 ||
                                        y.FromPane == 109 ||
                                        y.ToPane == 109 ||
                                        y.FromPane == 110 ||
                                        y.ToPane == 110
                                );
                        }
                    }

                    return false;
                });

                // Both conditions must hold. A database with only one kind of high pane level is
                // left unchanged.
                if (macroWithOver1000 && cvcWithOver1000)
                {
                    // One data layer instance is taken for all thirty updates instead of the
                    // static DataLayer used by the other migrations.
                    var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();

                    int from1000 = 1000;
                    int to100 = 100;

                    // Ten passes map 1000 to 100 up to 1009 to 109. Each pass updates the exact
                    // macro text and the from and to pane columns of the line table. For example,
                    // the fourth pass turns "Panelevel(1003);" into "Panelevel(103);".
                    for (int i = 0; i < 10; i++)
                    {
                        dataLayerInstance.ExecuteCommand(String.Concat("UPDATE [@BOY_41_FUNCTIONS] SET U_BOY_MCRO = 'Panelevel(", to100, ");' WHERE U_BOY_MCRO LIKE 'Panelevel(", from1000, ");'"));
                        dataLayerInstance.ExecuteCommand(String.Concat("UPDATE [@BOY_41_FUNC_L02] SET U_BOY_FPN = ", to100, " WHERE U_BOY_FPN = ", from1000));
                        dataLayerInstance.ExecuteCommand(String.Concat("UPDATE [@BOY_41_FUNC_L02] SET U_BOY_TPN = ", to100, " WHERE U_BOY_TPN = ", from1000));
                        from1000 = from1000 + 1;
                        to100 = to100 + 1;
                    }
                    // Reloads the configuration cache so that the in-memory configurations read
                    // above are replaced by the rewritten rows.
                    ConfigurationController.Refresh();
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes into the warning, and the method then returns
                // normally.
                Log.WriteDefaultLogEntry("Could not migrate 1000 panelevel issue: " + ex, LogEntryType.Warning);
            }

        }
        /// <summary>
        /// Copies the line loop final result value into its extended field where that field is
        /// empty or null, and only if the old field exists.
        /// </summary>
        private void MigrateLineLoopFinalResultValue()
        {
            if (UserDefinedFields.ExistField("BOY_41_FUNC_L04", "BOY_LL_FRV"))
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE (U_{1} LIKE '' OR U_{1} IS NULL)", "BOY_41_FUNC_L04", "BOY_LL_FRVEX", "BOY_LL_FRV"));
        }
        /// <summary>
        /// Copies copy counts into the text field, cast to NVARCHAR(100), on every row, without the
        /// empty-target condition the other copies use. This runs only when the old field exists
        /// and the connection is not HANA.
        /// </summary>
        private static void MigrateNumberOfCopiesField()
        {
            if (UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_CRNUMCP") && !Addon.IsHanaConnection)
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = CAST(U_{2} AS NVARCHAR(100))", "BOY_41_FUNCTIONS", "BOY_CRNUMCPEX", "BOY_CRNUMCP"));
        }

        /// <summary>
        /// Copies external launcher arguments into the extended arguments field where that field is
        /// empty or null, if the old field exists.
        /// </summary>
        private void MigrateUniversalFunctionExternalLauncherArgsToText()
        {
            if (UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_ARGS"))
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE (U_{1} LIKE '' OR U_{1} IS NULL)", "BOY_41_FUNCTIONS", "BOY_ARGSEX", "BOY_ARGS"));
        }

        /// <summary>
        /// Copies three alphanumeric fields into their text counterparts (variables, format and
        /// select target) where the target is empty or null. Each copy is guarded by its own
        /// existence check, so a missing old field skips only that copy.
        /// </summary>
        private static void MigrateAlphaRegularDataToTextFields()
        {
            #region SQL Var
            if (UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_SQLVAR"))
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE (U_{1} LIKE '' OR U_{1} IS NULL)", "BOY_41_FUNCTIONS", "BOY_SQLVAREX", "BOY_SQLVAR"));
            #endregion
            #region Format
            if (UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_FOR"))
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE (U_{1} LIKE '' OR U_{1} IS NULL)", "BOY_41_FUNCTIONS", "BOY_FOREX", "BOY_FOR"));
            #endregion
            #region Select Target
            if (UserDefinedFields.ExistField("BOY_41_FUNCTIONS", "BOY_SSDT"))
                DataLayer.ExecuteCommand(String.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE (U_{1} LIKE '' OR U_{1} IS NULL)", "BOY_41_FUNCTIONS", "BOY_SSDTEX", "BOY_SSDT"));
            #endregion
        }

        /// <summary>
        /// For each file importer configuration, reads the code stored externally under its GUID
        /// and writes it into ExtendedDataStore under the same key. If there are no file importer
        /// configurations, the external connection is never tried. If the store cannot be reached,
        /// a message box asks for manual migration and nothing is copied.
        /// </summary>
        private static void MigrateUffiCodeFromVelreVikToInternalStorage()
        {
            var configs = ConfigurationController.GetConfigurations().Values.Where(x => x.FileImporter != null).ToList();
            if (configs.Count > 0)
            {
                if (ExtendedStorageController.CanConnect())
                {
                    var storage = new ExtendedDataStore();                 
                    foreach (var config in configs)
                    {
                        var uffiCode = config.FileImporter.GuidOfCSharpCode;
                        // A null result means no external code exists for this GUID; that
                        // configuration is skipped and the loop goes on.
                        var existingCode = ExtendedStorageController.GetExtendedStorageByKey(uffiCode);

                        if (existingCode != null)
                            storage.AddOrUpdateData(uffiCode, existingCode.Value);
                    }
                }
                else
                {
                    Notification.MessageBox("Could not migrate UFFI configurations to internal storage as connection to VELREVIK was not possible. You need to migrate manually");
                }
            }
        }

        /// <summary>
        /// For each UF schedule, looks up the external schedule by its configuration ID and the
        /// current company database. When one is found, it is rebuilt field by field as a
        /// RecurringSchedule and stored through AddOrUpdate. Schedules without an external entry
        /// are skipped. If the external connection fails, a message box asks for manual migration.
        /// </summary>
        private static void MigrateExternalUfSchedulesToInternalDatabase()
        {
            var ufSchedules = UniversalFunctionScheduleController.GetSchedules();
            if (ufSchedules.Count > 0)
            {
                if (ScheduleController.CanConnect())
                {
                    var recurringScheduleController = new RecurringScheduleController();
                    foreach (var schedule in ufSchedules)
                    {
                        var existingSchedule = ScheduleController.GetSchedule(schedule.ConfigurationId, SBO.DI.Connection.SboCompany.CompanyDB);
                        if (existingSchedule != null)
                        {
                            // Every field is taken from the external schedule, including the
                            // configuration ID, so the internal entry keeps the same key as the
                            // external one.
                            var newSchedule = new RecurringSchedule(existingSchedule.ConfigurationId, existingSchedule.Name, existingSchedule.ComponentName,
                                                                    existingSchedule.ServerPath, existingSchedule.DayInMonth, existingSchedule.Interval,
                                                                    existingSchedule.RecuringType, existingSchedule.EndType, existingSchedule.Monday,
                                                                    existingSchedule.Tuesday, existingSchedule.Wednesday, existingSchedule.Thursday,
                                                                    existingSchedule.Friday, existingSchedule.Saturday, existingSchedule.Sunday,
                                                                    existingSchedule.StartDate, existingSchedule.EndDate, existingSchedule.SuccessEmail,
                                                                    existingSchedule.ErrorEmail, existingSchedule.KillIfNotFinished, existingSchedule.RetryCountBeforeKill);

                            recurringScheduleController.AddOrUpdate(newSchedule);
                        }
                    }
                }
                else
                {
                    Notification.MessageBox("Could not migrate UF Schedule configurations to internal storage as connection to VELREVIK was not possible. You need to migrate manually");
                }
            }
        }

        /// <summary>
        /// Builds help entries for the configuration form and the batch configuration form. Each
        /// HelpButtonItem ties an item identifier on that form to a caption and a text assembled
        /// with StringBuilder. Some items also pass a link and a bitmap name; others pass empty
        /// strings or leave them out. The method returns only these two entries.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // Entries are keyed by the form types of the configuration form and the batch
            // configuration form; the items below are added to one of the two.
            var hbLogic = new HelpButtonEntry("BOY_41_Config");
            var hbLogicBatch = new HelpButtonEntry("BOY_41_BATCHCFFORM");

            #region SQL Format Help

            // StringBuilder(0) starts with zero capacity and grows as text is appended; the
            // resulting text is the same as with the default constructor.
            var sqlFormatFieldHb = new StringBuilder(0);
            sqlFormatFieldHb.Append("When you run the SQL Report, you will get a report with all data shown in plain text, left-justified. Using the Formatfield, you have the option to make minor changes to the design.");
            sqlFormatFieldHb.AppendLine();
            sqlFormatFieldHb.AppendLine();
            sqlFormatFieldHb.Append("The syntax of the format field is: COLNUM[SETTING1|SETTING2|..];COLNUM...");
            sqlFormatFieldHb.AppendLine();
            sqlFormatFieldHb.AppendLine();
            sqlFormatFieldHb.Append("Example1: 1[OINV];2[OCRD] = Column 1 is a invoice no and needs a golden arrow. By indication, OINV (Table of the Invoice) the orange button is added. Column 2 is a Business Partner so to get the golden arrow so similar to col 1 we indicate OCRD to get the arrow");
            sqlFormatFieldHb.AppendLine();
            sqlFormatFieldHb.AppendLine();
            sqlFormatFieldHb.Append("Example2: 3[RIGHT|SUM] does two things (RIGHT tells the right justify the Balance (Column 3) and SUM tells to add an additional row that sum the values of the column)");

            // The first argument names the item on the configuration form that shows this help;
            // the last two are a link and a bitmap file name.
            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_131", "SQL Report > Format", sqlFormatFieldHb.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions", "help_universal_function_sql_report_format.bmp"));

            #endregion SQL Format Help

            #region Select Data Target
            var sqlSelectTargetHb = new StringBuilder();
            sqlSelectTargetHb.Append("This gives you the option to turn your SQL report into an advanced selection-window and send data back to the window that opened it.If your target is a matrix and you select multiple lines, they will all be send to the matrix. ");
            sqlSelectTargetHb.AppendLine();
            sqlSelectTargetHb.AppendLine();
            sqlSelectTargetHb.Append("The values sent back are based on the order of the columns. If you as example have an itemcode in column 1 and a target of $[$38.1.0] the itemcode will be transferred to the item column");
            sqlSelectTargetHb.AppendLine();
            sqlSelectTargetHb.AppendLine();
            sqlSelectTargetHb.Append("It is also possible to select multiple columns by specifying multiple targets separated by a “;”. If you as an example have a SQL result with a itemcode in column 1 and a price in column 2 you could specify the following Select-target: $[$38.1.0];$[$38.14.CURRENCY]. This will result in the itemcode going to column 1 (itemcode) and the price going to column 14 (unitprice).");
            sqlSelectTargetHb.AppendLine();
            sqlSelectTargetHb.AppendLine();
            sqlSelectTargetHb.Append("If you have a column that you do not wish to transfer then simply add a “;” In the above example if you had an Itemname between the itemcode and the price you Select-target should be $[$38.1.0];;$[$38.14.CURRENCY]");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_87", "SQL Report > Select Data Target", sqlSelectTargetHb.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions", "help_universal_function_sql_select_data_target.bmp"));

            #endregion Select Data Target

            #region SQL Vars
            var sqlVarsHb = new StringBuilder();
            sqlVarsHb.AppendLine("Here you have the option to define up to 5 SQL Variables ([%0], [%1], [%2], [%3] and [%4]). Compared to Formatted Searches we need to have defined the variables type and description.");
            sqlVarsHb.AppendLine();
            sqlVarsHb.AppendLine("This is done by using the following syntax for each of the 5 variables:");
            sqlVarsHb.AppendLine();
            sqlVarsHb.AppendLine("%<id>[<type>|<description>];");
            sqlVarsHb.AppendLine();
            sqlVarsHb.AppendLine("The following types are possible");
            sqlVarsHb.AppendLine("- STRING (as above)");
            sqlVarsHb.AppendLine("- INTEGER (treat as a whole number)");
            sqlVarsHb.AppendLine("- NUMBER (treat as a number with decimals)");
            sqlVarsHb.AppendLine("- DATE (treat as a Date)");
            sqlVarsHb.AppendLine("- A tablename to a choose from list (Example: OCRD to select Business Partners)"); 

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_132", "SQL Report > SQL Variables", sqlVarsHb.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions", "help_universal_function_sql_report_sql_vars.bmp"));

            #endregion SQL Vars

            #region Collapse Level

            var sqlCollapse = new StringBuilder();
            sqlCollapse.AppendLine("The SQL Report has the option to create collapsible reports. ");
            sqlCollapse.AppendLine();
            sqlCollapse.AppendLine("Setting the collapse level is indicated by a number (Set Collapse level to 1 equals that column 1 is collapse-able and so on.");
            sqlCollapse.AppendLine();
            sqlCollapse.AppendLine("Please note that collaps level always need to start at the first column and can't skip columns (Technical limitation)");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_20", "SQL Report > Collapse Level", sqlCollapse.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions", "help_universal_function_sql_report_collapse_level.bmp"));

            #endregion

            #region Formtype Suffix
            var sqlSuffixHb = new StringBuilder();
            sqlSuffixHb.AppendLine("This field can be used to ensure unique formtypes for each SQL Report");
            sqlSuffixHb.AppendLine();
            sqlSuffixHb.AppendLine("This allow you to add unique function buttons and other settings per report (or a group of reports if you give them same suffix)");
            sqlSuffixHb.AppendLine();
            sqlSuffixHb.AppendLine("It is recommended to always have a suffix but for legacy reasons you can leave it blank");
            sqlSuffixHb.AppendLine();
            sqlSuffixHb.AppendLine("NB: Suffix will suggest the same as your code but due to people that wish to group reports and technical reason the prefix can max be 6 chars so if you write a code that is over 6 chars it will not reflect on the suffix");
            sqlSuffixHb.AppendLine();
            sqlSuffixHb.AppendLine("NB: If you need to add additional authorizations to an SQL was you can only have a 1 char suffix (else the total formtype goes beyound 20 chars. The limit for the actual report is 4 chars)");

            // This item passes empty strings for both the link and the image.
            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_SR_E1", "SQL Report > Formtype Suffix", sqlSuffixHb.ToString(), "", ""));
            #endregion

            #region CR Source
            var crSourceHb = new StringBuilder();
            crSourceHb.AppendLine("Here you can define what data source the crystal report is using when launching. A Crystal Report as default have a data source attached to it within the report-files, and choosing the option \"As in report\" will let the report know that it should use the source as it was designed. In scenarios where you use the report in multiple database or if it is not designed on location you can choose the \"This database\". Doing this will cause B1 Print and Delivery, to on the fly, tell the report that it should use the currently logged in database instead of the data source embedded into the report.");
            crSourceHb.AppendLine();
            crSourceHb.AppendLine("Customer connection - If you select 'Custom connection' as the connection type you can specify an alternative connection method using the '- Define new - ' option. This allows you to connect to a different database system.");
            crSourceHb.AppendLine();
            crSourceHb.AppendLine("If you have problem with “This database” you can try the “This database Compatible Connection”. This will force the Crystal Report to use predefined value that should work on every system.");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_233", "Crystal Report > Source", crSourceHb.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions", ""));
            #endregion

            #region Macro Debug Mode
            var macroDebug = new StringBuilder();
            macroDebug.Append("Enabling debug mode will attach a debugger when the macro is about to be executed.");
            macroDebug.AppendLine();
            macroDebug.AppendLine();
            macroDebug.Append("The debugger enables you to step trough the macro lines and check if they behave as expected.");
            macroDebug.AppendLine();
            macroDebug.AppendLine();
            macroDebug.Append("Debug mode should only be enabled when trying to locate bugs or check that the macro behaves as expected.");

            // Not every item identifier has the BOY_ prefix; this one and the file type item use
            // bare numbers, which must match the item identifiers on the form.
            hbLogic.HelpButtonItems.Add(new HelpButtonItem("163", "Macro > Debug", macroDebug.ToString(), "", "help_universal_function_macro_debug.bmp"));
            #endregion

            #region CVC Render Mode
            var cvcRenderMode = new StringBuilder();
            cvcRenderMode.AppendLine("This option determines how the B1UP should apply the configuration to the window affected.");
            cvcRenderMode.AppendLine();
            cvcRenderMode.AppendLine("XML");
            cvcRenderMode.AppendLine("This is the recommended render mode as it is significantly faster than the code. Drawback of it is that should there be any misconfigurations, it will not give very specific errors.");
            cvcRenderMode.AppendLine();
            cvcRenderMode.AppendLine("Code");
            cvcRenderMode.AppendLine("This mode is the legacy mode of adding items. It is slower than XML Mode but is great during debugging of a configuration. You should only really change to Code mode if you experience problems in XML Mode.");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_156", "Render Mode", cvcRenderMode.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions"));
            #endregion

            #region UFFE Export Method
            var uffeExporttype = new StringBuilder();
            uffeExporttype.AppendLine("The single export type give you the option to export a single document.");
            uffeExporttype.AppendLine();
            uffeExporttype.AppendLine("The batch export type allows you to export formats that need some header and footer data and multiple documents in between.");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_188", "Export type", uffeExporttype.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions"));
            #endregion

            #region UFFE File Type
            var uffeFileType = new StringBuilder();
            uffeFileType.AppendLine("The file type defines how UFFE should handle inserting keys into the template.");
            uffeFileType.AppendLine();
            uffeFileType.AppendLine("XML");
            uffeFileType.AppendLine("If XML is selected UFFE will XML encode all characters before inserting them into the template. This is done to make sure that valid XML is created.");
            uffeFileType.AppendLine();
            uffeFileType.AppendLine("Custom");
            uffeFileType.AppendLine("If custom is selected UFFE will not do any character manipulation like with XML.");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("180", "File type", uffeFileType.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions"));
            #endregion

            #region Encoding
            var uffeEncoding = new StringBuilder();
            uffeEncoding.AppendLine("The encoding defines what encoding UFFE should use when saving a file.");
            uffeEncoding.AppendLine();
            uffeEncoding.AppendLine("UFFE supports all the C# file enodings and should cover all languages.");

            hbLogic.HelpButtonItems.Add(new HelpButtonItem("BOY_187", "Encoding", uffeEncoding.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions"));
            #endregion

            #region Batch help
            var selectUFBatch = new StringBuilder();
            selectUFBatch.AppendLine("Here you select the UF that the batch config need to run");
            selectUFBatch.AppendLine("NB: Only the following UF-Types are supported by the Batch UF System");
            selectUFBatch.AppendLine("- File exporter (UFFE)");
            selectUFBatch.AppendLine("- File importer (UFFI)");
            // The only item on the batch entry explains which function types the batch system
            // accepts.
            hbLogicBatch.HelpButtonItems.Add(new HelpButtonItem("BOY_E6", "SELECT UF", selectUFBatch.ToString(), "http://www.vendor.example/Link/ELearning/UniversalFunctions"));

            #endregion

            // Returns the two entries; items added to any other HelpButtonEntry would not be
            // registered.
            return new List<HelpButtonEntry> { hbLogic, hbLogicBatch };
        }

        /// <summary>
        /// Registers the SQL report cockpit widget only when LegacySupportForCockpit is set, after
        /// the base widgets.
        /// </summary>
        public override void SetupWidgets()
        {
            base.SetupWidgets();

            if (LegacySupportForCockpit)
            {
                // The bitmap path is built by plain concatenation with a backslash, relative to
                // the add-on resource folder.
                var widgetPath = AddonData.GetAddonResourceFolder() + "\\sql_report_widget_add.bmp";
                WidgetRegistrator.RegisterWidget(Translation.SqlReport, "BOY_41_WID_SQL", SAPbouiCOM.CockpitColumns.ThreeQuarter, SAPbouiCOM.CockpitRows.Half, widgetPath, "B1 Usability Package Widgets");
            }
        }

        /// <summary>
        /// Gives the debug tools a way to reopen the configuration and schedule forms after they
        /// are found in a dead state.
        /// </summary>
        public override List<DeadFormAction> SetupDebugDeadFormActions()
        {
            return new List<DeadFormAction> {
                new DeadFormAction("BOY_41_Config", deadForm =>
                {
                    // In OK or update mode the dead form was showing a saved record, so its code
                    // is read from EditText BOY_5 and that record is reopened. In any other mode
                    // the form reopens with an empty code.
                    View.ConfigurationForm.OpenForm(deadForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE || deadForm.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE ? deadForm.EditTexts["BOY_5"].ValueAsString : string.Empty);
                }),
                new DeadFormAction("BOY_41_UFSCHEDULE", deadForm =>
                {
                    // The schedule form is reopened without restoring any record.
                    View.ScheduleForm.OpenForm();
                })
            };
        }
    }
}
