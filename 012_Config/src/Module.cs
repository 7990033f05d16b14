/*
 * Acts as the root module of the add-on. It registers a fixed set of submodules, then at startup
 * creates its tables and fields, loads plugins, readies the submodules and starts partner plugins.
 * After that it passes each UI event first to licensed, activated submodules and then to licensed
 * partner plugins. Every event handler shares the event object's BubbleEvent flag, so any receiver
 * that sets it false ends the rest of the chain. SubModules and the plugin flags are static and
 * shared with UpdateConfig and the help and feedback code, and SetupData must run before
 * PostStartup, which only launches plugin processes once SetupData has marked the plugin system
 * active.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Config.Controller;
using Config.Controller.Plugin;
using Config.LRF;
using Config.Model;
using Config.View;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using static SBO.UI.FormItems.B1DBDatasource;
using Shared.Control;
using UserDefinedTables = SBO.DI.Metadata.UserDefinedTables;
using UserDefinedFields = SBO.DI.Metadata.UserDefinedFields;

namespace Config
{
    public class Module : ModuleAdapter
    {
        #region Constants

        /// <summary>
        /// Used both as the key passed to AddSpecial and as a case label in GetAddonHumanName. The
        /// trailing space is part of the key, so any uid compared against it must carry the space
        /// too.
        /// </summary>
        public const string SpecialModuleUniversalFunctions = "X_BOY_UNI ";

        #endregion
        
        #region Member variables

        /// <summary>
        /// Passed to EulaVersionController.ShouldShowEula and EulaVersionForm.OpenForm in
        /// PostLicenseCheck, so changing it changes the version the EULA check compares against and
        /// the one the form is opened with.
        /// </summary>
        internal static Version EulaVersion = new Version(1, 0, 0, 0);

        /// <summary>
        /// Static counters that ReportFeedback sends as summed entries. In this file they are only
        /// read, so whatever code increments them decides what they count.
        /// </summary>
        internal static int FeedbackHelpCount;
        internal static int FeedbackUrlCount;
        internal static int FeedbackWizardCount;

        /// <summary>
        /// Used once, in LoadElderixPlugins, to prepare and clean up on the company plugin list
        /// before the submodule-style plugins are initialized.
        /// </summary>
        private readonly LoaderHelperController _loaderHelperController;
        /// <summary>
        /// Creates the submodule-style plugins in SetupData and starts the separately run plugin
        /// processes in PostStartup.
        /// </summary>
        private readonly ElderixLoaderController _elderixLoaderController;
        /// <summary>
        /// Builds the partner plugin list that LoadPartnerPlugins stores in _partnerPlugins.
        /// </summary>
        private readonly PartnerLoaderController _partnerLoaderController;
        private readonly MigrationController _migrationController;
        private readonly AutomaticUpdateController _automaticUpdateController;
        /// <summary>
        /// Called only from the delayed background task that SetupData starts, never on the calling
        /// thread.
        /// </summary>
        private readonly SapUsageStatsController _sapUsageStatsController;
        /// <summary>
        /// Partner plugins keyed by identifier; the key is what HandlePluginException logs and
        /// shows. The constructor creates it empty, so every event loop over it does nothing until
        /// LoadPartnerPlugins replaces it.
        /// </summary>
        private List<KeyValuePair<string, Elderix.Plugin.IPlugin>> _partnerPlugins;
        /// <summary>
        /// Filled by PostStartup and killed by EventShutdown when fullShutdown is false; it stays
        /// empty when the plugin system is inactive.
        /// </summary>
        private List<Process> _elderixPluginProcesses;
        /// <summary>
        /// Null until the background task in SetupData has slept five minutes and fetched the
        /// statistics. If that fetch throws, the exception is swallowed and the field stays null
        /// for the session, and ReportFeedback then sends no SAP_ entries.
        /// </summary>
        private SapUsageStats _sapUsageStats;

        /// <summary>
        /// Set to true only in CheckIfPluginSystemIsActive and never reset here. It gates loading
        /// of both plugin kinds in SetupData and the process start in PostStartup, and being static
        /// it is shared by every Module instance.
        /// </summary>
        private static bool _isPluginSystemActive;
        /// <summary>
        /// Set after the partner plugin step in SetupData even when the plugin system was inactive,
        /// so a later SetupData call loads no plugins at all. It stays false only if that step
        /// throws before the assignment.
        /// </summary>
        private static bool _isPluginsStarted;
        /// <summary>
        /// Seconds spent in LoadPartnerPlugins, reported in feedback; it stays 0 when the plugin
        /// system was inactive or the plugins were already started.
        /// </summary>
        private static double _pluginStartupTime;

        internal static int MassImportCount;
        #endregion

        #region Constructors

        /// <summary>
        /// This is the start of every module in the system.  
        /// </summary>
        /// <param name="addonData"> </param>
        public Module(AddonData addonData)
            : base(addonData)
        {
            _loaderHelperController = new LoaderHelperController();
            _elderixLoaderController = new ElderixLoaderController();
            _partnerLoaderController = new PartnerLoaderController();
            _migrationController = new MigrationController();
            _automaticUpdateController = new AutomaticUpdateController();
            // Starting with empty lists lets the event handlers and EventShutdown iterate safely
            // before any plugin has been loaded.
            _partnerPlugins = new List<KeyValuePair<string, Elderix.Plugin.IPlugin>>();
            _elderixPluginProcesses = new List<Process>();
            // SubModules is a static property, so each new Module replaces the collection that
            // UpdateConfig, RemoveSubMenuMenuItems and the other static helpers work on.
            SubModules = new SubModuleCollection();
            _sapUsageStatsController = new SapUsageStatsController();

            #region Adding SubModule-Modules

            QuickCreate.Module quickCreate = new QuickCreate.Module(addonData);

            ValidationSystem.Module validationSystemModule = new ValidationSystem.Module(addonData);

            FunctionButtons.Module functionButtonsModule = new FunctionButtons.Module(addonData);

            ItemPlacementTool.Module itemPlacementToolModule = new ItemPlacementTool.Module(addonData);

            MandatoryFields.Module mandatoryFieldsModule = new MandatoryFields.Module(addonData);

            Toolbox.Module toolboxModule = new Toolbox.Module(addonData);

            DefaultData.Module defaultDataModule = new DefaultData.Module(addonData);

            RecurringInvoices.Module recurringInvoiceModule = new RecurringInvoices.Module(addonData);

            ExchangeRates.Module exchangeRatesModule = new ExchangeRates.Module(addonData);

            LetterMerge.Module letterMergeModule = new LetterMerge.Module(addonData);

            TemplateSystem.Module templateSystemModule = new TemplateSystem.Module(addonData);

            PLDExtensions.Module pldExtensionsModule = new PLDExtensions.Module(addonData);

            TabControl.Module tabControlModule = new TabControl.Module(addonData);

            AddAndEditMenus.Module addAndEditMenusModule = new AddAndEditMenus.Module(addonData);

            B1Search.Module b1SearchModule = new B1Search.Module(addonData);

            UniversalFunctions.Module universalFunctionsModule = new UniversalFunctions.Module(addonData);

            MasterDataManager.Module masterDataManagerModule = new MasterDataManager.Module(addonData);

            ReadOnly.Module readOnlyModule = new ReadOnly.Module(addonData);

            RightClickMenuCreator.Module rightClickMenuCreator = new RightClickMenuCreator.Module(addonData);

            B1Dashboard.Module b1DashboardModule = new B1Dashboard.Module(addonData);

            // These five submodules set ModuleLicenseCheck with their own product identifier. The
            // submodules above do not set these properties here.
            B1Print.Module b1PrintModule =
                new B1Print.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_PRINT"};

            B1DocumentManager.Module b1DocumentManager =
                new B1DocumentManager.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_95_B1DM"};

            B1Budget.Module b1Budget =
                new B1Budget.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_BUDGET"};

            B1MailChimp.Module b1MailChimp =
                new B1MailChimp.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_MAILCHIMP"};

            B1TimeTask.Module b1TimeTask =
                new B1TimeTask.Module(addonData) {ModuleLicenseCheck = true, ModuleProductIdentifier = "BOY_38_B1TT"};

            // The uids here are the names GetAddonHumanName switches on and the flag field names
            // created in SetupFields, and SetupData and
            // DisableB1SearchToolbarAtStartupIfB1DashboardIsAlsoActive look submodules up by them.
            // Each event handler walks SubModules in its enumeration order, so a module enumerated
            // earlier can cancel an event before later modules see it.
            SubModules.Add(new SubModule("BOY_BVAL", validationSystemModule));

            SubModules.Add(new SubModule("BOY_FB", functionButtonsModule));

            SubModules.Add(new SubModule("BOY_LETT", letterMergeModule));

            SubModules.Add(new SubModule("BOY_IPT", itemPlacementToolModule));

            SubModules.Add(new SubModule("BOY_MAN", mandatoryFieldsModule));

            SubModules.Add(new SubModule("BOY_QC", quickCreate));

            SubModules.Add(new SubModule("BOY_TOOL", toolboxModule));

            SubModules.Add(new SubModule("BOY_DEF", defaultDataModule));

            SubModules.Add(new SubModule("BOY_ABON", recurringInvoiceModule));

            SubModules.Add(new SubModule("BOY_VEK", exchangeRatesModule));

            SubModules.Add(new SubModule("BOY_TEMP", templateSystemModule));

            SubModules.Add(new SubModule("BOY_PLIE", pldExtensionsModule));

            SubModules.Add(new SubModule("BOY_TABCTRL", tabControlModule));

            SubModules.Add(new SubModule("BOY_AAEM", addAndEditMenusModule));

            SubModules.Add(new SubModule("BOY_B1SE", b1SearchModule));

            SubModules.Add(new SubModule("BOY_READONLY", readOnlyModule));

            SubModules.Add(new SubModule("BOY_RCMC", rightClickMenuCreator));

            // Universal functions is registered with AddSpecial instead of Add and has no Use flag
            // field in SetupFields.
            SubModules.AddSpecial(new SubModule(SpecialModuleUniversalFunctions, universalFunctionsModule));

            SubModules.Add(new SubModule("BOY_MDM", masterDataManagerModule));

            SubModules.Add(new SubModule("BOY_B1DASH", b1DashboardModule));

            SubModules.Add(new SubModule("BOY_B1PRINT", b1PrintModule));

            SubModules.Add(new SubModule("BOY_B1DM", b1DocumentManager));

            SubModules.Add(new SubModule("BOY_B1BUDGET", b1Budget));

            SubModules.Add(new SubModule("BOY_B1CHIMP", b1MailChimp));

            SubModules.Add(new SubModule("BOY_B1TT", b1TimeTask));

            #endregion

            // The update check is tied to the end of the license check and does not run during
            // construction.
            Addon.LicenseCheckCompleted += LicenseCheckComplete;
            // Requests from the categories form to open the overview are routed to
            // OpenConfigOverviewForm.
            Shared.View.ConfigCategoriesForm.OverviewFormOpenEvent += OpenConfigOverviewForm;

            OverwrittenHelpFileName = "B1UP.chm";
            // Lets the universal function configuration form ask
            // IsAllowedToRemoveUniversalFunction before a removal. The hook is static, so the most
            // recently constructed Module owns it.
            UniversalFunctions.View.ConfigurationForm.AllowRemoveCheckAction = IsAllowedToRemoveUniversalFunction;
        }

        private void OpenConfigOverviewForm(Shared.View.OverviewFormEventArgs e)
        {
            // Opens the overview filtered by the event's category code with no form type.
            // EventMenu opens the same form the other way round, with a form type and no category
            // code.
            new ConfigOverviewForm(e.OverviewCategoryCode, null);
        }

        private void LicenseCheckComplete(EventArgs e)
        {
            // AddonData is handed to the update check unchanged.
            _automaticUpdateController.CheckForUpdates(AddonData);
        }

        #endregion

        #region Properties

        public static SubModuleCollection SubModules { get; private set; }

        #endregion

        #region Events

        public override FeedbackModule ReportFeedback()
        {
            //Fetch feedback from SubModules
            foreach (SubModule module in SubModules.Where(s => s.Activated && s.HasActivatedLicense()))
            {
                // Feedback is gathered only from submodules that are both activated and licensed.
                // A failure in one of them is logged with its uid, and the loop continues with the
                // next.
                try
                {
                    SBO.Feedback.Control.Controller.AddFeedbackModule(module.Module.ReportFeedback());
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry(string.Format("Error collecting feedback from module in config: {0} : {1}", module.Uid, ex));
                }
            }

            // This entry lists every submodule, inactive ones included. Each one is flagged true
            // only when it is both licensed and activated, so an activated module whose license
            // fails reports false.
            FeedbackModule moduleFeedback = new FeedbackModule("BOY_B1UP", "Config");
            foreach (SubModule module in SubModules)
            {
                moduleFeedback.AddEntry(new ModuleEntry(GetAddonHumanName(module.Uid), module.HasActivatedLicense() && module.Activated));
            }

            Configuration configuration = ConfigurationController.GetConfiguration();

            moduleFeedback.AddEntry(new ModuleEntry("Refresh Interval", configuration.RefreshInterval));
            // The four counters are sent with Operation.Sum, while settings such as the refresh
            // interval are sent without an operation.
            moduleFeedback.AddEntry(new ModuleEntry("Help Count", FeedbackHelpCount, Operation.Sum));
            moduleFeedback.AddEntry(new ModuleEntry("Url Count", FeedbackUrlCount, Operation.Sum));
            moduleFeedback.AddEntry(new ModuleEntry("Wizard Count", FeedbackWizardCount, Operation.Sum));
            moduleFeedback.AddEntry(new ModuleEntry("Mass Import Count", MassImportCount, Operation.Sum));

            // Both entries only report whether a value is set: a null or empty user list or
            // partner email gives false.
            moduleFeedback.AddEntry(new ModuleEntry("Update Notification", !string.IsNullOrEmpty(configuration.AutomaticUpdateUsers)));
            moduleFeedback.AddEntry(new ModuleEntry("Parter Info Email", !string.IsNullOrEmpty(PartnerInformationController.GetPartnerInformation().Email)));

            // Counts the company's stored plugins whether or not the plugin system is active or
            // any plugin was started.
            var plugins = CompanyController.GetPlugins();
            moduleFeedback.AddEntry(new ModuleEntry("Number of plugins", plugins.Count));
            // Names are joined with "|": plugins named A and B give "A|B", and no plugins give an
            // empty string.
            moduleFeedback.AddEntry(new ModuleEntry("PluginsInstalled", string.Join("|", plugins.Select(x => x.Name).ToArray())));
            // Stays 0 until SetupData has timed LoadPartnerPlugins.
            moduleFeedback.AddEntry(new ModuleEntry("Plugin startup time", _pluginStartupTime));

            moduleFeedback.AddEntry(new ModuleEntry("Architecture Type", AddonProcess.Is64BitProcess ? "x64" : "x32"));

            // Uses the same test as the per-module entries above, so this equals the number of
            // modules reported as true there.
            int numberOfActiveModules = SubModules.Count(x => x.HasActivatedLicense() && x.Activated);
            moduleFeedback.AddEntry(new ModuleEntry("Active Modules", numberOfActiveModules));


            // Each report from a browser-access client adds 1, so the summed value counts such
            // reports.
            if (Addon.IsBrowserAccess())
            {
                moduleFeedback.AddEntry(new ModuleEntry("BrowserAccessCounter", 1, Operation.Sum));
            }

            // Adds one summed entry per key in Addon.MiniHelpCount, named "Mini Help - " followed
            // by the key.
            foreach (var miniHep in Addon.MiniHelpCount)
            {
                moduleFeedback.AddEntry(new ModuleEntry("Mini Help - " + miniHep.Key, miniHep.Value, Operation.Sum));
            }

            if (_sapUsageStats != null)
            {
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfBusinessPartners", _sapUsageStats.NumberOfBusinessPartners));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfProductionOrder", _sapUsageStats.NumberOfProductionOrder));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfBilOfMaterials", _sapUsageStats.NumberOfBilOfMaterials));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfOpportunities", _sapUsageStats.NumberOfOpportunities));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfActivities", _sapUsageStats.NumberOfActivities));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfItems", _sapUsageStats.NumberOfItems));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfServiceCalls", _sapUsageStats.NumberOfServiceCalls));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfServiceContracts", _sapUsageStats.NumberOfServiceContracts));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfSolutionKnowledgeBases", _sapUsageStats.NumberOfSolutionKnowledgeBases));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfEmployees", _sapUsageStats.NumberOfEmployees));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfSalesQuotations", _sapUsageStats.NumberOfSalesQuotations));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfSalesOrders", _sapUsageStats.NumberOfSalesOrders));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfSalesDeliveries", _sapUsageStats.NumberOfSalesDeliveries));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfSalesInvoices", _sapUsageStats.NumberOfSalesInvoices));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfSalesCreditNotes", _sapUsageStats.NumberOfSalesCreditNotes));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfPurchaseQuotations", _sapUsageStats.NumberOfPurchaseQuotations));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfPurchaseOrders", _sapUsageStats.NumberOfPurchaseOrders));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfPurchaseDeliveries", _sapUsageStats.NumberOfPurchaseDeliveries));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfPurchaseInvoices", _sapUsageStats.NumberOfPurchaseInvoices));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfPurchaseCreditNotes", _sapUsageStats.NumberOfPurchaseCreditNotes));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfInPayments", _sapUsageStats.NumberOfInPayments));
                moduleFeedback.AddEntry(new ModuleEntry("SAP_NumberOfOutPayments", _sapUsageStats.NumberOfOutPayments));
            }

            return moduleFeedback;
        }

        /// <summary>
        /// Maps a submodule uid to the display name used in feedback. A uid without a case, for
        /// example "ABC", yields "Unknown module: ABC".
        /// </summary>
        private static string GetAddonHumanName(string uid)
        {
            switch (uid)
            {
                case SpecialModuleUniversalFunctions:
                    return "Universal Function";
                case "BOY_BVAL":
                    return "B1 Validation System";
                case "BOY_FB":
                    return "Function Buttons";
                case "BOY_LETT":
                    return "Letter Merge";
                case "BOY_IPT":
                    return "Item Placement Tool";
                case "BOY_MAN":
                    return "Mandatory Fields";
                case "BOY_QC":
                    return "Quick Create";
                case "BOY_TOOL":
                    return "Toolbox";
                case "BOY_DEF":
                    return "Default Data";
                case "BOY_ABON":
                    return "Recurring Invoice";
                case "BOY_VEK":
                    return "Exchange Rates";
                case "BOY_TEMP":
                    return "Template System";
                case "BOY_PLIE":
                    return "PLD Extensions";
                case "BOY_TABCTRL":
                    return "Tab Control";
                case "BOY_AAEM":
                    return "Add And Edit Menus";
                case "BOY_B1SE":
                    return "B1 Search";
                case "BOY_READONLY":
                    return "Make Items Read Only";
                case "BOY_MDM":
                    return "Master Data Manager";
                case "BOY_B1DASH":
                    return "B1 Dashboard";
                case "BOY_B1PRINT":
                    return "B1 Print And Delivery";
                case "BOY_B1DM":
                    return "B1 Document Manager";
                case "BOY_B1BUDGET":
                    return "B1 Budget";
                case "BOY_B1CHIMP":
                    return "B1 MailChimp";
                case "BOY_B1TT":
                    return "B1 Time Task";
                case "BOY_RCMC":
                    return "Right click menu creator";
                default:
                    return "Unknown module: " + uid;
            }
        }

        /// <summary>
        /// The <see cref="EventItem"/> Method will handle all item events happening in the system. 
        /// It will pass on all values to the sub modules, but check for valid license before passing.
        /// </summary>
        /// <param name="pVal"> </param>
        /// <param name="eventForm"> </param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs before any submodule sees the event.
            base.EventItem(pVal, eventForm);

            // Unlicensed submodules are filtered out before the loop. The BubbleEvent check comes
            // before the Activated check, so once any module cancels the event the loop ends, even
            // if the remaining modules are inactive.
            foreach (SubModule subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                //If some module before this has catched the event, it should not be parsed on to the next module
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventItem(pVal, eventForm);
                }
            }

            // The plugin must assign bubbleEvent because it is an out parameter. Its value
            // becomes the event's BubbleEvent.
            bool bubbleEvent;
            // The BubbleEvent condition is re-evaluated lazily for every plugin, so enumeration
            // stops as soon as an earlier plugin or submodule has cancelled the event.
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                // formUID and eventInfo are read fresh for each plugin. eventInfo is passed by
                // ref, but whatever a plugin assigns to it is not copied back into pVal.
                string formUID = eventForm.UniqueID;
                SAPbouiCOM.ItemEvent eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.ItemEvent(formUID, ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    // When a plugin throws, the assignment to BubbleEvent is skipped, so the event
                    // keeps its previous value and later plugins still receive it if that value
                    // was true.
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        /// <summary>
        /// The <see cref="EventUpgrade"/>  Method will handle the upgrade of data. 
        /// It will pass on all values to the sub modules, but check for valid license before passing.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            // Upgrades run on every activated submodule with no license check and no BubbleEvent
            // stop. metadataChanges is shared by ref, so the caller sees whatever value the last
            // module left in it.
            foreach (SubModule subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);
            }
        }

        /// <summary>
        /// The <see cref="EventMenu"/> Method will handle all menu events happening in the system. 
        /// It will pass on all values to the sub modules, but check for valid license before passing.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, then the same submodule chain as in EventItem.
            base.EventMenu(pVal, eventForm);

            //If some module before this has catched the event, it should not be parsed on to the next module
            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                    break;

                if (subModule.Activated)
                {
                    subModule.Module.EventMenu(pVal, eventForm);
                }
            }

            bool bubbleEvent;
            // Partner plugins get the menu event with the same lazy BubbleEvent stop and
            // per-plugin exception handling as in EventItem.
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                SAPbouiCOM.MenuEvent eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.MenuEvent(ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            // This block checks only the after-action flag and the menu id, not BubbleEvent, so
            // the reload prompt appears even when a submodule or plugin cancelled the menu event.
            if (!pVal.BeforeAction && pVal.MenuUID == "BOY_B1UP_CLEAR_CACHE")
            {
                //Warn user, that this will slow the system down!
                bool cacheHasBeenCleared = Notification.Prompt(Translation.ClearingTheCacheWillDecrease);

                // Only when Prompt returns true is the cache cleared. The event filter is then
                // rebuilt through Addon.SetupEventFilter, and a success message is shown.
                if (cacheHasBeenCleared)
                {
                    CacheController cacheController = new CacheController();
                    cacheController.ClearCache();

                    Addon.SetupEventFilter();

                    Notification.StatusbarSuccess(SBO.QuariFen.LRF.SboTranslation.Success);
                }
            }

            // Both menu ids act only on the after-action event; any other id leaves the method
            // here.
            switch (pVal.MenuUID)
            {
                case "BOY_B1UP_RCCOV":
                    if (pVal.BeforeAction)
                    {
                        return;
                    }
                    // Uses the type of the currently active form rather than eventForm, and passes
                    // no category code.
                    new ConfigOverviewForm(null, B1Form.ActiveForm.TypeEx);                            
                    break;
                case "BOY_B1UP_WHEREISUSED":
                    if (!pVal.BeforeAction)
                    {
                        // Reads item BOY_5 from eventForm. EventRightClick only adds this menu
                        // entry on forms of type BOY_41_Config, which are expected to hold that
                        // item.
                        LocateWhereuniversalFunctionIsUsed(eventForm);
                    }
                    break;
                default: 
                    return;
            }
        }

        /// <summary>
        /// Returns true only when no configuration uses the code. With one or more uses it shows a
        /// prompt, and when Prompt returns false it opens the places where the code is used; either
        /// way the removal is refused.
        /// </summary>
        private bool IsAllowedToRemoveUniversalFunction(string code)
        {
            UniversalFunctionUsageController controller = new UniversalFunctionUsageController();
            var models = controller.GetConfigurationsThereUseUniversalFunction(code);

            if (models.Count > 0)
            {
                if (!Notification.Prompt(Translation.UnableToRemoveUniversalFunctionAsItIsUsedByOtherConfigurations, SBO.QuariFen.LRF.SboTranslation.Ok, SBO.QuariFen.LRF.SboTranslation.MoreInfo))
                {
                    ShowPlacesWhereUniversalFunctionIsUsed(models, code);
                }

                return false;
            }

            return true;
        }

        private void LocateWhereuniversalFunctionIsUsed(B1Form eventForm)
        {
            // The universal function code is taken from item BOY_5 of the form the menu was chosen
            // on.
            string code = eventForm.EditTexts["BOY_5"].ValueAsString;
            UniversalFunctionUsageController findWhereUsed = new UniversalFunctionUsageController();
            List<UniversalFunctionUsageModel> universalFunctionUsageModels = findWhereUsed.GetConfigurationsThereUseUniversalFunction(code);

            // The two conditions are complementary, so exactly one branch runs: with uses they are
            // shown, and with none a message names the code.
            if (universalFunctionUsageModels.Count > 0)
            {
                ShowPlacesWhereUniversalFunctionIsUsed(universalFunctionUsageModels, code);
            }

            if (universalFunctionUsageModels.Count == 0)
            {
                Notification.MessageBox(string.Format(Translation.UniversalFunctionIsNotUsedByAnyConfigurations, code));
            }
        }

        private void ShowPlacesWhereUniversalFunctionIsUsed(List<UniversalFunctionUsageModel> universalFunctionUsageModels, string code)
        {
            // With two or more uses an overview form lists them all. With exactly one, the window
            // of that single configuration opens directly. Callers must pass at least one model,
            // because index 0 is read otherwise; both callers check Count > 0 first.
            if (universalFunctionUsageModels.Count > 1)
            {
                new UniversalFunctionUsageOverviewForm(universalFunctionUsageModels, code);
                return;
            }

            new UniversalFunctionUsageController().OpenWindowWhereUniversalFunctionisUsed(universalFunctionUsageModels[0].Code, universalFunctionUsageModels[0].UniversalFunctionUsageLocations);
        }

        /// <summary>
        /// The <see cref="EventRightClick"/> Method will handle all right click events happening in the system. 
        /// It will pass on all values to the sub modules, but check for valid license before passing.
        /// </summary>
        /// <param name="pVal"> </param>
        /// <param name="eventForm"> </param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Submodules and then licensed plugins receive the right click through the same chain
            // as in EventItem.
            base.EventRightClick(pVal, eventForm);

            //If some module before this has catched the event, it should not be parsed on to the next module
            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventRightClick(pVal, eventForm);
                }
            }

            bool bubbleEvent;
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                SAPbouiCOM.ContextMenuInfo eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.RightClickEvent(ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            // The where-used entry exists only from a before-action right click on a BOY_41_Config
            // form in OK or update mode. Every other right-click event, including the after-action
            // event on that same form, removes it again.
            if (pVal.BeforeAction && eventForm.TypeEx == "BOY_41_Config" && (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE || eventForm.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
            {
                // The icon is loaded from spyglass.bmp in the add-on's resource folder.
                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_B1UP_WHEREISUSED", "Where is this UF used?", AddonData.GetAddonResourceFolder() + "\\spyglass.bmp");
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_B1UP_WHEREISUSED");
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            // Form data events follow the same submodule chain as EventItem.
            base.EventFormData(pVal, eventForm);
            //If some module before this has catched the event, it should not be parsed on to the next module
            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                    break;

                if (subModule.Activated)
                {
                    subModule.Module.EventFormData(pVal, eventForm);
                }
            }

            bool bubbleEvent;
            // Plugins receive the form data event while BubbleEvent stays true; a throwing plugin
            // leaves BubbleEvent unchanged.
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                SAPbouiCOM.BusinessObjectInfo eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.FormDataEvent(ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        public override void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
            // Print events follow the same order: base handler, licensed and activated submodules
            // until one cancels, then licensed plugins.
            base.EventPrint(pVal, eventForm);
            //If some module before this has catched the event, it should not be parsed on to the next module
            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                    break;

                if (subModule.Activated)
                {
                    subModule.Module.EventPrint(pVal, eventForm);
                }
            }

            bool bubbleEvent;
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                SAPbouiCOM.PrintEventInfo eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.PrintEvent(ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        public override void EventProgressBar(B1ProgressBarEvent pVal)
        {
            // Unlike the other handlers, this loop does not filter submodules by license; it
            // offers the event to every activated submodule until BubbleEvent turns false.
            base.EventProgressBar(pVal);
            //If some module before this has catched the event, it should not be parsed on to the next module
            foreach (SubModule subModule in SubModules)
            {
                if (!pVal.BubbleEvent)
                    break;

                if (subModule.Activated)
                {
                    subModule.Module.EventProgressBar(pVal);
                }
            }

            bool bubbleEvent;
            // Plugins are still filtered by license here, and a throwing plugin leaves BubbleEvent
            // as it was.
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                SAPbouiCOM.ProgressBarEvent eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.ProgressBarEvent(ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        public override void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
            // Report data events go through the licensed, activated submodules first and stop when
            // one cancels.
            base.EventReportData(pVal, eventForm);
            //If some module before this has catched the event, it should not be parsed on to the next module
            foreach (var subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                if (!pVal.BubbleEvent)
                    break;

                if (subModule.Activated)
                {
                    subModule.Module.EventReportData(pVal, eventForm);
                }
            }

            bool bubbleEvent;
            // Plugins then receive the event under the same lazy BubbleEvent check used in
            // EventItem.
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense).Where(plugin => pVal.BubbleEvent))
            {
                SAPbouiCOM.ReportDataInfo eventInfo = pVal.RawEventInfo;
                try
                {
                    partnerPlugin.Value.ReportDataEvent(ref eventInfo, out bubbleEvent);
                    pVal.BubbleEvent = bubbleEvent;
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        /// <summary>
        /// The <see cref="EventWidget"/> Method will handle all statusbar widget events happening in the system. 
        /// It will pass on all values to the sub modules, but check for valid license before passing.
        /// </summary>
        /// <param name="pVal"> </param>
        public override void EventWidget(B1WidgetEvent pVal)
        {
            // Widget events reach only submodules; no partner plugin is called here.
            base.EventWidget(pVal);
            foreach (SubModule subModule in SubModules.Where(subModule => subModule.HasActivatedLicense()))
            {
                //If some module before this has catched the event, it should not be parsed on to the next module
                if (!pVal.BubbleEvent)
                {
                    break;
                }

                if (subModule.Activated)
                {
                    subModule.Module.EventWidget(pVal);
                }
            }
        }

        /// <summary>
        /// The <see cref="EventStatusBar"/> Method will handle all statusbar events happening in the system. 
        /// It will pass on all values to the sub modules, but check for valid license before passing.
        /// </summary>
        public override void EventStatusBar(string text, SAPbouiCOM.BoStatusBarMessageType messageType)
        {
            base.EventStatusBar(text, messageType);
            // Status bar events have no BubbleEvent, so every activated submodule is called
            // without a license check, followed by every licensed plugin.
            foreach (SubModule subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.EventStatusBar(text, messageType);
            }

            // Each plugin call is guarded separately, so a failing plugin is reported and the next
            // one still runs.
            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense))
            {
                try
                {
                    partnerPlugin.Value.StatusBarEvent(text, messageType);
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }
       
        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);
            // One try wraps the whole loop, so an exception in one submodule is logged and every
            // submodule after it is skipped. Partner plugins receive no external events.
            try
            {
                foreach (SubModule subModule in SubModules.Where(subModule => subModule.HasActivatedLicense() && subModule.Activated))
                {
                    subModule.Module.EventExternal(pVal, eventForm);
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error in EventExternal: " + ex, LogEntryType.ErrorMessage);
            }
        }

        public override void PostLicenseCheck(Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);
            // Submodules are validated against the license on every outcome of the check, before
            // the status itself is inspected.
            SubModuleController.ValidateSubModulesAgainstLicense(SubModules);
            if (licenseStatus == Status.LicenseIsValid)
            {
                // Nothing is opened while a restart is pending; LoadPartnerPlugins sets that flag
                // when plugins add metadata.
                if (!Addon.RequiresRestart)
                {
                    Configuration configuration = ConfigurationController.GetConfiguration();
                    // The wizard takes precedence over the EULA. On a first run with no active
                    // modules outside browser access, the wizard opens and the EULA form is not
                    // shown in this call.
                    if (!configuration.WizardHaveBeenRun && !configuration.HasActiveModules() && !Addon.IsBrowserAccess())
                    {
                        ConfigurationWizardForm.OpenForm();
                    }
                    else if (EulaVersionController.ShouldShowEula(EulaVersion))
                    {
                        EulaVersionForm.OpenForm(EulaVersion);
                    }
                }
            }

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    // Plugins with LicenseCheck false get no PostLicenseCheck call. For the
                    // others, a product identifier missing from the license components counts as
                    // InitialValue, so the plugin is told false.
                    if (partnerPlugin.Value.LicenseCheck)
                    {
                        SBOLicense.SboLicenseStatus status = Addon.License.Components.ContainsKey(partnerPlugin.Value.ProductIdentifier) ? Addon.License.Components[partnerPlugin.Value.ProductIdentifier].Status : SBOLicense.SboLicenseStatus.InitialValue;
                        partnerPlugin.Value.PostLicenseCheck(status == SBOLicense.SboLicenseStatus.LicenseIsValid);
                    }
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            // Menu items are removed only for activated submodules and licensed plugins.
            foreach (SubModule subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.RemoveMenuItems();
            }

            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense))
            {
                try
                {
                    partnerPlugin.Value.RemoveMenuItems();
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }
        }

        /// <summary>
        /// The <see cref="SetupTables"/> Method will handle all bootstrap of UserTables for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);
            // metadataChanges is passed by ref to each Add, so the helper can report a change back
            // to the caller.
            UserDefinedTables.Add("BOY_B1UP_CONFIG", "B1UP: Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_B1UP_AUE", "B1UP: Automatic update", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_PLUGINS", "Elderix: Plugins", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        /// <summary>
        /// The <see cref="SetupFields"/> Method will handle all bootstrap of UserFields for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            // Each Use flag is one character with default "N". The field names match the submodule
            // uids registered in the constructor.
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_FB", "Use Function Buttons", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_MAN", "Use Mandatory Fields", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_IPT", "Use Item Placement Tool", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_VEK", "Use Exchange Rates", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_DEF", "Use Default Data", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_TOOL", "Use Toolbox", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_ABON", "Use Recurring Invoice", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_LETT", "Use Letter merge", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_TEMP", "Use Template System", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_PLIE", "Use PLD Extensions", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_QC", "Use Quick Create", 1, "N", true, ref metadataChanges);
            // Numeric field with default "10", matching the ten seconds that the refresh interval
            // help text gives as the default.
            UserDefinedFields.AddNumeric("BOY_B1UP_CONFIG", "BOY_REF", "Refresh Interval", 11, "10", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_BVAL", "Use Validation System", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_TABCTRL", "Use Tab Control", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_AAEM", "Use Add and Edit Menus", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1SE", "Use B1 Search", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1PRINT", "Use B1 Print", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1DM", "Use B1 Documnet Manager", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1BUDGET", "Use B1 Budget", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1CHIMP", "Use B1 MailChimp", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1TT", "Use B1 Time Task", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_MDM", "Use Master Data Manager", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_READONLY", "Use Read Only", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1DASH", "Use B1 Dashboard", 1, "N", true, ref metadataChanges);

            // The default depends on the connection: "Y" on a HANA connection and "N" otherwise.
            var defaultLegacyCockpitSupport = "N";
            if (Addon.IsHanaConnection)
            {
                defaultLegacyCockpitSupport = "Y";
            }
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_LEGCOCK", "Legacy Cockpit Support", 1, defaultLegacyCockpitSupport, true, ref metadataChanges);
            // The version field is up to 100 characters and, unlike the flags above, has no
            // default.
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_B1UPVER", "B1UP Version", 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_WHBR", "Wizard have been run", 1, "N", true, ref metadataChanges);

            UserDefinedFields.AddText("BOY_B1UP_CONFIG", "BOY_AUU", "Automatic Update Users", ref metadataChanges);
            UserDefinedFields.AddText("BOY_B1UP_CONFIG", "BOY_SUPERUSER", "Additional Super Users", ref metadataChanges);
            // 0.ToString with the invariant culture yields "0" whatever the user's regional
            // settings.
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_AUUS", "Usersettings", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // The automatic update table stores a user name of up to 155 characters and a version
            // of up to 25 characters per row.
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_AUE", "BOY_USERNAME", "Username", 155, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_B1UP_AUE", "BOY_VERSION", "Version", 25, ref metadataChanges);

            // Plugin rows hold an identifier, a text list of users and a one-character user
            // setting defaulting to "0", the same shape as the automatic update user fields on the
            // config table.
            UserDefinedFields.AddAlphaRegular("BOY_PLUGINS", "BOY_PID", "Plugin Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddText("BOY_PLUGINS", "BOY_USER", "Users", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_PLUGINS", "BOY_USERSET", "User settings", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_RCMC", "Use Right click menu creator", 1, "N", true, ref metadataChanges);
        }

        /// <summary>
        /// The <see cref="SetupData"/> Method will handle all bootstrap of Data for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            // Runs first, before CheckIfPluginSystemIsActive reads the database information.
            _migrationController.MigrateDatabaseInformationToSboFunctions();

            // Starts empty, so if GetPlugins throws the partner step below still gets a list. It
            // then loads nothing, because the plugin system flag was never set in this call.
            List<CompanyPlugin> companyPlugins = new List<CompanyPlugin>();
            try
            {
                companyPlugins = CompanyController.GetPlugins();
                // This must run before the Elderix plugins are loaded, because it sets
                // _isPluginSystemActive. With no company plugins the flag stays false.
                CheckIfPluginSystemIsActive(companyPlugins);
                if (_isPluginSystemActive && !_isPluginsStarted)
                {
                    LoadElderixPlugins(companyPlugins);
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error loading Elderix plugins: " + ex, LogEntryType.ErrorMessage);
                // Any exception in this block skips the rest of the block, but SetupData carries
                // on with the submodules.
                Notification.MessageBox("Error starting on or more Elderix plugins: " + ex.Message + ". Please contact you SAP Partner");
            }

            // In browser access, five submodules are removed before they are readied. First throws
            // when no uid matches, so each of these uids must still be in SubModules when this
            // runs.
            if (Addon.IsBrowserAccess())
            {
                SubModules.Remove(SubModules.First(x => x.Uid == "BOY_LETT"));
                SubModules.Remove(SubModules.First(x => x.Uid == "BOY_B1SE"));
                SubModules.Remove(SubModules.First(x => x.Uid == "BOY_B1DM"));
                SubModules.Remove(SubModules.First(x => x.Uid == "BOY_PLIE"));
                SubModules.Remove(SubModules.First(x => x.Uid == "BOY_MDM"));
            }

            // The dashboard submodule is removed for HANA connections as well as for browser
            // access.
            if (Addon.IsHanaConnection || Addon.IsBrowserAccess())
            {
                Log.WriteDefaultLogEntry("Not loading the dashboard module");
                SubModules.Remove(SubModules.First(x => x.Uid == "BOY_B1DASH"));
            }

            // Elderix plugin submodules added by LoadElderixPlugins register their forms and
            // languages here, because they were added after RegisterModuleFormsAutomatically and
            // SetupLanguage ran.
            foreach (var subModule in SubModules.Where(x => x.IsPlugin))
            {
                subModule.Module.RegisterModuleFormsAutomatically(subModule.Module);
                subModule.Module.SetupLanguageAutomatically(subModule.Module);
            }

            // Readying happens after the removals and after the plugin submodules were added, so
            // only the final set of submodules is readied.
            SubModuleController.ReadySubModules(AddonData, SubModules, UpdateSource.Startup);

            //Start 3rd party plugins
            try
            {
                if (_isPluginSystemActive && !_isPluginsStarted)
                {
                    // Only LoadPartnerPlugins is timed. The "N" format with the invariant culture
                    // renders, for example, 1.5 seconds as "1.50" and 1234.5 seconds as
                    // "1,234.50".
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    LoadPartnerPlugins(companyPlugins);
                    double seconds = stopwatch.Elapsed.TotalSeconds;
                    string pluginsAsString = seconds.ToString("N", CultureInfo.InvariantCulture);
                    _pluginStartupTime = seconds;
                    Log.WriteDefaultLogEntry(string.Format("Plugins started (Startup time: {0} seconds)", pluginsAsString));
                }
                _isPluginsStarted = true;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error loading 3rd party plugins: " + ex, LogEntryType.ErrorMessage);
                Notification.MessageBox("Error starting on or more 3rd party plugins: " + ex.Message + ". Please contact you SAP Partner");
            }
            // Fire-and-forget task that sleeps five minutes and then fetches the usage statistics
            // into _sapUsageStats. Any exception is swallowed, leaving the field null.
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        //Wait 5 minutes to avoid anything happening during startup!
                        Thread.Sleep(TimeSpan.FromMinutes(5));
                        _sapUsageStats = _sapUsageStatsController.GetStats();
                    }
                    catch
                    {
                    }
                });
        }

        /// <summary>
        /// Returns without touching the flag when the company has no plugins.
        /// </summary>
        private static void CheckIfPluginSystemIsActive(IEnumerable<CompanyPlugin> companyPlugins)
        {
            if (companyPlugins.Count() == 0)
            {
                return;
            }

            // The plugin system only becomes active when SQL access works and the VELREVIK
            // database exists. Otherwise the user is told why, and the flag stays false.
            if (DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()).CanConnect)
            {
                if (VELREVIK.Control.DatabaseController.CheckDatabaseExists(VelreVikDatabaseController.GetConnection()))
                {
                    _isPluginSystemActive = true;
                }
                else
                {
                    Notification.MessageBox(Translation.VELREVIKDoesNotExistNoPluginsWillBeLoadedToActivateThePluginSystemPleaseOpenThePluginAdministrationWindow);
                }
            }
            else
            {
                string prompt = string.Format(Translation.ToUseThePluginSystemB1UPNeedsAccessToTheSQLDatabaseTheUserShouldHaveReadWriteAndCreateDatabasePermissionsSupplyCredentialsNow);

                // When the user accepts, the credentials form opens, but the flag stays false, so
                // the plugin system remains inactive for this session as the status bar warning
                // says.
                if (Notification.Prompt(prompt))
                {
                    DatabaseInformationInternalForm.OpenForm();
                    Notification.StatusbarWarning(Translation.PleaseRestartForThePluginSystemToBeActivated);
                }
            }
        }

        private void LoadElderixPlugins(List<CompanyPlugin> companyPlugins)
        {
            // Runs on the same plugin list before the plugins are initialized.
            _loaderHelperController.PreparePluginLoadingAndDoCleanup(companyPlugins);
            var elderixSubModules = _elderixLoaderController.InitializeElderixPlugins(AddonData, companyPlugins);
            // Elderix plugins become ordinary submodules, so they receive events through the same
            // bubbling loops as the built-in modules.
            SubModules.AddRange(elderixSubModules);
        }

        private void LoadPartnerPlugins(List<CompanyPlugin> companyPlugins)
        {
            // Metadata auto refresh is switched off while the plugins set up their metadata, and
            // switched back on after the data phase.
            Connection.SboApplication.MetadataAutoRefresh = false;

            // Replaces the empty list, so the event handlers reach these plugins from here on.
            _partnerPlugins = _partnerLoaderController.InitializePartnerPlugins(companyPlugins);

            // Each setup phase runs for all plugins before the next begins: language, menus,
            // tables, fields, keys, objects, then data. A plugin that throws in one phase is
            // reported and still takes part in the later phases.
            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupLanguage();
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupMenuItems();
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            // Shared by ref across the table, field, key and object phases, so the check below
            // sees whatever value the last plugin call left.
            bool metadataHaveChanged = false;

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupTables(ref metadataHaveChanged);
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupFields(ref metadataHaveChanged);
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupKeys(ref metadataHaveChanged);
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupUDO(ref metadataHaveChanged);
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            foreach (var partnerPlugin in _partnerPlugins)
            {
                try
                {
                    partnerPlugin.Value.SetupData();
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            Connection.SboApplication.MetadataAutoRefresh = true;

            // Metadata changes by plugins set RequiresRestart, the flag PostLicenseCheck tests
            // before opening the wizard or EULA, then log the change and tell the user.
            if (metadataHaveChanged)
            {
                Addon.RequiresRestart = true;
                Log.WriteDefaultLogEntry(Translation.NewMetadataWasAddedByPlugins, LogEntryType.InformationalMessage);
                Notification.MessageBox(Translation.APluginHaveCreatedNewMetadataAndNeedsARestartOfSAPBusinessOne);
            }
        }

        /// <summary>
        /// Logs the error with the plugin key and opens the plugin error form. If either step
        /// throws, that second exception goes to Addon.ShowError instead of being rethrown.
        /// </summary>
        private static void HandlePluginException(string pluginIdenfifier, Exception exception)
        {
            try
            {
                Log.WriteDefaultLogEntry(string.Format("Plugin error: {0} : {1}", pluginIdenfifier, exception), LogEntryType.ErrorMessage);
                PluginErrorForm.OpenForm(pluginIdenfifier, exception);
            }
            catch (Exception ex)
            {
                Addon.ShowError(ex);
            }
        }

        /// <summary>
        /// The <see cref="SetupUserPermissionTree"/> Method will handle all bootstrap of PermissionEntries for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            // The two main configuration entries come first, then the submodule entries, then the
            // category, user group and code snippet entries. All of them end up as children of one
            // root entry.
            List<PermissionEntry> lstPermissionTree = new List<PermissionEntry>();
            lstPermissionTree.Add(new PermissionEntry("BOY_B1UP_MC", Translation.MainConfiguration, "BOY_B1UP_CONFIG", true));
            lstPermissionTree.Add(new PermissionEntry("BOY_B1UP_MCW", Translation.MainConfiguration + " " + SBO.QuariFen.LRF.SboTranslation.Wizard, "BOY_B1UP_SWIZARD", true));

            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                var submodulePermissionTree = subModule.Module.SetupUserPermissionTree();
                if (submodulePermissionTree != null)
                {
                    // A submodule tree must have a null Parent, otherwise the whole method aborts
                    // with an exception naming the module. Only its Children are added, so they
                    // sit directly under the root built below.
                    if (submodulePermissionTree.Parent != null)
                    {
                        throw new Exception(string.Format("The module: {0} | has setup the permission tree incorrectly!", subModule));
                    }
                    lstPermissionTree.AddRange(submodulePermissionTree.Children);
                }
            }

            //Add permission items from partner plugins
            foreach (var partnerPlugin in _partnerPlugins)
            {
                // Each plugin call is guarded separately, so one failing plugin is reported
                // without stopping the others.
                try
                {
                    partnerPlugin.Value.SetupUserPermissionTree();
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            // The category entry passes an empty string where the other entries name a form, and
            // holds the category configuration and category overview entries as its children.
            lstPermissionTree.Add(new PermissionEntry("BOY_B1UP_CATSYSTEM", SBO.QuariFen.LRF.SboTranslation.Category, string.Empty, false,
                new[]
                    {
                        new PermissionEntry("BOY_B1UP_CATCONFIG", Translation.CategoryConfiguration, "BOY_B1UP_CONFIGCATE", false),
                        new PermissionEntry("BOY_B1UP_CATOVERVIEW", Translation.CategoryOverview, "BOY_B1UP_CONFIGOVER", false)
                    }));

            lstPermissionTree.Add(new PermissionEntry("BOY_B1UP_UG", Translation.UserGroupAdministration, "BOY_B1UP_USERGROUP", true));
            lstPermissionTree.Add(new PermissionEntry("BOY_B1UP_DOTNETCODE", Translation.DotNetSnippetConfiguration, "BOY_B1UP_DOTNET", true));
            
            // The root entry also has no form; every collected entry becomes its child, and the
            // tree is returned without a parent.
            PermissionEntry entryB1Up = new PermissionEntry("BOY_B1UP", Translation.B1UsabilityPackage, string.Empty, true, lstPermissionTree.ToArray());
            return new PermissionTree(null, entryB1Up);
        }

        /// <summary>
        /// The <see cref="SetupMenuItems"/> Method will handle all bootstrap of MenuItems for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            // Without a menu header, no configuration menu items are created and a warning is
            // logged instead.
            if (AddonData.AddonMenuItemHeader != null)
            {
                // The configuration, wizard and mass import items are skipped in browser access,
                // but the sub header below is created in both cases.
                if (!Addon.IsBrowserAccess())
                {
                    AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_PCONFIG", Translation.B1ProductivityConfig);
                    AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_CONFIG", Translation.B1UsabilityConfig);
                    AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_CONFIG_WIZARD", Translation.ConfigurationWizard, 2);
                    AddonData.AddonMenuItemHeader.AddMenuItem("BOY_B1UP_MIMPORT", Translation.MassImport, 3);
                }
                // Replacing AddonMenuItemHeader with the new sub header means later additions
                // through AddonData.AddonMenuItemHeader land under BOY_B1UP_CONFIG_SUB, the menu
                // that RemoveSubMenuMenuItems empties.
                AddonData.AddonMenuItemHeader = AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_B1UP_CONFIG_SUB", Translation.ModuleConfiguration);
            }
            else
            {
                Log.WriteDefaultLogEntry("AddonMenuItemHeader: could not be added because it was null", LogEntryType.WarningMessage);
            }

            try
            {
                // The parent menu is found by the product identifier. When it is missing, the help
                // and reload items are skipped with a warning; the reload item
                // BOY_B1UP_CLEAR_CACHE is the one EventMenu handles.
                B1MenuItem myParent = B1MenuItem.GetMenuItem(AddonData.ProductIdentifier);
                if (myParent != null)
                {
                    if (!Addon.IsBrowserAccess())
                    {
                        myParent.AddMenuItem("BOY_B1UP_HELP_AND_TROUB", SBO.QuariFen.LRF.SboTranslation.Help + " " + Translation.And + " " + Translation.Troubleshooting);
                    }
                    myParent.AddMenuItem("BOY_B1UP_CLEAR_CACHE", Translation.ReloadConfigurations);
                }
                else
                {
                    Log.WriteDefaultLogEntry("Menuitem with UID: " + AddonData.ProductIdentifier + " could not be added because it was null", LogEntryType.WarningMessage);
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error adding secondary menuitems (" + ex.Message + ")", LogEntryType.ErrorMessage);
            }
        }

        /// <summary>
        /// The <see cref="SetupLanguage"/> Method will handle all bootstrap of Language for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override void SetupLanguage()
        {
            // Every submodule, activated or not, gets both its automatic and its own language
            // setup. SetupData repeats only the automatic part for the plugin submodules added
            // later.
            foreach (SubModule subModule in SubModules)
            {
                subModule.Module.SetupLanguageAutomatically(subModule.Module);
                subModule.Module.SetupLanguage();
            }
        }

        /// <summary>
        /// The <see cref="EventShutdown"/> Method will handle all bootstrap of data before Exit for the
        /// Config Module and pass the handling on to the sub modules.
        /// </summary>
        public override void EventShutdown(bool fullShutdown)
        {
            // Only activated submodules are shut down, then licensed plugins, each plugin guarded
            // so one failure does not stop the rest.
            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.EventShutdown(fullShutdown);
            }

            foreach (var partnerPlugin in _partnerPlugins.Where(HasActivatedLicense))
            {
                try
                {
                    partnerPlugin.Value.EventShutdown(fullShutdown);
                }
                catch (Exception ex)
                {
                    HandlePluginException(partnerPlugin.Key, ex);
                }
            }

            // The Elderix plugin processes started in PostStartup are only killed when
            // fullShutdown is false. Any exception from Kill, such as for a process that has
            // already exited, is ignored.
            if (fullShutdown == false)
            {
                foreach (Process pluginProcess in _elderixPluginProcesses)
                {
                    try
                    {
                        pluginProcess.Kill();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The <see cref="SetupEventFilter"/> Method will handle all bootstrap of EventFilter for the
        /// Config Module and pass the handling along to the submodules.
        /// </summary>
        /// <returns></returns>
        public override AddonEventFilter SetupEventFilter()
        {
            // This module's own filter entries are added before the combined filter is built.
            EventFilter.Add(B1EventTypes.mt_CLOSE);

            EventFilter.Add(B1EventTypes.mt_ACTIVATE, new[] { new B1EventFilterForm("BOY_B1UP_CONFIG"), new B1EventFilterForm("BOY_B1UP_PLUGIN") });

            EventFilter.Add(B1EventTypes.mt_COMBO_SELECT, new[] 
                { new B1EventFilterForm("BOY_B1UP_CONFIG")
                , new B1EventFilterForm("BOY_B1UP_EVENTLOG")
                , new B1EventFilterForm("BOY_B1UP_SWIZARD")
                , new B1EventFilterForm("BOY_B1UP_PLUGIN")
                , new B1EventFilterForm("BOY_B1UP_PERROR")
                , new B1EventFilterForm("BOY_B1UP_MIMPORT")
                , new B1EventFilterForm("BOY_B1UP_HELP")
                , new B1EventFilterForm("BOY_B1UP_HANDT")
                });

            EventFilter.Add(B1EventTypes.mt_VALIDATE, new[] 
                { new B1EventFilterForm("BOY_B1UP_EVENTLOG")
                , new B1EventFilterForm("BOY_B1UP_PLUGIN")
                });

            // The module's own entries are copied first into a fresh AddonEventFilter, into which
            // the submodule filters are then merged.
            AddonEventFilter addonEventFilter = new AddonEventFilter();

            for (int i = 0; i < EventFilter.Count; i++)
            {
                addonEventFilter.Add(EventFilter[i]);
            }

            List<AddonEventFilter> lstAddonEventFilter;
            // If building the submodule filters throws, the submodules are readied again and the
            // build is retried once; a second failure propagates to the caller.
            try
            {
                lstAddonEventFilter = SubModules.Where(x => x.Activated).Select(y => y.Module.SetupEventFilter()).ToList();
            }
            catch
            {
                SubModuleController.ReadySubModules(AddonData, SubModules, UpdateSource.Startup);
                lstAddonEventFilter = SubModules.Where(x => x.Activated).Select(y => y.Module.SetupEventFilter()).ToList();
            }
            // Every partner plugin is asked, licensed or not. Each plugin filter is converted
            // entry by entry into an AddonEventFilter that keeps the event type and form types,
            // and is appended after all submodule filters.
            lstAddonEventFilter.AddRange(_partnerPlugins.Select(x => x.Value).ToList().Select(partnerPluginContent => partnerPluginContent.SetupEventFilter()).Select(partnerFilter =>
                {
                    AddonEventFilter b1upFilter = new AddonEventFilter();
                    for (int i = 0; i < partnerFilter.Count; i++)
                    {
                        b1upFilter.Add(partnerFilter[i].EventType, partnerFilter[i].FormTypes.ToArray());
                    }
                    return b1upFilter;
                }));
            // Null filters are skipped. A non-empty filter is merged while first is still true.
            // The first empty filter resets the combined filter and clears first, and from then on
            // every filter, empty or not, resets it again. For example, filters A and B that both
            // have entries are merged into the module's own entries, while A, an empty filter,
            // then B ends in a reset.
            bool first = true;
            foreach (AddonEventFilter eventFilter in lstAddonEventFilter.Where(addonEventFilter1 => addonEventFilter1 != null))
            {
                // Addon's progress bar and status bar flags are only ever raised here, never
                // lowered: one filter asking for either keeps it on for the rest of the loop.
                if (!Addon.CatchProgressbarEvent)
                {
                    Addon.CatchProgressbarEvent = eventFilter.CatchProgressbarEvent;
                }

                if (!Addon.CatchStatusbarEvent)
                {
                    Addon.CatchStatusbarEvent = eventFilter.CatchStatusbarEvent;
                }

                if (eventFilter.Count > 0)
                {
                    if (first)
                    {
                        for (int i = 0; i < eventFilter.Count; i++)
                        {
                            addonEventFilter.Add(eventFilter[i]);
                        }
                    }
                    else
                    {
                        addonEventFilter.Reset();
                    }
                }
                else
                {
                    addonEventFilter.Reset();
                    first = false;
                }
            }
            return addonEventFilter;
        }

        /// <summary>
        /// True for a plugin that does not ask for a license check; otherwise the license component
        /// named by the plugin's product identifier decides.
        /// </summary>
        public bool HasActivatedLicense(KeyValuePair<string, Elderix.Plugin.IPlugin> plugin)
        {
            return !plugin.Value.LicenseCheck || SBOLicense.LicenseController.IsComponentValid(plugin.Value.ProductIdentifier, Addon.License);
        }

        public override void PostStartup()
        {
            base.PostStartup();
            // Runs before the loop over the submodules, so the search module's flag is already set
            // when its PostStartup is called.
            DisableB1SearchToolbarAtStartupIfB1DashboardIsAlsoActive();

            foreach (var subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.PostStartup();
            }

            if (_isPluginSystemActive)
            {
                // Replaces the process list that EventShutdown later kills. The plugins are read
                // again from the company rather than reused from SetupData.
                _elderixPluginProcesses = _elderixLoaderController.StartUnsupportedElderixPlugins(AddonData, CompanyController.GetPlugins());
            }
        }

        private static void DisableB1SearchToolbarAtStartupIfB1DashboardIsAlsoActive()
        {
            // Returns early in exactly the two cases in which SetupData removed the dashboard
            // submodule.
            if (Addon.IsHanaConnection || Addon.IsBrowserAccess())
            {
                return;
            }

            // The search toolbar is only turned off when both submodules are activated, the
            // current user is relevant for the dashboard configuration's users and user setting,
            // and the search submodule's Module is a B1Search.Module.
            var b1Search = SubModules.GetByUid("BOY_B1SE");
            var b1SearchIsActive = b1Search.Activated;
            var b1Dashboard = SubModules.GetByUid("BOY_B1DASH");
            if (b1Dashboard != null)
            {
                var b1DashboardIsActive = b1Dashboard.Activated;

                if (b1SearchIsActive && b1DashboardIsActive)
                {
                    B1Dashboard.Model.Config config = new B1Dashboard.Control.ConfigurationController().GetConfig();
                    bool isRelevant = Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, config.Users, config.UserSetting);

                    if (isRelevant && b1Search.Module is B1Search.Module)
                    {
                        (b1Search.Module as B1Search.Module).ShouldShowSearchToolbarAtStartup = false;
                    }
                }
            }
        }

        public override void SetupWidgets()
        {
            base.SetupWidgets();
            // Widgets are set up only for activated submodules, after the module's own.
            foreach (SubModule subModule in SubModules.Where(subModule => subModule.Activated))
            {
                subModule.Module.SetupWidgets();
            }
        }

        /// <summary>
        /// Adds helpbuttonentries on all available forms in the system.
        /// Two types of helpbuttons can be created, a WEB helpbutton and an simple message helpbutton.
        /// A Web helpbutton will open the webpage defined when clicked, a simple messagebox will show the help text.
        /// 
        /// Both an Web helpbutton and an simple message helpbutton can be shown on the form.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // The module's own entries come first, then the entries of every submodule, activated
            // or not.
            List<HelpButtonEntry> lstHelpButtonEntry = new List<HelpButtonEntry>();
            lstHelpButtonEntry.AddRange(AddHelpButtons());

            foreach (var subModule in SubModules)
            {
                lstHelpButtonEntry.AddRange(subModule.Module.SetupHelpButtons());
            }

            return lstHelpButtonEntry;
        }

        public List<HelpButtonEntry> AddHelpButtons()
        {
            // Every item below belongs to the form BOY_B1UP_CONFIG. Each HelpButtonItem pairs an
            // id with a caption, a text built line by line and a link, with an empty string as its
            // last argument.
            HelpButtonEntry configModuleForm = new HelpButtonEntry("BOY_B1UP_CONFIG");

            //Refresh interval
            var refreshInterval = new StringBuilder();
            // AppendLine with no argument adds the blank line that separates paragraphs in the
            // help text.
            refreshInterval.AppendLine("The Memory Refresh interval option on the option Tab-page defines how often (in seconds) the B1 Usability Package should optimize its memory. Normally SAP Add-ons use 100-150 MB of memory, but with Elderix ITs special memory optimization, the memory usage can be reduced to as little as 1 MB!");
            refreshInterval.AppendLine();
            refreshInterval.AppendLine("Using the configuration, you are able to set how often the refresh should occur. Setting a lower value will increase the reduction of memory, but might cause longer operations to be a bit slower. A higher value will make your long operations a bit faster, but the memory reduction will be higher.");
            refreshInterval.AppendLine();
            refreshInterval.AppendLine("Default is 10 seconds. You can turn the system off completely by setting a value of ‘0’.");
            refreshInterval.AppendLine();
            refreshInterval.AppendLine("If you raise the value, beware that the system might use very large amounts of memory. It is not recommended to set the value above 60.");

            // This is the only item with a fixed caption instead of a translation and with an
            // empty link.
            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_19", "Options > Refresh Interval", refreshInterval.ToString(), string.Empty, string.Empty));

            //FunctionButtos
            var functionbuttons = new StringBuilder();
            functionbuttons.AppendLine("Function Buttons allows you to place up to 10 buttons on any window in SAP Business One (10 per window). ");
            functionbuttons.AppendLine();
            functionbuttons.AppendLine("The buttons can each be configured to your need by triggering a formatted search, activating any other window in SAP Business One or use one of the 20+ special functions available.");
            functionbuttons.AppendLine();
            functionbuttons.AppendLine("Once activate, go to the window you wish buttons on, right click and choose 'Add Function Buttons onto this window'");

            // From here on, each module's caption comes from Translation.
            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_1", Translation.UseFunctionbuttons, functionbuttons.ToString(), "http://www.addon-help.example/Link/ELearning/FunctionButtons", string.Empty));

            //ItemPlacementTool
            var itemPlacementTool = new StringBuilder();
            itemPlacementTool.AppendLine("The Item Placement Tool gives you the ability to rearrange all data on any window in SAP Business One. You will be able to");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("- Move important fields to more suited places.");
            itemPlacementTool.AppendLine("- Make fields smaller or larger.");
            itemPlacementTool.AppendLine("- Move fields between tab-pages.");
            itemPlacementTool.AppendLine("- Hide fields never used.");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("Furthermore it gives you the ability to work with user-defined fields tied to the window, and place them on the main window! You will be able to");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("- Choose the position.");
            itemPlacementTool.AppendLine("- Choose on which tab-page it should appear.");
            itemPlacementTool.AppendLine("- Choose the type of the field (Edit Text / Text Area / Combo box / Checkbox).");
            itemPlacementTool.AppendLine("- Choose the height and width.");
            itemPlacementTool.AppendLine("- Choose if a label should be shown along with the field.");
            itemPlacementTool.AppendLine();
            itemPlacementTool.AppendLine("Once activate, go to the window you wish to do modifications on, right click the desired item and choose you option");
            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_3", Translation.UseItemPlacementTool, itemPlacementTool.ToString(), "http://www.addon-help.example/Link/ELearning/ItemPlacementTool", string.Empty));

            //MandatoryFields
            var mandatoryFields = new StringBuilder();
            mandatoryFields.AppendLine("Mandatory fields allow you to define items that are mandatory for any window in SAP Business One.");
            mandatoryFields.AppendLine();
            mandatoryFields.AppendLine("This can be done at header and/or column level.");
            mandatoryFields.AppendLine();
            mandatoryFields.AppendLine("Once activate, go to the window you wish to make items mandatory on, right click the desired item and choose you 'Make this item mandatory'");
            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_2", Translation.UseMandatoryFields, mandatoryFields.ToString(), "http://www.addon-help.example/Link/ELearning/MandatoryFields", string.Empty));

            //DefaultData
            var defaultData = new StringBuilder();
            defaultData.AppendLine("Default data enables you to set what is default when adding a new Business Partner or Item.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_5", Translation.UseDefaultData, defaultData.ToString(), "http://www.addon-help.example/Link/ELearning/DefaultData", string.Empty));

            //AddAndEditMenus
            var addAndEditMenus = new StringBuilder();
            addAndEditMenus.AppendLine("The Add and Edit Menus functionality makes it possible for a user to change the names of SAP Business One menus and add new menus/menu items.");
            addAndEditMenus.AppendLine();
            addAndEditMenus.AppendLine("It is also possible for a menu item to execute a universal function when clicked. ");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_24", Translation.UseAddAndEditMenus, addAndEditMenus.ToString(), "http://www.addon-help.example/Link/ELearning/AddAndEditMenus", string.Empty));

            //QuickCreate
            var quickCreate = new StringBuilder();
            quickCreate.AppendLine("Quick Create allows you to quickly create a Business Partner from a simplified window instead of the Business Partner Master Data.");
            quickCreate.AppendLine();
            quickCreate.AppendLine("This is handy in sales situations, where you will be able to create a new business partner directly from the sales window.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_16", Translation.UseQuickCreate, quickCreate.ToString(), "http://www.addon-help.example/Link/ELearning/QuickCreate", string.Empty));

            //TemplateSystem
            var templateSystem = new StringBuilder();
            templateSystem.AppendLine("The Template System makes you able to create a template for selected data in almost every window in Business One.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("The saved template can be loaded at any time you require it.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("This can be very helpful in many cases, e.g. if you have a specific kind of Business Partners which you create regularly, you can load the template and get the selected data in the window in two clicks.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("The Template System will also come in handy, when you want to run a report with the same parameters several times.");
            templateSystem.AppendLine();
            templateSystem.AppendLine("The Template System ensures that the selection window is filled out the same way every time, so you will avoid unintended selections.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_12", Translation.UseTemplateSystem, templateSystem.ToString(), "http://www.addon-help.example/Link/ELearning/TemplateSystem", string.Empty));

            //TabControl
            var tabControl = new StringBuilder();
            tabControl.AppendLine("The Tab control system allows you to define how a specific window reacts on the user clicking the TAB key to move between the fields.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_23", Translation.UseTabControl, tabControl.ToString(), "http://www.addon-help.example/Link/ELearning/TabControl", string.Empty));

            //Toolbox
            var toolbox = new StringBuilder();
            toolbox.AppendLine("The Toolbox is a series of smaller functionalities, which in themselves is too small to be a module.");
            toolbox.AppendLine();
            toolbox.AppendLine("Therefore, they have been collected in the Toolbox-module where each of these features can be turned on and off at will.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_6", Translation.UseToolbox, toolbox.ToString(), "http://www.addon-help.example/Link/ELearning/Toolbox", string.Empty));

            //ReadOnly
            var readOnly = new StringBuilder();
            readOnly.AppendLine("Make Items Read Only allows you to define items that are read only for any window in SAP Business One. ");
            readOnly.AppendLine();
            readOnly.AppendLine("Once activate, go to the window you wish to make items read only on, right click and choose you 'Make items read only'");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_54", Translation.UseMakeItemsReadOnly, readOnly.ToString(), "http://www.addon-help.example/Link/ELearning/MakeItemsReadOnly", string.Empty));

            //RightClickMenuCreator
            var rightClickMenuCreator = new StringBuilder();
            rightClickMenuCreator.AppendLine("Right-click menu creator allows you to add menus to a right click on all windows in SAP Business One.");
            rightClickMenuCreator.AppendLine();
            rightClickMenuCreator.AppendLine("The menus can be configured to your need by activating predefined functions or universal function.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_CK2", Translation.UseRightClickMenuCreator, rightClickMenuCreator.ToString(), "http://www.addon-help.example/Link/ELearning/RightClickMenuCreator", string.Empty));

            //LetterMerge
            var letterMerge = new StringBuilder();
            letterMerge.AppendLine("The Letter Merge functionality makes you able to merge the Business Partner Master Data into a Microsoft Word document.");
            letterMerge.AppendLine();
            letterMerge.AppendLine("This can be done for a single Business Partner, but it can also be done for multiple Business Partners in one go.");
            letterMerge.AppendLine();
            letterMerge.AppendLine("This module requires that Microsoft Word is installed and configured with .Net Programmability.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_11", Translation.UseLetterMerge, letterMerge.ToString(), "http://www.addon-help.example/Link/ELearning/LetterMerge", string.Empty));

            //B1Search
            var b1Search = new StringBuilder();
            b1Search.AppendLine("B1 Search is an addition to the already great search tool in SAP Business One (Normal search and Drag & Relate).");
            b1Search.AppendLine();
            b1Search.AppendLine("B1 Search covers the gap that is cross reference search between data types in a way similar as Google Index search or Windows Index Search.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_25", Translation.UseB1Search, b1Search.ToString(), "http://www.addon-help.example/Link/ELearning/B1Search", string.Empty));

            //ExchangeRates
            var exchangeRates = new StringBuilder();
            exchangeRates.AppendLine("Online exchange rates give you the option to set foreign exchange rates in SAP Business One.");
            exchangeRates.AppendLine();
            exchangeRates.AppendLine("NB: This is an online service that require an active internet connection. If you use proxy you need to set up the proxy details in the SAP Business One general settings");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_4", Translation.UseExchangeRates, exchangeRates.ToString(), "http://www.addon-help.example/Link/ELearning/ExchangeRates", string.Empty));

            //PLD Extensions
            var pldExtensions = new StringBuilder();
            pldExtensions.AppendLine("Print Layout Designer Extensions allows you to import and export PLD Reports to and from XML.");
            pldExtensions.AppendLine();
            pldExtensions.AppendLine("This is very useful when transferring documents from one company to another or when translation reports into different languages.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_15", Translation.UsePldExtensions, pldExtensions.ToString(), "http://www.addon-help.example/Link/ELearning/PldExtensions", string.Empty));

            //RecurringInvoice
            var recurringInvoice = new StringBuilder();
            recurringInvoice.AppendLine("Recurring Invoices allows you to make item based invoice templates for batch invoicing (via invoice wizard), on predefined days and months.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_9", Translation.UseRecurringInvoices, recurringInvoice.ToString(), "http://www.addon-help.example/Link/ELearning/RecurringInvoice", string.Empty));
            //B1Dashboard
            var b1Dhashboard = new StringBuilder();
            b1Dhashboard.AppendLine("The B1 Dashboard module allows you to create interactive and customizable dashboards in SAP");
            b1Dhashboard.AppendLine();
            b1Dhashboard.AppendLine("You can define active users using the ... button");
            b1Dhashboard.AppendLine();
            b1Dhashboard.AppendLine("NB: Dashboard does not work in Hebrew");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_CK3", Translation.UseB1Dashboard, b1Dhashboard.ToString(), "http://www.addon-help.example/Link/ELearning/B1Dashboard", string.Empty));

            //B1ValidationSystem
            var b1ValidationSystem = new StringBuilder();
            b1ValidationSystem.AppendLine("The B1 Validation System allows you to create new functionality for the SAP Business One using the B1 Validation Configuration to determine when the functionality should happen and the Universal Functions to say what kind of functionality should happen.");
            b1ValidationSystem.AppendLine();
            b1ValidationSystem.AppendLine("NB: The B1 Validation System is intended for super-users, consultants and developers and it requires in-dept knowledge in the structure of SAP Business One. ");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_21", Translation.UseB1ValidationSystem, b1ValidationSystem.ToString(), "http://www.addon-help.example/Link/ELearning/B1ValidationSystem", string.Empty));

            //MasterDataManager
            var masterDataManager = new StringBuilder();
            masterDataManager.AppendLine("With the master data manager you are able to perform administration and maintenance tasks on common master data in the current database as a batch.");
            masterDataManager.AppendLine();
            masterDataManager.AppendLine("This is done without the need for external tools like Data Transfer Workbench.");
            masterDataManager.AppendLine();
            masterDataManager.AppendLine("By default, only super-users have access to the tools but you can grant access to other users by going to the normal SAP Business One Authorizations.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_43", Translation.UseMasterDataManager, masterDataManager.ToString(), "http://www.addon-help.example/Link/ELearning/MasterDataManager", string.Empty));

            // B1PrintAndDelivery
            var b1PrintAndDelivery = new StringBuilder();
            b1PrintAndDelivery.AppendLine("The B1 Print and Delivery Add-on are a replacement of SAP Business One’s print via the PLD and a powerful extension of SAP’s usage of Crystal reports.");
            b1PrintAndDelivery.AppendLine();
            b1PrintAndDelivery.AppendLine("B1 Print and Delivery allow you to create your documents in Crystal Report and let you show, print, save and email all your communication with your customers and vendors.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_32", Translation.UseB1PrintAndDelivery, b1PrintAndDelivery.ToString(), "http://www.addon-help.example/Link/ELearning/B1PrintAndDelivery", string.Empty));

            // B1DocumentManager
            var b1DocumentManager = new StringBuilder();
            b1DocumentManager.AppendLine("B1 Document Manager is at tool for companies that need to keep better track of their attached files (e.g. in relation to ISO certifications) and enrich them with associations to SAP projects, profit centers, documents etc.");
            b1DocumentManager.AppendLine();
            b1DocumentManager.AppendLine("B1DM uses a highly configurable keyword system that allows you to create predefined and custom search-terms for your files that are structurally placed in Business Partner and Item folders.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_45", Translation.UseB1DocumentManager, b1DocumentManager.ToString(), "http://www.addon-help.example/Link/ELearning/B1DocumentManager", string.Empty));

            // B1Budget
            var b1Budget = new StringBuilder();
            b1Budget.AppendLine("In SAP Business One you can make budgets on accounts.");
            b1Budget.AppendLine();
            b1Budget.AppendLine("With B1 Budget you can now also make budgets on Customers and Items and run Budget reports detailing Management and Sales.");
            b1Budget.AppendLine();
            b1Budget.AppendLine("This means that users can easily see which part of the business are on budget and which parts are not.");
            b1Budget.AppendLine();
            b1Budget.AppendLine("Customer budgets and Items budgets can be made on Customer/Item group level and/or directly at Customer/Item level.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_49", Translation.UseB1Budget, b1Budget.ToString(), "http://www.addon-help.example/Link/ELearning/B1Budget", string.Empty));

            // B1MailChimp
            var b1MailChimp = new StringBuilder();
            b1MailChimp.AppendLine("B1 MailChimp seamlessly integrates SAP with MailChimp (A newsletter service) to give cleaner data and an easy way to add contact persons to MailChimp.");
            b1MailChimp.AppendLine();
            b1MailChimp.AppendLine("NB: Please note that in order to user this module you will need to have a Mail-chip account.");
            b1MailChimp.AppendLine();
            b1MailChimp.AppendLine("You can get more information about Mailchimp and create an account here: http://www.mailchimp.com/");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_115", Translation.UseB1MailChimp, b1MailChimp.ToString(), "http://www.addon-help.example/Link/ELearning/B1MailChimp", string.Empty));

            //B1TimeTask
            var b1TimeTask = new StringBuilder();
            b1TimeTask.AppendLine("B1 Time is, quite simply, a Time Registering module. Users can create tasks and assign one or more employees to register time against these tasks. Based on the time registered, customers can then be invoiced in one run.");

            configModuleForm.HelpButtonItems.Add(new HelpButtonItem("BOY_120", Translation.UseB1TimeTask, b1TimeTask.ToString(), "http://www.addon-help.example/Link/ELearning/B1TimeTask", string.Empty));

            // All items share a single entry because they all target the same form.
            return new List<HelpButtonEntry> { configModuleForm };
        }

        public override void RegisterModuleFormsAutomatically(IModule callingModule)
        {
            // The base registration runs first. Then, for each submodule, activated or not, its
            // module forms, hosted forms and attribute-marked forms are registered, each time with
            // the submodule itself as the calling module.
            base.RegisterModuleFormsAutomatically(callingModule);

            foreach (var subModule in SubModules)
            {
                subModule.Module.RegisterModuleFormsAutomatically(subModule.Module);
                subModule.Module.RegisterHostedB1FormsAutomatically(subModule.Module);
                ModuleFormAdapterExFormController.RegisterFormsWithAttributeAutomatically(subModule.Module);
            }
        }

        #region Remove menuitems

        private static void RemoveSubMenuMenuItems()
        {
            // Empties BOY_B1UP_CONFIG_SUB by always removing the item at index 0 until Count
            // reaches 0, so no item is skipped as the indexes shift. Then every submodule, not
            // only activated ones, removes its own menu items.
            SAPbouiCOM.Menus menus = Connection.SboApplication.Menus.Item("BOY_B1UP_CONFIG_SUB").SubMenus;

            while (menus.Count > 0)
            {
                SAPbouiCOM.MenuItem item = menus.Item(0);
                menus.RemoveEx(item.UID);
            }

            foreach (SubModule subModule in SubModules)
            {
                subModule.Module.RemoveMenuItems();
            }
        }
        #endregion

        #endregion

        #region Public methods

        internal static Configuration UpdateConfig(B1Form eventForm, UpdateSource updateSource)
        {
            // Reads the form's current row of @BOY_B1UP_CONFIG into a Configuration; this object,
            // not the stored record, is what gets saved and returned.
            Configuration configuration = ObjectGenerator<Configuration>.GetCurrentRecord(eventForm.DBDatasources["@BOY_B1UP_CONFIG"]);

            // The comparison is made against the stored configuration before the update, because
            // afterwards both sides would hold the new value.
            bool showDashboardChangeChanged = ConfigurationController.GetConfiguration().UseB1Dashboard != configuration.UseB1Dashboard;

            Notification.StatusbarWarning(Translation.UpdatingConfigurationPleaseWait, (SAPbouiCOM.BoMessageTime)50);

            try
            {
                // A failed update only shows a message naming the table; the steps below still
                // run.
                ConfigurationController.UpdateConfiguration(configuration);

                if (showDashboardChangeChanged)
                {
                    Notification.MessageBox(Translation.ChangesForB1DashboardNeedRestartToTakeEffect);
                }
            }
            catch
            {
                Notification.MessageBox(string.Format(Translation.ErrorDuringUpdateOfConfiguration, "BOY_B1UP_CONFIG", "Setup"));
            }

            // The main menu stays frozen while the submenus are removed and the submodules are
            // readied and validated; the finally block unfreezes it even if one of these steps
            // throws.
            Addon.FreezeMainMenu();

            try
            {
                RemoveSubMenuMenuItems();
                SubModuleController.ReadySubModules(Addon.AddonData, SubModules, updateSource);
                SubModuleController.ValidateSubModulesAgainstLicense(SubModules);
            }
            finally
            {
                Addon.UnfreezeMainMenuAndUpdate();
            }

            // The event filter is rebuilt after readying, so it reflects the submodules that are
            // activated now.
            Addon.SetupEventFilter();
            // The log entry is written last, including when the update itself failed.
            LogChangesMadeToConfiguration(configuration);

            return configuration;
        }

        private static void LogChangesMadeToConfiguration(Configuration configuration)
        {
            // Writes one informational entry with the user name and each module flag on its own
            // line, ending with the refresh interval. Universal functions has no flag, so it is
            // not listed.
            Log.DefaultLog.WriteEntry("B1UP Main Configuration was updated by: " + UserInformation.CurrentUser.Username + Environment.NewLine +
                              "[Default Data: " + configuration.UseDefaultData + "] " + Environment.NewLine +
                              "[Function Buttons: " + configuration.UseFunctionButtons + "] " + Environment.NewLine +
                              "[Item Placement Tool: " + configuration.UseItemPlacementTool + "] " + Environment.NewLine +
                              "[Mandatory Fields: " + configuration.UseMandatoryFields + "] " + Environment.NewLine +
                              "[Toolbox: " + configuration.UseToolbox + "] " + Environment.NewLine +
                              "[Exchange Rates: " + configuration.UseExchangeRates + "] " + Environment.NewLine +
                              "[Recurring Invoice: " + configuration.UseRecurringInvoice + "] " + Environment.NewLine +
                              "[Lettermerge: " + configuration.UseLettermerge + "] " + Environment.NewLine +
                              "[Template System: " + configuration.UseTemplateSystem + "] " + Environment.NewLine +
                              "[PLD Extensions: " + configuration.UsePldExtensions + "] " + Environment.NewLine +
                              "[Quick Create: " + configuration.UseQuickCreate + "] " + Environment.NewLine +
                              "[B1 Validation System: " + configuration.UseB1ValidationSystem + "] " + Environment.NewLine +
                              "[Tab Control: " + configuration.UseTabControl + "] " + Environment.NewLine +
                              "[Add and Edit Menus: " + configuration.UseAddAndEditMenus + "] " + Environment.NewLine +
                              "[B1 Search: " + configuration.UseB1Search + "] " + Environment.NewLine +
                              "[B1 ReadOnly: " + configuration.UseMakeItemsReadOnly + "] " + Environment.NewLine +
                              "[B1 Right click menu creator: " + configuration.UseRightClickMenuCreator + "] " + Environment.NewLine +
                              "[B1 Master Data Manager: " + configuration.UseMasterDataManager + "] " + Environment.NewLine +
                              "[B1 Print and Delivery: " + configuration.UseB1PrintAndDelivery + "] " + Environment.NewLine +
                              "[B1 Document Manager: " + configuration.UseB1DocumentManager + "] " + Environment.NewLine +
                              "[B1 Budget: " + configuration.UseB1Budget + "] " + Environment.NewLine +
                              "[B1 MailChimp: " + configuration.UseB1MailChimp + "] " + Environment.NewLine +
                              "[B1 Time Task: " + configuration.UseB1TimeTask + "] " + Environment.NewLine +
                              "[RefreshInterval: " + configuration.RefreshInterval + "] ", LogEntryType.InformationalMessage);
        }

        #endregion
    }
}
