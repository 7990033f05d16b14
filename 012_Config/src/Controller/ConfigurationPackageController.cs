/*
 * Imports a zipped configuration package into several add-on modules.
 * GetConfigurationPackageFromFile unzips the file to a temp folder, reads each known subfolder and
 * Information.xml into a ConfigurationPackage, then deletes the folder, so every later step works
 * on in-memory lists. Import imports metadata first, then opens a transaction and runs the
 * universal function, function button, item placement tool, mandatory field, validation and search
 * steps in that order. Each step returns true to cancel, and the run ends with a commit or a
 * rollback. The universal function step builds an old-to-new code map that later steps use to
 * rewrite their references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using B1Search.Control;
using B1Search.Model;
using Elderix.Zip.Control;
using Config.LRF;
using Config.Model;
using FunctionButtons.Model;
using ItemPlacementTool.Model;
using MandatoryFields.Model;
using MasterDataManager.MetaDataManager.Control;
using MasterDataManager.MetaDataManager.Model;
using UdfField = MasterDataManager.MetaDataManager.Model.UdfField;
using SBO.DI;
using SBO.UI;
using UniversalFunctions.Model;
using ValidationSystem.Model;
using FunctionButtonConfiguration = FunctionButtons.Model.Configuration;
using UniversalFunctionConfiguration = UniversalFunctions.Model.Configuration;
using UniversalFunctionsController = UniversalFunctions.Control.ConfigurationController;
using ValidationController = ValidationSystem.Control.ImportExportController;

namespace Config.Controller
{
    /// <summary>
    /// Keeps only the package path and the import options given to the constructor; nothing is
    /// cached, so each call to GetConfigurationPackageFromFile unzips and reads the file again, and
    /// Import calls it once per run.
    /// </summary>
    public class ConfigurationPackageController
    {
        /// <summary>
        /// Subfolder in the configuration package containing metadata
        /// </summary>
        private const string MetadataSubfolder = "Metadata";

        /// <summary>
        /// Subfolder in the configuration package containing universal functions
        /// </summary>
        private const string UniversalFunctionSubFolder = "Universal Functions";

        /// <summary>
        /// Subfolder in the configuration package containing function buttons
        /// </summary>
        private const string FunctionButtonSubfolder = "Function Buttons";

        /// <summary>
        /// Subfolder in the configuration package containing item placement tool configurations
        /// </summary>
        private const string ItemPlacementToolSubfolder = "Item Placement Tool";

        /// <summary>
        /// Subfolder in the configuration package containing mandatory fields configurations
        /// </summary>
        private const string MandatoryFieldsSubfolder = "Mandatory Fields";

        /// <summary>
        /// Subfolder in the configuration package containing B1Search customizations
        /// </summary>
        private const string B1SearchCustomizationSubFolder = "B1Search";

        /// <summary>
        /// Subfolder in the configuration package containing B1Validation configurations
        /// </summary>
        private const string B1ValidationSubfolder = "B1 Validation System";

        /// <summary>
        /// File name for an xml file which will contain the configuration package information
        /// </summary>
        private const string InfomationXmlFileName = "Information.xml";

        /// <summary>
        /// Path of the zipped package; it is read only when GetTempFolder unzips it.
        /// </summary>
        private readonly string _configurationPackageFile;
        /// <summary>
        /// Options read by the import steps: AssignNewUfUids turns on code reassignment and
        /// reference rewriting, and ClearUserSettings empties the Users value of each imported
        /// configuration.
        /// </summary>
        private readonly ConfigurationPackageImportOptions _configurationPackageImportOptions;

        /// <summary>
        /// Creates a new instance of the configuration package controller
        /// </summary>
        /// <param name="configurationPackageFile"></param>
        /// <param name="configurationPackageImportOptions"></param>
        public ConfigurationPackageController(string configurationPackageFile, ConfigurationPackageImportOptions configurationPackageImportOptions)
        {
            _configurationPackageFile = configurationPackageFile;
            _configurationPackageImportOptions = configurationPackageImportOptions;
        }

        /// <summary>
        /// Import the selected configuration package
        /// </summary>
        public void Import()
        {
            // Step number shown in the status bar; each status call passes the current value and
            // then increments it, with 8 as the total, so the messages show steps 1 to 7 in this
            // order.
            var counter = 1;

            // Any exception from reading or importing lands in the catch below, which rolls back
            // and shows the message; this includes the exception thrown when two universal
            // functions in the package share a code.
            try
            {
                Notification.StatusbarWarning(Translation.ReadingContentOfConfigurationPackage, counter++, 8);
                // Loads the whole package into memory first; the extracted temp folder is already
                // deleted when this returns.
                var configurationPackage = GetConfigurationPackageFromFile();

                Notification.StatusbarWarning(Translation.CreatingMetadata, counter++, 8);
                // Metadata is imported before Transactions.Start, so it lies outside the span that
                // EndAndCommit or EndAndRollback close below; true here means the user chose to
                // stop after failed metadata results.
                bool canceled = ImportMetadata(configurationPackage);

                Transactions.Start();

                // Declared here because ImportUniversalFunctions fills it through an out
                // parameter; if metadata import was canceled it stays empty, and the later steps
                // are skipped anyway.
                var universalFunctionUidMapper = new Dictionary<string, string>();
                // Every step below runs only while nothing has been canceled; the first step that
                // returns true skips all later ones and leads to the rollback branch.
                if (!canceled)
                {
                    Notification.StatusbarWarning(Translation.ImportingUniversalFunctions, counter++, 8);
                    // Universal functions must be imported before the steps that take the mapper,
                    // because this call builds the old-to-new code map those steps use to rewrite
                    // their references.
                    canceled = ImportUniversalFunctions(configurationPackage, out universalFunctionUidMapper);
                }
                if (!canceled)
                {
                    Notification.StatusbarWarning(Translation.ImportingFunctionButtons, counter++, 8);
                    canceled = ImportFunctionButtons(configurationPackage, universalFunctionUidMapper);
                }
                if (!canceled)
                {
                    Notification.StatusbarWarning(Translation.ImportingItemPlacementTool, counter++, 8);
                    canceled = ImportItemPlacementTool(configurationPackage, universalFunctionUidMapper);
                }
                if (!canceled)
                {
                    Notification.StatusbarWarning(Translation.ImportingMandatoryFields, counter++, 8);
                    // Mandatory field configurations are imported without the mapper, since this
                    // step rewrites no universal function codes.
                    canceled = ImportMandatoryFields(configurationPackage);
                }
                if (!canceled)
                {
                    Notification.StatusbarWarning(Translation.ImportingB1ValidationSystemConfigurations, counter++, 8);
                    canceled = ImportB1ValidationSystem(configurationPackage, universalFunctionUidMapper);
                }
                if (!canceled)
                {
                    Notification.StatusbarWarning(Translation.ImportingB1SearchCustomizations, counter++, 8);
                    canceled = ImportB1SearchCustomization(configurationPackage, universalFunctionUidMapper);
                }

                counter++;
                Notification.StatusbarClear();

                if (!canceled)
                {
                    Transactions.EndAndCommit();
                    // The restart message is chosen when the package holds any metadata table,
                    // field, UDO or key, as counted by ConfigurationPackage.ContainsMetadata;
                    // otherwise the plain completion message is shown.
                    Notification.MessageBox(configurationPackage.ContainsMetadata()
                        ? Translation.ImportCompletePleaseRestartAddOnAndCheckTheIndividualConfigurations
                        : Translation.ImportCompletePleaseCheckTheIndividualConfigurations);
                }
                else
                {
                    // Reached when any step returned true; everything done since
                    // Transactions.Start is ended with a rollback.
                    Transactions.EndAndRollback();
                    Notification.MessageBox(Translation.ImportCanceled);
                }
            }
            catch (Exception ex)
            {
                // The exception message is appended directly after the translated prefix text.
                Transactions.EndAndRollback();
                Notification.MessageBox(Translation.UnexpectedError + ex.Message);
            }
        }

        /// <summary>
        /// Extract the configuration package to a temp folder
        /// </summary>
        /// <returns></returns>
        private string GetTempFolder()
        {
            // Returns the path of the folder the package was extracted into;
            // GetConfigurationPackageFromFile deletes that folder when it is done.
            return ZipController.UnzipToTempFolder(_configurationPackageFile);
        }

        /// <summary>
        /// Import B1Search customizations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <param name="universalFunctionUidMapper"></param>
        /// <returns></returns>
        private bool ImportB1SearchCustomization(ConfigurationPackage configurationPackage, IDictionary<string, string> universalFunctionUidMapper)
        {
            // An empty list returns false without calling ImportAll or reloading the toolbar, so a
            // package without a B1Search subfolder passes this step untouched.
            if (configurationPackage.B1SearchCustomizations.Count > 0)
            {
                foreach (SearchCustomization searchCustomization in configurationPackage.B1SearchCustomizations)
                {
                    // A code is replaced only when reassignment is on, the customization names a
                    // function, and that code is a mapper key; any other code keeps its value.
                    if (_configurationPackageImportOptions.AssignNewUfUids &&
                        !string.IsNullOrEmpty(searchCustomization.UniversalFunction) &&
                        universalFunctionUidMapper.ContainsKey(searchCustomization.UniversalFunction))
                    {
                        searchCustomization.UniversalFunction = universalFunctionUidMapper[searchCustomization.UniversalFunction];
                    }

                    // Clearing the user list is independent of code reassignment; either option
                    // can be applied alone.
                    if (_configurationPackageImportOptions.ClearUserSettings)
                    {
                        searchCustomization.Users = string.Empty;
                    }
                }

                // ImportAll receives the package's own instances, which the loop above has already
                // edited in place; its return value is the cancel flag.
                var canceled = B1Search.Control.ImportExportController.ImportAll(configurationPackage.B1SearchCustomizations);
                if (!canceled)
                {
                    // The search toolbar form is reloaded only when ImportAll reports no cancel.
                    SearchToolbarFormController.Instance.ReloadSearchToolbarForm();
                }
                return canceled;
            }

            return false;
        }

        /// <summary>
        /// Import B1Validation configurations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <param name="universalFunctionUidMapper"></param>
        /// <returns></returns>
        private bool ImportB1ValidationSystem(ConfigurationPackage configurationPackage, IDictionary<string, string> universalFunctionUidMapper)
        {
            // Same pattern as the other steps: an empty list returns false, otherwise references
            // are remapped, users are optionally cleared and the result of ImportAll is returned
            // as the cancel flag.
            if (configurationPackage.B1Validations.Count > 0)
            {
                foreach (ValidationConfig validationConfig in configurationPackage.B1Validations)
                {
                    if (_configurationPackageImportOptions.AssignNewUfUids)
                    {
                        // NoCondition, SimpleCondition and SqlCondition are read without null
                        // checks when reassigning, so each validation configuration must have all
                        // three set.
                        if (!string.IsNullOrEmpty(validationConfig.NoCondition.UniversalFunction) &&
                            universalFunctionUidMapper.ContainsKey(validationConfig.NoCondition.UniversalFunction))
                        {
                            validationConfig.NoCondition.UniversalFunction = universalFunctionUidMapper[validationConfig.NoCondition.UniversalFunction];
                        }
                        if (!string.IsNullOrEmpty(validationConfig.SimpleCondition.UniversalFunction) &&
                            universalFunctionUidMapper.ContainsKey(validationConfig.SimpleCondition.UniversalFunction))
                        {
                            validationConfig.SimpleCondition.UniversalFunction = universalFunctionUidMapper[validationConfig.SimpleCondition.UniversalFunction];
                        }
                        // Only condition results whose function code is non-empty and present in
                        // the mapper are selected and rewritten; the others keep their values.
                        foreach (
                            var validationConfigLine in
                                validationConfig.SqlCondition.ConditionResults.Where(confitionResult => !string.IsNullOrEmpty(confitionResult.UniversalFunction) && universalFunctionUidMapper.ContainsKey(confitionResult.UniversalFunction)))
                        {
                            validationConfigLine.UniversalFunction = universalFunctionUidMapper[validationConfigLine.UniversalFunction];
                        }
                    }

                    if (_configurationPackageImportOptions.ClearUserSettings)
                    {
                        validationConfig.Users = string.Empty;
                    }
                }
                return ValidationController.ImportAll(configurationPackage.B1Validations);
            }
            return false;
        }

        /// <summary>
        /// Get the B1Validation configurations
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static List<ValidationConfig> GetB1ValidationConfigurations(string tempFolder)
        {
            var b1ValidationFolder = Path.Combine(tempFolder, B1ValidationSubfolder);
            // A missing subfolder yields an empty list, which makes the matching import step
            // return false without doing anything.
            return !Directory.Exists(b1ValidationFolder) ? new List<ValidationConfig>() : ValidationController.GetConfigurationsFromFolder(b1ValidationFolder);
        }

        /// <summary>
        /// Import mandatory fields configurations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <returns></returns>
        private bool ImportMandatoryFields(ConfigurationPackage configurationPackage)
        {
            // Mandatory field configurations only get their Users cleared; no code remapping
            // happens in this step.
            if (configurationPackage.MandatoryFields.Count > 0)
            {
                if (_configurationPackageImportOptions.ClearUserSettings)
                {
                    foreach (MandatoryFieldConfiguration mandatoryFieldConfiguration in configurationPackage.MandatoryFields)
                    {
                        mandatoryFieldConfiguration.Users = string.Empty;
                    }
                }
                return MandatoryFields.Control.ImportExportController.ImportAll(configurationPackage.MandatoryFields);
            }

            return false;
        }

        /// <summary>
        /// Get the mandatory field configurations
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static List<MandatoryFieldConfiguration> GetMandatoryFieldsConfigurations(string tempFolder)
        {
            var mandatoryFieldsFolder = Path.Combine(tempFolder, MandatoryFieldsSubfolder);

            // Same missing-folder rule as the other loaders: no subfolder gives an empty list.
            if (!Directory.Exists(mandatoryFieldsFolder))
            {
                return new List<MandatoryFieldConfiguration>();
            }
            return MandatoryFields.Control.ImportExportController.GetConfigurationsFromFolder(mandatoryFieldsFolder);
        }

        /// <summary>
        /// Import item placement tool configurations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <param name="universalFunctionUidMapper"></param>
        /// <returns></returns>
        private bool ImportItemPlacementTool(ConfigurationPackage configurationPackage, IDictionary<string, string> universalFunctionUidMapper)
        {
            // Remaps each configuration's single universal function code and optionally clears its
            // users before the import call.
            if (configurationPackage.ItemPlacementTools.Count > 0)
            {
                foreach (IptConfiguration iptConfiguration in configurationPackage.ItemPlacementTools)
                {
                    if (_configurationPackageImportOptions.AssignNewUfUids &&
                        !string.IsNullOrEmpty(iptConfiguration.UniversalFunction) &&
                        universalFunctionUidMapper.ContainsKey(iptConfiguration.UniversalFunction))
                    {
                        iptConfiguration.UniversalFunction = universalFunctionUidMapper[iptConfiguration.UniversalFunction];
                    }

                    if (_configurationPackageImportOptions.ClearUserSettings)
                    {
                        iptConfiguration.Users = string.Empty;
                    }
                }

                // The empty list and empty string are passed as shown on every package import; the
                // function button import receives the same pair.
                return ItemPlacementTool.Control.ImportExportController.ImportAll(configurationPackage.ItemPlacementTools, new List<IptConfiguration>(), string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Get the item placement tool configurations
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static List<IptConfiguration> GetItemPlacementToolConfigurations(string tempFolder)
        {
            var itemPlacementToolFolder = Path.Combine(tempFolder, ItemPlacementToolSubfolder);

            if (!Directory.Exists(itemPlacementToolFolder))
            {
                return new List<IptConfiguration>();
            }
            return ItemPlacementTool.Control.ImportExportController.GetConfigurationsFromFolder(itemPlacementToolFolder);
        }

        /// <summary>
        /// Import function button configurations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <param name="universalFunctionUidMapper"></param>
        /// <returns></returns>
        private bool ImportFunctionButtons(ConfigurationPackage configurationPackage, IDictionary<string, string> universalFunctionUidMapper)
        {
            if (configurationPackage.FunctionButtons.Count > 0)
            {
                foreach (FunctionButtonConfiguration configuration in configurationPackage.FunctionButtons)
                {
                    if (_configurationPackageImportOptions.AssignNewUfUids)
                    {
                        // Each button of a configuration is checked on its own, so one
                        // configuration can have some buttons remapped and others left as they
                        // are.
                        foreach (var configurationButton in configuration.Buttons.Where(configurationButton => !string.IsNullOrEmpty(configurationButton.UniversalFunction) && universalFunctionUidMapper.ContainsKey(configurationButton.UniversalFunction)))
                        {
                            configurationButton.UniversalFunction = universalFunctionUidMapper[configurationButton.UniversalFunction];
                        }
                    }

                    if (_configurationPackageImportOptions.ClearUserSettings)
                    {
                        configuration.Users = string.Empty;
                    }
                }

                return FunctionButtons.Control.ImportExportController.ImportAll(configurationPackage.FunctionButtons, new List<FunctionButtonConfiguration>(), string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Get the function button configurations
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static List<FunctionButtonConfiguration> GetFunctionButtonConfigurations(string tempFolder)
        {
            var functionButtonSubfolder = Path.Combine(tempFolder, FunctionButtonSubfolder);

            // Same missing-folder rule: no Function Buttons subfolder gives an empty list.
            if (!Directory.Exists(functionButtonSubfolder))
            {
                return new List<FunctionButtonConfiguration>();
            }
            return FunctionButtons.Control.ImportExportController.GetConfigurationsFromFolder(functionButtonSubfolder);
        }

        /// <summary>
        /// Import universal functions configurations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <param name="universalFunctionUidMapper"></param>
        /// <returns></returns>
        private bool ImportUniversalFunctions(ConfigurationPackage configurationPackage, out Dictionary<string, string> universalFunctionUidMapper)
        {
            // Assigned first so the out parameter is set on every path, including the early return
            // for an empty list.
            universalFunctionUidMapper = new Dictionary<string, string>();
            // Codes handed out so far in this run; GetNextCode receives this list for every
            // function after the first.
            var generatedUniversalFunctionCodes = new List<string>();

            if (configurationPackage.UniversalFunctions.Count > 0)
            {
                foreach (UniversalFunctionConfiguration configuration in configurationPackage.UniversalFunctions)
                {
                    if (_configurationPackageImportOptions.AssignNewUfUids)
                    {
                        // The first call passes null and later calls pass the codes already
                        // generated; e.g. with three functions the calls receive null, [c1], then
                        // [c1, c2].
                        var newUniversalFunctionCode = generatedUniversalFunctionCodes.Count == 0 ? UniversalFunctionsController.GetNextCode(null) : UniversalFunctionsController.GetNextCode(generatedUniversalFunctionCodes);
                        generatedUniversalFunctionCodes.Add(newUniversalFunctionCode);
                        // Keyed by the code as stored in the package; a duplicate code makes Add
                        // throw, which ends the whole import through the catch in Import.
                        universalFunctionUidMapper.Add(configuration.Code, newUniversalFunctionCode);
                        // The function itself takes the new code, so it is imported under that
                        // code.
                        configuration.Code = newUniversalFunctionCode;
                    }
                    else
                    {
                        // Without reassignment each code maps to itself; the later steps only read
                        // the mapper when AssignNewUfUids is set, so this map is not used for
                        // rewriting.
                        universalFunctionUidMapper.Add(configuration.Code, configuration.Code);
                    }
                }

                // Handle functions with references to other functions
                if (_configurationPackageImportOptions.AssignNewUfUids)
                {
                    // A second loop is needed because a function can refer to one later in the
                    // list; e.g. if function A calls B and B comes after A, B's new code exists
                    // only once the first loop has finished.
                    foreach (UniversalFunctionConfiguration configuration in configurationPackage.UniversalFunctions)
                    {
                        // Update line loops
                        if (configuration.LineLoop != null)
                        {
                            // Rewrites the first-pass, line-pass and final-result function codes
                            // held in the line loop.
                            MapLineLoopUniversalFunctions(universalFunctionUidMapper, configuration);
                        }

                        // Update SQL reports
                        if (configuration.SqlReport != null)
                        {
                            // Matches "[LB:", any one character, then one or more letters, digits,
                            // underscores, hyphens or spaces, then "]", so a code needs at least
                            // two characters; IgnoreCase also lets "[lb:uf01]" match, and it is
                            // written back with upper-case "LB".
                            var linkedBatchUfRegex = new Regex("\\[LB:(?<ufCode>.[a-zA-Z0-9_\\-\\ ]+)\\]", RegexOptions.IgnoreCase);
                            // Copied into a local because a C# lambda cannot capture an out
                            // parameter.
                            var mapper = universalFunctionUidMapper;
                            configuration.SqlReport.Format = linkedBatchUfRegex.Replace(configuration.SqlReport.Format, match =>
                            {
                                // The code is trimmed and upper-cased before lookup, so it finds
                                // only mapper keys stored in upper case; for example "[lb: ab-1]"
                                // looks up "AB-1".
                                var matchedUniversalFunctionCode = match.Groups["ufCode"].Value.Trim().ToUpperInvariant();
                                if (string.IsNullOrEmpty(matchedUniversalFunctionCode) || !mapper.ContainsKey(matchedUniversalFunctionCode))
                                {
                                    // An empty or unknown code leaves the tag exactly as matched,
                                    // spaces and letter case included.
                                    return match.Value;
                                }
                                // Each occurrence is rewritten once in a single pass over the text,
                                // and the rewritten tag is always written without the surrounding
                                // spaces, e.g. "[LB: uf01 ]" becomes "[LB:NEWCODE]".
                                return string.Format("[LB:{0}]", mapper[matchedUniversalFunctionCode]);
                            });
                        }

                        // Update macros
                        if (configuration.Macro != null)
                        {
                            // Rewrites both the UF(...) and the UNIVERSALFUNCTION(...) calls found
                            // in the macro text.
                            MapMacroUniversalFunctions(universalFunctionUidMapper, configuration);
                        }
                    }
                }

                // Every configuration is paired with false in the dictionary passed to ImportAll,
                // keyed by the configuration objects themselves; only the Canceled flag of the
                // result is returned.
                return UniversalFunctions.Control.ImportExportController.ImportAll(configurationPackage.UniversalFunctions.ToDictionary(x => x, y => false), new List<UniversalFunctionConfiguration>(), string.Empty).Canceled;
            }

            return false;
        }

        /// <summary>
        /// Maps the new ufuid for macros
        /// </summary>
        /// <param name="universalFunctionUidMapper"></param>
        /// <param name="configuration"></param>
        private static void MapMacroUniversalFunctions(IDictionary<string, string> universalFunctionUidMapper, UniversalFunctionConfiguration configuration)
        {
            // Matches "UF", any number of spaces, "(", a code of at least two characters from
            // letters, digits, underscores, hyphens or spaces, then ")"; with IgnoreCase "uf ( ab1
            // )" matches, looks up "AB1" and becomes "UF(" plus the mapped code plus ")".
            var ufRegex = new Regex("UF[\\ ]*\\((?<ufCode>.[a-zA-Z0-9_\\-\\ ]+)\\)", RegexOptions.IgnoreCase);
            configuration.Macro.Macro = ufRegex.Replace(configuration.Macro.Macro, match =>
            {
                var matchedUniversalFunctionCode = match.Groups["ufCode"].Value.Trim().ToUpperInvariant();
                if (string.IsNullOrEmpty(matchedUniversalFunctionCode) || !universalFunctionUidMapper.ContainsKey(matchedUniversalFunctionCode))
                {
                    // A code not in the mapper keeps the call as written.
                    return match.Value;
                }
                return string.Format("UF({0})", universalFunctionUidMapper[matchedUniversalFunctionCode]);
            });
            // Runs on the text produced by the first pass and matches the long call form
            // separately; a mapped "UNIVERSALFUNCTION( ab1 )" is written back in the short form
            // "UF(" plus the mapped code plus ")".
            var callUfRegex = new Regex("UNIVERSALFUNCTION[\\ ]*\\((?<ufCode>.[a-zA-Z0-9_\\-\\ ]+)\\)", RegexOptions.IgnoreCase);
            configuration.Macro.Macro = callUfRegex.Replace(configuration.Macro.Macro, match =>
            {
                var matchedUniversalFunctionCode = match.Groups["ufCode"].Value.Trim().ToUpperInvariant();
                if (string.IsNullOrEmpty(matchedUniversalFunctionCode) || !universalFunctionUidMapper.ContainsKey(matchedUniversalFunctionCode))
                {
                    return match.Value;
                }
                // Each occurrence is rewritten once in a single pass over the macro text.
                return string.Format("UF({0})", universalFunctionUidMapper[matchedUniversalFunctionCode]);
            });
        }

        /// <summary>
        /// Maps the new ufuid for line loops
        /// </summary>
        /// <param name="universalFunctionUidMapper"></param>
        /// <param name="configuration"></param>
        private static void MapLineLoopUniversalFunctions(IDictionary<string, string> universalFunctionUidMapper, UniversalFunctionConfiguration configuration)
        {
            // No condition
            var firstPassUniversalFunction = configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction.ToUpperInvariant();
            // Both values are upper-cased before the empty check, so they must not be null; the
            // upper-cased code is the mapper key, and a hit overwrites the stored value with the
            // new code.
            var linePassUniversalFunction = configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction.ToUpperInvariant();
            if (!string.IsNullOrEmpty(firstPassUniversalFunction) && universalFunctionUidMapper.ContainsKey(firstPassUniversalFunction))
            {
                configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction = universalFunctionUidMapper[firstPassUniversalFunction];
            }
            if (!string.IsNullOrEmpty(linePassUniversalFunction) && universalFunctionUidMapper.ContainsKey(linePassUniversalFunction))
            {
                configuration.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction = universalFunctionUidMapper[linePassUniversalFunction];
            }

            // Line actions
            foreach (var configurationLineLoopAction in configuration.LineLoop.SqlCondition.LineActions)
            {
                // Each SQL-condition line action is remapped like the no-condition action, with
                // its first-pass and line-pass codes checked separately and required to be
                // non-null.
                var firstPassUniversalFunctionLineAction = configurationLineLoopAction.UniversalFunctions.FirstPassUniversalFunction.ToUpperInvariant();
                var linePassUniversalFunctionLineAction = configurationLineLoopAction.UniversalFunctions.LinePassUniversalFunction.ToUpperInvariant();
                if (!string.IsNullOrEmpty(firstPassUniversalFunctionLineAction) && universalFunctionUidMapper.ContainsKey(firstPassUniversalFunctionLineAction))
                {
                    configurationLineLoopAction.UniversalFunctions.FirstPassUniversalFunction = universalFunctionUidMapper[firstPassUniversalFunctionLineAction];
                }
                if (!string.IsNullOrEmpty(linePassUniversalFunctionLineAction) && universalFunctionUidMapper.ContainsKey(linePassUniversalFunctionLineAction))
                {
                    configurationLineLoopAction.UniversalFunctions.LinePassUniversalFunction = universalFunctionUidMapper[linePassUniversalFunctionLineAction];
                }
            }

            // Final results
            foreach (var configurationLineLoopFinalResult in configuration.LineLoop.FinalResults)
            {
                // Each final result holds one code; as above, it is upper-cased before lookup and
                // must not be null.
                var universalFunctiontoExecute = configurationLineLoopFinalResult.UniversalFunctionToExecute.ToUpperInvariant();
                if (!string.IsNullOrEmpty(universalFunctiontoExecute) && universalFunctionUidMapper.ContainsKey(universalFunctiontoExecute))
                {
                    configurationLineLoopFinalResult.UniversalFunctionToExecute = universalFunctionUidMapper[universalFunctiontoExecute];
                }
            }
        }

        /// <summary>
        /// Get the universal functions configurations
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static List<UniversalFunctionConfiguration> GetUniversalFunctionsConfigurations(string tempFolder)
        {
            var universalFunctionFolder = Path.Combine(tempFolder, UniversalFunctionSubFolder);
            return !Directory.Exists(universalFunctionFolder) ? new List<UniversalFunctionConfiguration>() : UniversalFunctions.Control.ImportExportController.GetConfigurationsFromFolder(universalFunctionFolder);
        }

        /// <summary>
        /// Import metadata configurations
        /// </summary>
        /// <param name="configurationPackage"></param>
        /// <returns></returns>
        private static bool ImportMetadata(ConfigurationPackage configurationPackage)
        {
            // Runs the metadata import only if the package holds at least one table, field, UDO or
            // key; otherwise this returns false at once.
            if (configurationPackage.MetadataTables.Count != 0 ||
                configurationPackage.MetadataFields.Count != 0 ||
                configurationPackage.MetadataUdos.Count != 0 ||
                configurationPackage.MetadataKeys.Count != 0)
            {
                var metadataImportResults = MetadataImportExportController.Import(configurationPackage.MetadataTables, configurationPackage.MetadataFields, configurationPackage.MetadataUdos, configurationPackage.MetadataKeys);
                var canceled = false;

                // Any Failed result shows the result form and prompts the user; declining sets
                // canceled, which makes Import skip every later step and roll back.
                if (metadataImportResults.Any(x => x.ImportResult == ImportResult.Failed))
                {
                    MasterDataManager.MetaDataManager.View.MetadataManagerImportResultForm.ShowResult(metadataImportResults);
                    if (!Notification.Prompt(Translation.ErrorDuringImportOfMetadataContinueImportAnyway))
                    {
                        canceled = true;
                    }
                }

                return canceled;
            }

            return false;
        }

        /// <summary>
        /// Checks to see if the selected config package contains metadata
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static bool ContainsMetadata(string tempFolder)
        {
            // Tests only that the Metadata subfolder exists, not that it holds files, so an empty
            // Metadata folder still counts.
            var metaDataFolder = Path.Combine(tempFolder, MetadataSubfolder);
            return Directory.Exists(metaDataFolder);
        }

        /// <summary>
        /// Loads the configuration package
        /// </summary>
        /// <returns></returns>
        public ConfigurationPackage GetConfigurationPackageFromFile()
        {
            // Extracted before the try, so the finally below runs only once a folder path is
            // known.
            var configurationPackageTempFolder = GetTempFolder();

            try
            {
                // Metadata
                List<UdfKeys> udfKeys = new List<UdfKeys>();
                // The lists start empty so a package without a Metadata subfolder yields empty
                // lists rather than null, which the count checks in ImportMetadata and
                // ContainsMetadata rely on.
                List<UdfTable> udfTables = new List<UdfTable>();
                List<UdfField> udfFields = new List<UdfField>();
                List<Udo> udos = new List<Udo>();

                if (ContainsMetadata(configurationPackageTempFolder))
                {
                    // All four metadata loaders read from this same Metadata folder.
                    var metaDataFolder = string.Format("{0}\\{1}", configurationPackageTempFolder, MetadataSubfolder);
                    udfTables = MetadataImportExportController.LoadUdfTables(metaDataFolder);
                    udfFields = MetadataImportExportController.LoadUdfFields(metaDataFolder);
                    udos = MetadataImportExportController.LoadUdos(metaDataFolder);
                    udfKeys = MetadataImportExportController.ImportUdfKeys(metaDataFolder);
                }

                // Validations
                var b1ValidationConfigurations = GetB1ValidationConfigurations(configurationPackageTempFolder);

                // Function button
                var functionButtonConfigurations = GetFunctionButtonConfigurations(configurationPackageTempFolder);

                // Item placement tool
                var itemPlacementToolConfigurations = GetItemPlacementToolConfigurations(configurationPackageTempFolder);

                // Mandatory fields
                var mandatoryFieldConfigurations = GetMandatoryFieldsConfigurations(configurationPackageTempFolder);

                // Universal functions
                var universalFunctionsConfigurations = GetUniversalFunctionsConfigurations(configurationPackageTempFolder);

                // Search Customization
                var b1SearchCustomizationsConfiguration = GetB1SearchCustomizationsConfigurations(configurationPackageTempFolder);

                // Configuration Package Information
                var configurationPackageInformation = LoadContentInformationFromXml(configurationPackageTempFolder);

                // Every loader above has read its data before this point; the finally then deletes
                // the extracted files, so nothing in the package is read from disk afterwards.
                return new ConfigurationPackage(
                    udfTables,
                    udfFields,
                    udos,
                    udfKeys,
                    universalFunctionsConfigurations,
                    itemPlacementToolConfigurations,
                    mandatoryFieldConfigurations,
                    b1SearchCustomizationsConfiguration,
                    functionButtonConfigurations,
                    b1ValidationConfigurations,
                    configurationPackageInformation);
            }
            finally
            {
                // Runs on success and after any loader exception, deleting the extracted folder
                // recursively; the existence check avoids an exception if the folder is already
                // gone.
                if (Directory.Exists(configurationPackageTempFolder))
                {
                    Directory.Delete(configurationPackageTempFolder, true);
                }
            }
        }

        /// <summary>
        /// Get the B1Search customization configurations
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static List<SearchCustomization> GetB1SearchCustomizationsConfigurations(string tempFolder)
        {
            // Same missing-folder rule: no B1Search subfolder gives an empty list.
            var searchCustomizationFolder = Path.Combine(tempFolder, B1SearchCustomizationSubFolder);
            return !Directory.Exists(searchCustomizationFolder) ? new List<SearchCustomization>() : B1Search.Control.ImportExportController.GetConfigurationsFromFolder(searchCustomizationFolder);
        }

        /// <summary>
        /// Serializes the config package information to an xml file
        /// </summary>
        /// <param name="configurationPackageInformation"></param>
        /// <param name="path"></param>
        public static void SaveContentInformationToXml(string path, ConfigurationPackageInformation configurationPackageInformation)
        {
            // Public and static, so it runs without an instance; it writes the same type that
            // LoadContentInformationFromXml reads back from Information.xml.
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationPackageInformation));
            // StreamWriter creates the file at path or overwrites an existing one.
            TextWriter writer = new StreamWriter(path);
            serializer.Serialize(writer, configurationPackageInformation);
            // Closing flushes the serialized XML to the file.
            writer.Close();
        }

        /// <summary>
        /// Load package configuration information from an xml file
        /// </summary>
        /// <param name="tempFolder"></param>
        /// <returns></returns>
        private static ConfigurationPackageInformation LoadContentInformationFromXml(string tempFolder)
        {
            ConfigurationPackageInformation configurationPackageInformation = new ConfigurationPackageInformation("Unknown", string.Empty, string.Empty, string.Empty, "0.0.0.0");
            string xmlPath = Path.Combine(tempFolder, InfomationXmlFileName);
            if (File.Exists(xmlPath))
            {
                FileStream fileStream = null;
                try
                {
                    // Deserialize from xml
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(ConfigurationPackageInformation));
                    // FileMode.Open throws if the file cannot be opened; like an unreadable XML
                    // document, that is handled by the catch below.
                    fileStream = new FileStream(xmlPath, FileMode.Open);
                    configurationPackageInformation = (ConfigurationPackageInformation)xmlSerializer.Deserialize(fileStream);
                }
                catch (Exception ex)
                {
                    // The full exception text fills the placeholder in the status bar message.
                    Notification.StatusbarError("Could not deserialize the package xml, corrupt package xml: {0}", ex.ToString());
                    // A failed read gives null instead of the placeholder above, so the package's
                    // information can be null; the finally still closes the stream.
                    return null;
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }
            }

            return configurationPackageInformation;
        }
    }
}
