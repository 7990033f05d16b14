/*
 * Seeds default report setup for a list of configuration type codes. Wizard definition classes in
 * the executing assembly are found by reflection. For each requested code, the matching report
 * configuration is looked up, its Crystal report definition and its four report actions are added
 * to the database if missing, and a report configuration is then added through the UDO wizard. The
 * static field caches the definitions already in the database, so AddDefaultData must fill it
 * before the private helpers read it. An unknown type, definition or action code stops the run
 * with an ArgumentException, and entries added for earlier types are not undone here.
 */
using B1Print.Model;
using B1Print.Model.Wizard.Interface;
using SBO.QuariFen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace B1Print.Control
{
    /// <summary>
    /// StartupWizardController class - this class controls the startup wizard
    /// </summary>
    public static class StartupWizardController
    {
        #region Private Fields

        /// <summary>
        /// Cache of report definitions already stored, keyed by definition code. It is null until
        /// AddDefaultData loads it, and CreateReportDefinition reloads it after each insert so
        /// later lookups see new entries.
        /// </summary>
        private static Dictionary<string, CrystalReportDefinition> _crystalReportDefinitionsInDatabase;

        #endregion

        #region Public Methods

        /// <summary>
        /// Add default data. You can add report configurations on the different types (document types)
        /// </summary>
        /// <param name="types">Types (document types) that you want to create default report configurations for</param>
        /// <param name="sharedFolder">Path to the shared folder</param>
        /// <param name="defaultAddAction">Defined default add action for different types (document types)</param>
        public static void AddDefaultData(IEnumerable<string> types, string sharedFolder, ReportActionType defaultAddAction)
        {
            // The folder is created first because CreateReportDefinition moves embedded report
            // files into it and stores paths that point there.
            CreateSharedFolder(sharedFolder);

            // These three lists are filled by LoadWizardDefinitions with instances of the built-in
            // wizard classes. They act as in-memory templates and are separate from what is
            // already in the database.
            var crystalReportDefinitions = new List<ICrystalReportDefinition>();
            var reportActions = new List<IReportActions>();
            var reportConfigurations = new List<IReportConfiguration>();

            LoadWizardDefinitions(reportActions, crystalReportDefinitions, reportConfigurations);

            // The cache must be loaded before the loop, because CreateReportDefinition checks it
            // to decide whether a definition still has to be added.
            _crystalReportDefinitionsInDatabase = CrystalReportDefinitionController.GetCrystalReportDefinitions();

            // Holds the configuration types keyed by type code. CreateDefaultConfiguration takes
            // the description from here.
            var reportConfigurationTypes = CategoryAndTypeController.GetConfigurationTypes(CategoryAndTypeController.GetConfigurationCategories());

            // Loop through all wanted types (document types)
            foreach (var type in types)
            {
                // When type exist in default report configurations
                var reportConfiguration = reportConfigurations.FirstOrDefault(x => x.Type.Any(y => y == type));
                // The first configuration whose Type list contains the code is used, in assembly
                // type order. A code listed by several configurations uses only that first one.
                if (reportConfiguration != null)
                {
                    CreateDefaultConfiguration(type, reportConfiguration, crystalReportDefinitions, reportActions, sharedFolder, defaultAddAction, reportConfigurationTypes);
                }
                else
                {
                    // Throwing here stops the loop, so the types after this one are not processed.
                    throw new ArgumentException("Unknown type: " + type);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The definition and the actions are created before the configuration, because the wizard
        /// line refers to them by code.
        /// </summary>
        private static void CreateDefaultConfiguration(string type, IReportConfiguration reportConfiguration, IEnumerable<ICrystalReportDefinition> crystalReportDefinitions, List<IReportActions> reportActions, string sharedFolder, ReportActionType defaultAddAction, Dictionary<string, ReportConfigurationType> reportConfigurationTypes)
        {
            CreateReportDefinition(reportConfiguration, crystalReportDefinitions, sharedFolder);
            CreateReportActions(reportConfiguration, reportActions);

            // If the type code has no entry in the dictionary, this lookup throws
            // KeyNotFoundException before anything is added for this type.
            var description = reportConfigurationTypes[type].Description;

            // For the listed codes, the wizard line also gets a layout chosen by defaultAddAction
            // and repeats the email action code in the last argument. For any other code, both of
            // these slots are null.
            switch (type)
            {
                case "00000000":
                case "00000001":
                case "00000002":
                case "00000003":
                case "00000004":
                case "00000005":
                case "00000006":
                case "00000007":
                case "00000008":
                case "00000009":
                case "00000010":
                case "00000011":
                case "00000012":
                case "00000013":
                case "00000014":
                case "00000015":
                case "00000016":
                case "00000017":
                case "00000027":
                    string defaultLayout = null;
                    // The add action picks which action code becomes defaultLayout. For example,
                    // PrintReport copies DependsOnReportActionPrint. Any enum value not handled
                    // here leaves defaultLayout null.
                    switch (defaultAddAction)
                    {
                        case ReportActionType.ShowReport:
                            defaultLayout = reportConfiguration.DependsOnReportActionShow;
                            break;
                        case ReportActionType.PrintReport:
                            defaultLayout = reportConfiguration.DependsOnReportActionPrint;
                            break;
                        case ReportActionType.SaveReport:
                            defaultLayout = reportConfiguration.DependsOnReportActionSave;
                            break;
                        case ReportActionType.EmailReport:
                            defaultLayout = reportConfiguration.DependsOnReportActionEmail;
                            break;
                    }

                    // The arguments are the same as in the default branch except the fifth
                    // (defaultLayout) and the ninth (the email action code).
                    var reportConfigurationWizardLinesWithDefaultLayout = new List<ReportConfigurationWizardLine>
                    {
                        new ReportConfigurationWizardLine(reportConfiguration.DependsOnCrystalReportDefinition,
                            reportConfiguration.DependsOnReportActionPrint,
                            reportConfiguration.DependsOnReportActionShow, reportConfiguration.DependsOnReportActionEmail,
                            defaultLayout, reportConfiguration.DependsOnReportActionSave, null, null, reportConfiguration.DependsOnReportActionEmail)
                    };

                    // Both branches pass identical leading arguments; only the list of wizard
                    // lines differs.
                    ReportConfigurationController.AddReportConfigurationToUdoWizard(-1, true, true, true, description, reportConfiguration.Category, type, reportConfigurationWizardLinesWithDefaultLayout);
                    break;
                default:
                    var reportConfigurationWizardLines = new List<ReportConfigurationWizardLine>
                    {
                        new ReportConfigurationWizardLine(reportConfiguration.DependsOnCrystalReportDefinition,
                            reportConfiguration.DependsOnReportActionPrint,
                            reportConfiguration.DependsOnReportActionShow, reportConfiguration.DependsOnReportActionEmail
                            , null, reportConfiguration.DependsOnReportActionSave, null, null, null)
                    };

                    ReportConfigurationController.AddReportConfigurationToUdoWizard(-1, true, true, true, description, reportConfiguration.Category, type, reportConfigurationWizardLines);
                    break;
            }
        }

        /// <summary>
        /// A definition is added only when its code is missing from the cache. Existing definitions
        /// are left unchanged, so running the wizard again does not duplicate them.
        /// </summary>
        private static void CreateReportDefinition(IReportConfiguration reportConfiguration, IEnumerable<ICrystalReportDefinition> crystalReportDefinitions, string sharedFolder)
        {
            if (!_crystalReportDefinitionsInDatabase.Any(x => x.Key == reportConfiguration.DependsOnCrystalReportDefinition))
            {
                var crystalReportDefinition = crystalReportDefinitions.FirstOrDefault(x => x.Code == reportConfiguration.DependsOnCrystalReportDefinition);
                // The stored path is sharedFolder plus a backslash plus the template file name.
                // For example, "Reports" and "Invoice.rpt" give "Reports\Invoice.rpt", while a
                // sharedFolder ending in a backslash would give a doubled separator. The data
                // source is Table on a HANA connection and View otherwise.
                if (crystalReportDefinition != null)
                {
                    // Move the embedded report to shared folder, if exist - if not then skip it
                    MoveEmbeddedController.MoveEmbeddedReport(sharedFolder, crystalReportDefinition.ReportFileName);

                    // ReportFileName
                    CrystalReportDefinitionController.AddReportDefinitionToUdo(
                        new CrystalReportDefinition
                        (
                            crystalReportDefinition.Code,
                            crystalReportDefinition.Name,
                            crystalReportDefinition.Remarks,
                            sharedFolder + "\\" + crystalReportDefinition.ReportFileName,
                            Addon.IsHanaConnection ? ReportDatasource.Table : ReportDatasource.View,
                            crystalReportDefinition.Parameters,
                            string.Empty
                        ));

                    // The cache is reloaded so that a later type depending on the same definition
                    // finds it and skips the add.
                    _crystalReportDefinitionsInDatabase = CrystalReportDefinitionController.GetCrystalReportDefinitions();
                }
                else
                {
                    // This is reached only when the code is neither in the database nor among the
                    // reflected templates.
                    throw new ArgumentException("Unknown crystal report definition: " +
                                                reportConfiguration.DependsOnCrystalReportDefinition);
                }
            }
        }

        /// <summary>
        /// Action codes are resolved in the order email, save, show, print. The first code that is
        /// not found throws, and the actions resolved before it may already have been added.
        /// </summary>
        private static void CreateReportActions(IReportConfiguration reportConfiguration, List<IReportActions> reportActions)
        {
            // Each IReportActions instance bundles all four action kinds. This search compares
            // only the email action's code, and the later searches each compare their own kind.
            var reportActionEmail = reportActions.FirstOrDefault(x => x.ReportActionEmail.Code == reportConfiguration.DependsOnReportActionEmail);
            if (reportActionEmail == null)
            {
                throw new ArgumentException("Unknown report action email: " + reportConfiguration.DependsOnReportActionEmail);
            }
            CreateActionIfNotExist(reportActionEmail.ReportActionEmail);

            var reportActionSave = reportActions.FirstOrDefault(x => x.ReportActionSave.Code == reportConfiguration.DependsOnReportActionSave);
            if (reportActionSave == null)
            {
                throw new ArgumentException("Unknown report action save: " + reportConfiguration.DependsOnReportActionSave);
            }
            CreateActionIfNotExist(reportActionSave.ReportActionSave);

            var reportActionShow = reportActions.FirstOrDefault(x => x.ReportActionShow.Code == reportConfiguration.DependsOnReportActionShow);
            if (reportActionShow == null)
            {
                throw new ArgumentException("Unknown report action show: " + reportConfiguration.DependsOnReportActionShow);
            }
            CreateActionIfNotExist(reportActionShow.ReportActionShow);

            var reportActionPrint = reportActions.FirstOrDefault(x => x.ReportActionPrint.Code == reportConfiguration.DependsOnReportActionPrint);
            if (reportActionPrint == null)
            {
                throw new ArgumentException("Unknown report action print: " + reportConfiguration.DependsOnReportActionPrint);
            }
            CreateActionIfNotExist(reportActionPrint.ReportActionPrint);

        }

        /// <summary>
        /// The executing assembly is scanned for non-abstract types whose direct base type or any
        /// implemented interface has the same full name as one of the three wizard interfaces. Each
        /// match is created through its parameterless constructor and added to the matching list.
        /// </summary>
        private static void LoadWizardDefinitions(List<IReportActions> reportActions, List<ICrystalReportDefinition> crystalReportDefinitions, List<IReportConfiguration> reportConfigurations)
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var crystalReportDefinitionType = typeof(ICrystalReportDefinition);
            var reportActionType = typeof(IReportActions);
            var reportConfigurationType = typeof(IReportConfiguration);

            // Find all types in the assembly (to separate the "fake" classes)
            foreach (var type in assembly.GetTypes())
            {
                // Don't get abstract classes, only normal classes
                if (!type.IsAbstract)
                {
                    // Because && binds tighter than ||, this reads as (base type matches) or (an
                    // interface matches). The else-if chain sends a type that would match more
                    // than one interface only to the first list it matches.
                    if (type.BaseType != null && type.BaseType.FullName == crystalReportDefinitionType.FullName || type.GetInterfaces().Any(x => x.FullName == crystalReportDefinitionType.FullName))
                    {
                        // Create an instance of the type name that exist in the dll's assembly
                        crystalReportDefinitions.Add((ICrystalReportDefinition)assembly.CreateInstance(type.FullName));
                    }
                    else if (type.BaseType != null && type.BaseType.FullName == reportActionType.FullName || type.GetInterfaces().Any(x => x.FullName == reportActionType.FullName))
                    {
                        // Create an instance of the type name that exist in the dll's assembly
                        reportActions.Add((IReportActions)assembly.CreateInstance(type.FullName));
                    }
                    else if (type.BaseType != null && type.BaseType.FullName == reportConfigurationType.FullName || type.GetInterfaces().Any(x => x.FullName == reportConfigurationType.FullName))
                    {
                        // Create an instance of the type name that exist in the dll's assembly
                        reportConfigurations.Add((IReportConfiguration)assembly.CreateInstance(type.FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Create report action if it doesn't exist in the SAP database 
        /// </summary>
        /// <param name="reportAction">Report action</param>
        private static void CreateActionIfNotExist(ReportAction reportAction)
        {
            // Checking by code keeps actions shared by several configurations, or created by an
            // earlier run, from being added twice.
            if (!ReportActionController.Exist(reportAction.Code))
            {
                ReportActionController.AddReportActionToUdo(reportAction);
            }
        }

        /// <summary>
        /// Creates the shared folder, if it doesn't exist
        /// </summary>
        /// <param name="sharedFolder">Path to the shared folder.</param>
        private static void CreateSharedFolder(string sharedFolder)
        {
            // Directory.CreateDirectory also creates any missing parent folders along the path.
            if (!Directory.Exists(sharedFolder))
            {
                Directory.CreateDirectory(sharedFolder);
            }
        }
        #endregion
    }
}
