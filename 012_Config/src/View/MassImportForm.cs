/*
 * Builds the mass import form for configuration package files and handles its menu and button
 * events. A menu click opens the form through OpenForm, which reuses a saved XML design or builds
 * one in DesignForm, then resets the two option checkboxes. Browsing for a file reads the package
 * and checks its required version and the modules it uses against the current configuration. It
 * then either clears the form and shows every problem in one message, or fills the creator fields
 * and the grouped content grid. Import relies on that step, since in this class only an accepted
 * file fills the file datasource. The private structs at the end hold the item, datasource and
 * data-table ids that the design code and the handlers share.
 */
namespace Config.View
{
    using System;
    using System.Windows.Forms;
    using Elderix.Utilities;
    using Config.Controller;
    using Config.LRF;
    using Config.Model;
    using MasterDataManager.MetaDataManager.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using UniversalFunctions.Model;
    using ValidationSystem.Model;
    using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

    /// <summary>
    /// Import form
    /// </summary>
    public class MassImportForm : ModuleFormAdapter
    {
        #region Public Constants

        /// <summary>
        /// Designed form string
        /// </summary>
        public const string FormType = "BOY_B1UP_MIMPORT";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MassImportForm"/> class.
        /// </summary>
        /// <param name="addonData">Add-on object</param>
        public MassImportForm(AddonData addonData)
            : base(addonData)
        {
            // Uses the same constant that EventMenu matches as a menu id and EventItem matches as
            // the form type, so one value links the menu, the designed form and its events.
            DefinedFormType = FormType;
        }

        #endregion

        #region Menu Event
        
        /// <summary>
        /// Opens the mass import form when its menu is clicked.
        /// </summary>
        /// <param name="pVal">The menu event.</param>
        /// <param name="eventForm">The form generating the menu-click-event.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, and this class then reacts only to its own menu id.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:
                    {
                        // Menu events come once before and once after the action, so opening only
                        // on the after-pass opens the form once per click.
                        if (!pVal.BeforeAction)
                        {
                            OpenForm();
                        }

                        break;
                    }
            }
        }
        #endregion

        #region Item Event

        /// <summary>
        /// Handles the item events of the form.
        /// </summary>
        /// <param name="pVal">The item event.</param>
        /// <param name="eventForm">The form where the event occurred</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Presses on other forms are ignored here, because their item ids could equal the ids
            // in Button.
            if (pVal.FormTypeEx == FormType)
            {
                // At most one action runs per event, and the ids are tested in this order.
                if (pVal.IsItemPressed(Button.Browse))
                {
                    BrowseFile(eventForm);
                }
                else if (pVal.IsItemPressed(Button.CreatorEmail))
                {
                    LaunchEmail(eventForm);
                }
                else if (pVal.IsItemPressed(Button.CreatorWebsite))
                {
                    LaunchWebsite(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
            }
        }

        /// <summary>
        /// Launches the email.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void LaunchEmail(B1Form eventForm)
        {
            // Holds what CheckAndShowDataInFile copied from the package, cut to 254 characters,
            // and is empty before a file is loaded or after a rejected file.
            string email = eventForm.UserDatasources[UserdataSource.CreatorEmail].ValueAsString;

            if (!string.IsNullOrEmpty(email))
            {
                // The address gets the mailto scheme in front before it is passed to the launcher.
                SBO.Businesslogic.ExternalLauncher.Run(string.Format("mailto:{0}", email));
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoEmailDefined);
            }
        }

        /// <summary>
        /// Launches the website.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void LaunchWebsite(B1Form eventForm)
        {
            string website = eventForm.UserDatasources[UserdataSource.CreatorWebsite].ValueAsString;
            Uri websiteUri;

            // Trimming lets a package value with surrounding spaces still form an address, and
            // text that cannot become an http or https address gets the same warning as an empty
            // field.
            if (!string.IsNullOrEmpty(website) && TryGetWebUri(website.Trim(), out websiteUri))
            {
                // AbsoluteUri is the parsed, normalized form, so a value that TryGetWebUri
                // prefixed with http is launched with that scheme.
                SBO.Businesslogic.ExternalLauncher.Run(websiteUri.AbsoluteUri);
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoWebsiteDefined);
            }
        }

        /// <summary>
        /// Gets an http or https address from the given website text.
        /// </summary>
        /// <param name="website">The website text.</param>
        /// <param name="uri">The resulting address.</param>
        /// <returns>True if the text is an http or https address</returns>
        private static bool TryGetWebUri(string website, out Uri uri)
        {
            // Text is used as it is when it parses as an absolute, non-file address. A local drive
            // path parses as a file address and text with no scheme fails to parse, so both are
            // retried below.
            if (!Uri.TryCreate(website, UriKind.Absolute, out uri) || uri.IsFile)
            {
                if (!Uri.TryCreate(Uri.UriSchemeHttp + Uri.SchemeDelimiter + website, UriKind.Absolute, out uri))
                {
                    return false;
                }
            }

            // Only http and https pass. Text that parsed with another scheme, such as mailto:, is
            // refused here instead of being prefixed.
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Imports the specified event form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void Import(B1Form eventForm)
        {
            // Options are read from the checkbox datasources when Import is pressed, so changes
            // made after browsing still apply.
            var config = GetImportOptions(eventForm);

            string file = eventForm.UserDatasources[UserdataSource.ConfigurationFile].ValueAsString;

            // CheckAndShowDataInFile writes the file datasource only after every check passes and
            // clears it when one fails, so an empty value also covers a rejected file.
            if (!string.IsNullOrEmpty(file))
            {
                // Declining the prompt leaves the form open and changes nothing, not even the
                // counter.
                if (Notification.Prompt(Config.LRF.Translation.ImportSelectedConfigurationFileThisCanTakeSeveralMinutesDependingOnPackageContent))
                {
                    // The counter goes up before the import runs, so it also counts an import
                    // whose controller call throws.
                    Module.MassImportCount += 1;
                    // A new controller is built from the stored path and the current options,
                    // because the one made while browsing is not kept.
                    ConfigurationPackageController controller = new ConfigurationPackageController(file, config);
                    controller.Import();
                    // The form closes only after Import returns, so an exception from the import
                    // leaves it open.
                    eventForm.Close();
                }
            }
            else
            {
                Notification.StatusbarError(Translation.NoConfigurationFileSelected);
            }
        }

        /// <summary>
        /// Browses the file.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void BrowseFile(B1Form eventForm)
        {
            // The dialog allows a single .bcp file, and RestoreDirectory puts the working
            // directory back after the choice.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "B1UP Configuration Package (*.bcp)|*.bcp";
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;

            string file = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(ofd);
            if (!string.IsNullOrEmpty(file))
            {
                // Loading and checks run only when a file was chosen. Otherwise the previous file,
                // fields and grid stay as they were.
                CheckAndShowDataInFile(eventForm, file);
            }
        }

        /// <summary>
        /// Checks and shows data in file.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="file">The file.</param>
        private static void CheckAndShowDataInFile(B1Form eventForm, string file)
        {
            // Rows are cleared before any check, so the content grid stays empty after a rejected
            // file.
            B1DataTable dataToImport = eventForm.DataTables[DataTable.DataToImport.Uid];
            dataToImport.Rows.Clear();

            ConfigurationPackageImportOptions importConfig = GetImportOptions(eventForm);

            // The controller needs the import options to be built, even though here it is used
            // only to read the package.
            ConfigurationPackageController controller = new ConfigurationPackageController(file, importConfig);

            ConfigurationPackage configurationPackage = controller.GetConfigurationPackageFromFile();

            Version fileConfig = configurationPackage.ConfigurationPackageInformation.GetRequiredVersion();
            // The current add-on configuration supplies the module switches tested below.
            Config.Model.Configuration currentConfig = Controller.ConfigurationController.GetConfiguration();
            ValidationResult validationResult = new ValidationResult();
            Version currentVersion = Addon.AddonData.AssemblyVersion;

            // Check current version against required version in config
            if (fileConfig > currentVersion)
            {
                // The package version is compared with the running assembly version. For example,
                // a package that requires 2.5 on a running 2.4 adds one entry naming both
                // versions, and equal versions pass.
                validationResult.Add(new ValidationResultEntry(string.Format(Translation.CannotImportConfigurationAsItRequireB1UpXAndYouOnlyHaveB1UpY, fileConfig, currentVersion)));
            }

            // Check modules
            if (configurationPackage.B1Validations.Count > 0 && !currentConfig.UseB1ValidationSystem)
            {
                // Each module test fires only when the package has entries for that module and the
                // module is switched off in the current configuration. All failures are collected
                // so the user sees every problem at once.
                validationResult.Add(new ValidationResultEntry(Translation.B1ValidationSystemIsNotActive));
            }

            if (configurationPackage.FunctionButtons.Count > 0 && !currentConfig.UseFunctionButtons)
            {
                validationResult.Add(new ValidationResultEntry(Translation.FunctionButtonsIsNotActive));
            }

            if (configurationPackage.ItemPlacementTools.Count > 0 && !currentConfig.UseItemPlacementTool)
            {
                validationResult.Add(new ValidationResultEntry(Translation.ItemPlacementToolIsNotActive));
            }

            if (configurationPackage.MandatoryFields.Count > 0 && !currentConfig.UseMandatoryFields)
            {
                validationResult.Add(new ValidationResultEntry(Translation.MandatoryFieldsIsNotActive));
            }

            if (configurationPackage.B1SearchCustomizations.Count > 0 && !currentConfig.UseB1Search)
            {
                validationResult.Add(new ValidationResultEntry(Translation.B1SearchIsNotActive));
            }

            // Any entry, whether about the version or a module, rejects the whole file. Nothing is
            // filled in partly.
            if (validationResult.HasEntries)
            {
                // Do not have compatible version with file
                eventForm.UserDatasources[UserdataSource.ConfigurationFile].ValueAsString = string.Empty;
                // Clearing the file path is what blocks Import. Clearing the creator fields keeps
                // an earlier accepted file's details off the screen, while the checkbox options
                // are kept.
                eventForm.UserDatasources[UserdataSource.CreatorEmail].ValueAsString = string.Empty;
                eventForm.UserDatasources[UserdataSource.CreatorName].ValueAsString = string.Empty;
                eventForm.UserDatasources[UserdataSource.CreatorWebsite].ValueAsString = string.Empty;
                eventForm.UserDatasources[UserdataSource.Description].ValueAsString = string.Empty;

                // Display error message
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.MessageBoxErrorOnError, validationResult, Translation.YourCurrentB1UpConfigurationIsNotCompatibleWithThisConfigurationFile + Environment.NewLine, string.Empty, "- " + "M" + Environment.NewLine);
            }
            else
            {
                // Set input
                using (eventForm.Freeze())
                {
                    // The form stays frozen while all fields and rows are written, so it redraws
                    // once at the end.
                    eventForm.UserDatasources[UserdataSource.ConfigurationFile].ValueAsString = file;
                    // Creator values are cut to 254 characters to fit the 254-character
                    // datasources made in DesignForm. The description datasource is long text and
                    // is not cut.
                    eventForm.UserDatasources[UserdataSource.CreatorName].ValueAsString = configurationPackage.ConfigurationPackageInformation.CreatorName.ShortenString(254);
                    eventForm.UserDatasources[UserdataSource.CreatorEmail].ValueAsString = configurationPackage.ConfigurationPackageInformation.CreatorEmail.ShortenString(254);
                    eventForm.UserDatasources[UserdataSource.CreatorWebsite].ValueAsString = configurationPackage.ConfigurationPackageInformation.CreatorWeb.ShortenString(254);
                    // Line feeds are turned into carriage returns before the text goes into the
                    // multi-line description area.
                    eventForm.UserDatasources[UserdataSource.Description].ValueAsString = configurationPackage.ConfigurationPackageInformation.Description.Replace("\n", "\r");
                    var metadataWarningField = eventForm.StaticTexts[StaticText.MetadataWarning];
                    // The warning starts hidden in DesignForm and is set again for every accepted
                    // file, visible only when the package contains metadata.
                    metadataWarningField.Visible = configurationPackage.ContainsMetadata();
                    var importUniversalFunctionField = eventForm.CheckBoxes[Checkbox.ImportUniversalFunctionsWithNewUids];
                    // The checkbox for new universal function ids is shown only when the package
                    // has universal functions. Hiding it does not reset its value, which
                    // GetImportOptions still reads.
                    importUniversalFunctionField.Visible = configurationPackage.UniversalFunctions.Count > 0;
                    // All sections below share index. Each section appends as many rows as it has
                    // entries and fills them from the current index, so for 2 tables and 3 fields
                    // the tables take rows 0 and 1, the fields take rows 2 to 4, and index ends at
                    // 5.
                    int index = 0;

                    if (configurationPackage.MetadataTables.Count > 0)
                    {
                        // The label carries the section count and is written on every row of the
                        // section. Grouping by this first column in FormatGrid therefore gives one
                        // group per section, headed by a label ending in (2) for two tables.
                        string moduleName = string.Format("{0} ({1})", Translation.MetadataTables, configurationPackage.MetadataTables.Count);
                        // Appends that many empty rows at once. The loop then fills them through
                        // the shared index.
                        dataToImport.Rows.Add(configurationPackage.MetadataTables.Count);
                        foreach (UdfTable udt in configurationPackage.MetadataTables)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // Tables show their description with the table name in parentheses.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", udt.Description, udt.TableName));
                            index++;
                        }
                    }

                    if (configurationPackage.MetadataFields.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.MetadataFields, configurationPackage.MetadataFields.Count);
                        dataToImport.Rows.Add(configurationPackage.MetadataFields.Count);
                        foreach (UdfField udf in configurationPackage.MetadataFields)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // Fields show their description, with the table id and alias id joined
                            // by a dash inside the parentheses.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", udf.Description, udf.TableId + " - " + udf.AliasId));
                            index++;
                        }
                    }

                    if (configurationPackage.MetadataUdos.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.MetadataUdo, configurationPackage.MetadataUdos.Count);
                        dataToImport.Rows.Add(configurationPackage.MetadataUdos.Count);
                        foreach (Udo udo in configurationPackage.MetadataUdos)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // User-defined objects show their name with their type in parentheses.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", udo.Name, udo.Type));
                            index++;
                        }
                    }

                    if (configurationPackage.MetadataKeys.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.MetadataKeys, configurationPackage.MetadataKeys.Count);
                        dataToImport.Rows.Add(configurationPackage.MetadataKeys.Count);
                        foreach (UdfKeys udfKeys in configurationPackage.MetadataKeys)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // Keys show the key name with the table name in parentheses.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", udfKeys.KeyName, udfKeys.TableName));
                            index++;
                        }
                    }

                    if (configurationPackage.UniversalFunctions.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.UniversalFunctions, configurationPackage.UniversalFunctions.Count);
                        dataToImport.Rows.Add(configurationPackage.UniversalFunctions.Count);
                        foreach (UniversalFunctions.Model.Configuration ufConfig in configurationPackage.UniversalFunctions)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // The function type text is built by the universal functions
                            // configuration controller from each configuration.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", ufConfig.Name, UniversalFunctions.Control.ConfigurationController.GetFunctionTypeDescription(ufConfig)));
                            index++;
                        }
                    }

                    if (configurationPackage.B1Validations.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.B1ValidationSystem, configurationPackage.B1Validations.Count);
                        dataToImport.Rows.Add(configurationPackage.B1Validations.Count);
                        foreach (ValidationConfig validationConfig in configurationPackage.B1Validations)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // Validations show the form type of their trigger in the parentheses.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", validationConfig.Name, validationConfig.Trigger.FormType));
                            index++;
                        }
                    }

                    if (configurationPackage.FunctionButtons.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.FunctionButtons, configurationPackage.FunctionButtons.Count);
                        dataToImport.Rows.Add(configurationPackage.FunctionButtons.Count);
                        foreach (FunctionButtons.Model.Configuration fbConfig in configurationPackage.FunctionButtons)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", fbConfig.Description, fbConfig.FormType));
                            index++;
                        }
                    }

                    if (configurationPackage.ItemPlacementTools.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.ItemPlacementTool, configurationPackage.ItemPlacementTools.Count);
                        dataToImport.Rows.Add(configurationPackage.ItemPlacementTools.Count);
                        foreach (ItemPlacementTool.Model.IptConfiguration itpConfig in configurationPackage.ItemPlacementTools)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", itpConfig.Description, itpConfig.FormType));
                            index++;
                        }
                    }

                    if (configurationPackage.MandatoryFields.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.MandatoryFields, configurationPackage.MandatoryFields.Count);
                        dataToImport.Rows.Add(configurationPackage.MandatoryFields.Count);
                        foreach (MandatoryFields.Model.MandatoryFieldConfiguration mfConfig in configurationPackage.MandatoryFields)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} ({1})", mfConfig.Description, mfConfig.FormType));
                            index++;
                        }
                    }

                    if (configurationPackage.B1SearchCustomizations.Count > 0)
                    {
                        string moduleName = string.Format("{0} ({1})", Translation.B1Search, configurationPackage.B1SearchCustomizations.Count);
                        dataToImport.Rows.Add(configurationPackage.B1SearchCustomizations.Count);
                        foreach (B1Search.Model.SearchCustomization sc in configurationPackage.B1SearchCustomizations)
                        {
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Module, index, moduleName);
                            // Search customizations use a name, dash, remarks layout instead of
                            // parentheses.
                            dataToImport.SetValue(DataTable.DataToImport.Columns.Description, index, string.Format("{0} - {1}", sc.Name, sc.Remarks));
                            index++;
                        }
                    }

                    // Captions, collapsing and column widths are applied again after the rows
                    // change. DesignForm also runs this on the empty grid.
                    FormatGrid(eventForm);
                }
            }
        }

        /// <summary>
        /// Gets the import options.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns>Import options</returns>
        private static ConfigurationPackageImportOptions GetImportOptions(B1Form eventForm)
        {
            // The constructor takes the remove-user-settings flag first and the new-ids flag
            // second. Both come from the one-character datasources bound to the checkboxes.
            return new ConfigurationPackageImportOptions(eventForm.UserDatasources[UserdataSource.RemoveUserSettingsFromConfigurations].ValueAsBoolean, eventForm.UserDatasources[UserdataSource.ImportUniversalFunctionsWithNewUids].ValueAsBoolean);
        }
        #endregion

        #region Open Method

        /// <summary>
        /// Opens a new instance of the Mass Import form..
        /// </summary>
        public static void OpenForm()
        {
            // DesignForm returns a saved design when one exists and builds one only otherwise.
            var form = DesignForm();
            using (form.Freeze())
            {
                // Defaults are set on every open, so new universal function ids start checked and
                // removing user settings starts unchecked, whatever was chosen last time.
                form.UserDatasources[UserdataSource.ImportUniversalFunctionsWithNewUids].ValueAsBoolean = true;
                form.UserDatasources[UserdataSource.RemoveUserSettingsFromConfigurations].ValueAsBoolean = false;
            }
        }

        private static B1Form DesignForm()
        {
            // A saved design is looked up by form type. Only when none is found is the form built
            // below and saved by SaveToXML at the end, so layout changes here take effect only
            // when GetFromXml finds nothing.
            var newForm = B1Form.GetFromXml(FormType);
            if (newForm == null)
            {
                // Create new instance of form
                newForm = new B1Form(Translation.MassImportOfB1UsabilityPackageConfigurations, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 650, 595, false);

                // Create Datasources
                newForm.UserDatasources.Add(UserdataSource.ConfigurationFile, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                // The two option datasources are one-character short texts bound to the
                // checkboxes, and the rest of the class reads and writes them as booleans.
                newForm.UserDatasources.Add(UserdataSource.ImportUniversalFunctionsWithNewUids, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserdataSource.RemoveUserSettingsFromConfigurations, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                // The 254-character size matches the ShortenString(254) calls in
                // CheckAndShowDataInFile.
                newForm.UserDatasources.Add(UserdataSource.CreatorName, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                newForm.UserDatasources.Add(UserdataSource.CreatorEmail, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                newForm.UserDatasources.Add(UserdataSource.CreatorWebsite, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                newForm.UserDatasources.Add(UserdataSource.Description, SAPbouiCOM.BoDataType.dt_LONG_TEXT);

                // Create Datatable for grid
                var dataTable = newForm.DataTables.Add(DataTable.DataToImport.Uid);
                // Module is the first column, so the grid's collapse level of 1 in FormatGrid
                // groups rows by it.
                dataTable.Columns.Add(DataTable.DataToImport.Columns.Module, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.DataToImport.Columns.Description, SAPbouiCOM.BoFieldsType.ft_Text, 254);

                var chooseFileField = newForm.StaticTexts.Add(StaticText.ChooseConfiguration, Translation.ChooseConfigurationPackageToImport, 600);
                chooseFileField.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
                var creatorField = newForm.StaticTexts.Add(StaticText.Creator, Translation.Creator, 100);
                var fileField = newForm.StaticTexts.Add(StaticText.File, Translation.ConfigurationFile, 100);
                var creatorEmailField = newForm.StaticTexts.Add(StaticText.CreatorEmail, SboTranslation.Email, 100);
                var creatorWebsiteField = newForm.StaticTexts.Add(StaticText.CreatorWebsite, SboTranslation.WebSite, 100);
                var descriptionField = newForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
                var contentField = newForm.StaticTexts.Add(StaticText.Content, Translation.Content, 100);
                var metadataWarningField = newForm.StaticTexts.Add(StaticText.MetadataWarning, Translation.NbSelectedPackageContainsMetadataItIsRecommendThatYouOnlyImportWhileAllOtherPeopleAreLoggedOut, 600);
                metadataWarningField.ForeColorEx = System.Drawing.Color.Maroon;
                // Stays hidden until CheckAndShowDataInFile finds metadata in a package.
                metadataWarningField.Visible = false;

                var fileEdit = newForm.EditTexts.Add(EditText.ConfigurationFile, Translation.ConfigurationFile, UserdataSource.ConfigurationFile, 475);
                // All detail fields are read-only, so in this class the file path is set only
                // through the browse button.
                fileEdit.Enabled = false;
                var creatorEdit = newForm.EditTexts.Add(EditText.Creator, Translation.Creator, UserdataSource.CreatorName, 475);
                creatorEdit.Enabled = false;
                var creatorEmailEdit = newForm.EditTexts.Add(EditText.CreatorEmail, SboTranslation.Email, UserdataSource.CreatorEmail, 475);
                creatorEmailEdit.Enabled = false;
                var creatorWebsiteEdit = newForm.EditTexts.Add(EditText.CreatorWebsite, SboTranslation.WebSite, UserdataSource.CreatorWebsite, 475);
                creatorWebsiteEdit.Enabled = false;
                var descriptionEdit = newForm.EditTexts.AddTextArea(EditText.Description, SboTranslation.Description, UserdataSource.Description, 491, 50, true);
                descriptionEdit.Enabled = false;

                var importUniversalFunctionsField = newForm.CheckBoxes.Add(Checkbox.ImportUniversalFunctionsWithNewUids, Translation.ImportUniversalFunctionsWithNewUidsToEnsureUniqueCodes, UserdataSource.ImportUniversalFunctionsWithNewUids, 350);
                // Stays hidden until a package with universal functions is loaded.
                importUniversalFunctionsField.Visible = false;
                var removeUserSettingsField = newForm.CheckBoxes.Add(Checkbox.RemoveUserSettingsFromConfigurations, Translation.RemoveUserSettingsFromConfigurations, UserdataSource.RemoveUserSettingsFromConfigurations, 250);

                var grid = newForm.Grids.Add(Grid.DataToImport, dataTable, 1, 491, 350, SAPbouiCOM.BoMatrixSelect.ms_None);

                var browseButton = newForm.Buttons.Add(Button.Browse, "...", 20, 14);
                // Import is added as the OK button. EventItem does not handle the cancel button.
                newForm.Buttons.AddOk(Button.Import, SboTranslation.Import);
                newForm.Buttons.AddCancel();
                // The two small < buttons call LaunchEmail and LaunchWebsite for the field beside
                // them.
                var emailUrlButton = newForm.Buttons.Add(Button.CreatorEmail, "<", 20, 14);
                var websiteUrlButton = newForm.Buttons.Add(Button.CreatorWebsite, "<", 20, 14);

                // Style
                chooseFileField.Move(5, 5);
                fileEdit.PlaceBelow(chooseFileField, 5);
                fileField.PlaceBelow(chooseFileField, 10);
                // Labels and edit fields are passed in display order, label before field. The
                // description pair comes last, so the content label is placed relative to it next.
                newForm.PlaceItems(2, true, fileField, fileEdit, creatorField, creatorEdit, creatorEmailField, creatorEmailEdit, creatorWebsiteField, creatorWebsiteEdit, descriptionField, descriptionEdit);
                contentField.PlaceBelow(descriptionField, 40);
                grid.PlaceRightTo(contentField);
                emailUrlButton.PlaceRightTo(creatorEmailEdit, 1);
                websiteUrlButton.PlaceRightTo(creatorWebsiteEdit, 1);
                browseButton.PlaceRightTo(fileEdit, 1);
                emailUrlButton.LinkTo(creatorEmailEdit);
                browseButton.LinkTo(fileEdit);
                websiteUrlButton.LinkTo(creatorWebsiteEdit);
                // The warning is placed 10 above the Import button, which is looked up by its id.
                metadataWarningField.PlaceAboveEx(Button.Import, 10);
                importUniversalFunctionsField.PlaceRightTo("2");
                // Moves the checkbox 5 up after placing it.
                importUniversalFunctionsField.Move(0, -5);
                removeUserSettingsField.PlaceBelow(importUniversalFunctionsField);
                newForm.SetTabOrder(fileEdit, creatorEdit, creatorEmailEdit, creatorWebsiteEdit, descriptionEdit);
                // The grid is formatted here on the empty data table and again each time rows are
                // loaded.
                FormatGrid(newForm);
                newForm.AddSupportForHebrewLanguage();
                // Saving the design lets GetFromXml return it on later opens.
                newForm.SaveToXML();
            }

            return newForm;
        }

        /// <summary>
        /// Works on any form that holds the DataToImport grid, so it serves both the new design and
        /// the event form.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.DataToImport];
            // A collapse level of 1 groups rows by the first column, Module. CollapseAll at the
            // end closes every group, so the grid first lists one line per section.
            grid.CollapseLevel = 1;
            // The grid and both columns are read-only, and nothing in the grid feeds the import.
            grid.Enabled = false;
            var ufField = grid.Columns[DataTable.DataToImport.Columns.Module];
            ufField.Editable = false;
            ufField.TitleObject.Caption = Translation.Module;
            var itemField = grid.Columns[DataTable.DataToImport.Columns.Description];
            itemField.Editable = false;
            itemField.TitleObject.Caption = SboTranslation.Description;
            // Columns are resized after the captions are set, so widths fit the translated titles.
            grid.AutoResizeColumns();
            grid.Rows.CollapseAll();
        }

        /// <summary>
        /// Shows the help.
        /// </summary>
        /// <param name="eventForm">Event form</param>
        /// <param name="args">Help event args</param>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs args)
        {
            base.ShowHelp(eventForm, args);
            // Set after the base call, so this topic replaces any value the base chose.
            args.TopicId = "MassImporter";
        }
        #endregion

        #region Form Locals
        /// <summary>
        /// Button item ids used by both DesignForm and EventItem. Each must stay unique on the
        /// form.
        /// </summary>
        private struct Button
        {
            public const string Browse = "BOY_4";
            public const string Import = "BOY_5";
            public const string CreatorEmail = "BOY_20";
            public const string CreatorWebsite = "BOY_21";
        }

        /// <summary>
        /// Checkbox item ids, separate from the UserdataSource ids the checkboxes are bound to.
        /// </summary>
        private struct Checkbox
        {
            public const string ImportUniversalFunctionsWithNewUids = "BOY_7";
            public const string RemoveUserSettingsFromConfigurations = "BOY_8";
        }

        /// <summary>
        /// Names the grid's data table and its two columns, in the order DesignForm creates them.
        /// </summary>
        private struct DataTable
        {
            public struct DataToImport
            {
                public const string Uid = "BOY_11";
                public struct Columns
                {
                    public const string Module = "BOY_11a";
                    public const string Description = "BOY_11b";
                }
            }
        }

        /// <summary>
        /// Read-only edit field ids. Each field is bound to the matching entry in UserdataSource.
        /// </summary>
        private struct EditText
        {
            public const string ConfigurationFile = "BOY_3";
            public const string Creator = "BOY_16";
            public const string CreatorEmail = "BOY_17";
            public const string CreatorWebsite = "BOY_18";
            public const string Description = "BOY_19";
        }

        private struct Grid
        {
            public const string DataToImport = "BOY_12";
        }

        private struct StaticText
        {
            public const string ChooseConfiguration = "BOY_1";
            public const string File = "BOY_27";
            public const string Content = "BOY_28";
            public const string MetadataWarning = "BOY_2";
            public const string Creator = "BOY_13";
            public const string CreatorEmail = "BOY_26";
            public const string CreatorWebsite = "BOY_14";
            public const string Description = "BOY_15";
        }

        /// <summary>
        /// Datasource ids that the handlers read and write. The file, creator and description
        /// values live here, not in the edit items.
        /// </summary>
        private struct UserdataSource
        {
            public const string ConfigurationFile = "BOY_6";
            public const string ImportUniversalFunctionsWithNewUids = "BOY_9";
            public const string RemoveUserSettingsFromConfigurations = "BOY_10";
            public const string CreatorName = "BOY_22";
            public const string CreatorEmail = "BOY_23";
            public const string CreatorWebsite = "BOY_24";
            public const string Description = "BOY_25";
        }
        #endregion
    }
}
