/*
 * Registers the add-on's user-defined objects, seeds default records, and builds its menus as part
 * of the Module class. SetupUDO calls the base first and then five helpers. Each helper builds
 * pairs of column name and label for searching, plus child-table pairs where needed, and passes
 * them with the shared ref flag to AddDocumentUdo or AddMasterDataUdo. SetupMenuItems places
 * entries under the add-on header, dropping setup screens under browser access, and adds mass
 * delivery and account balance entries to the main sections based on base-configuration flags.
 * Those flags all count as true when no DI connection exists.
 */
using System;
using B1Print.View;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.UI;
using B1Print.IXVONIX;
using B1Print.Control;

namespace B1Print
{
    using SBO.DI.Metadata;

    public partial class Module : ModuleAdapter
    {
        /// <summary>
        /// The same ref flag goes to the base call and to every helper in turn, so the caller reads
        /// a single value after all six calls have run.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);
            SetupUdoReportConfiguration(ref metadataChanges);
            SetupUdoReportAction(ref metadataChanges);
            SetupUdoCrystalReportDefinition(ref metadataChanges);
            SetupUdoCustomDocumentPrinting(ref metadataChanges);
            SetupUdoCustomSchedule(ref metadataChanges);
        }

        private void SetupUdoCustomSchedule(ref bool metadataChanges)
        {
            // Each pair maps a table column to the label used when searching, so the header key
            // column DocEntry appears as "Number".
            var searchfields = new UserDefinedObjectsSearchFields
            {
                {"DocEntry", "Number"},
                {"U_BOY_NAME", "Name"}
            };
            // Unlike the configuration object, this document object is registered without a second
            // table name and without child lines, so it uses the shorter overload.
            UserDefinedObjects.AddDocumentUdo("BOY_85_SCHEDULE", "B1Print: Schedule", "BOY_85_SCHEDULES", false, false, true, false, false, searchfields, ref metadataChanges);
        }

        private static void SetupUdoCustomDocumentPrinting(ref bool metadataChanges)
        {
            // The labels come from SboTranslation instead of literal strings, while the column
            // names stay Code and Name.
            var searchfields = new UserDefinedObjectsSearchFields
            {
                {"Code", SboTranslation.Code},
                {"Name", SboTranslation.Name}
            };
            // This master-data object is passed no child lines, so it uses the overload without a
            // lines argument.
            UserDefinedObjects.AddMasterDataUdo("BOY_85_CUSTOMPRINT", "B1Print: Custom Document Print", "BOY_85_CUSTOMPRINT", false, true, false, searchfields, "ABOY_85_CSTMPRINT", ref metadataChanges);
        }

        private static void SetupUdoCrystalReportDefinition(ref bool metadataChanges)
        {
            var searchfields = new UserDefinedObjectsSearchFields
            {
                {"Code", "Code"},
                {"Name", "Name"}
            };

            // Each entry pairs a child table name with a second name that follows the same
            // A-prefix pattern as the header's second name passed below.
            var lines = new UserDefinedObjectsLines
            {
                {"BOY_85_REP_DEF_L", "ABOY_85_REP_DEF_L"}
            };

            UserDefinedObjects.AddMasterDataUdo("BOY_85_REPORTDEF", "B1Print: Crystal Report Definition", "BOY_85_REP_DEF", false, true, false, searchfields, "ABOY_85_REP_DEF", lines, ref metadataChanges);
        }

        private static void SetupUdoReportConfiguration(ref bool metadataChanges)
        {
            // The columns listed here are the ones available for searching configuration
            // documents: the number, the description and the active flag.
            var searchfields = new UserDefinedObjectsSearchFields
            {
                {"DocEntry", "Number"},
                {"U_BOY_DESC", "Description"},
                {"U_BOY_ACTIVE", "Active"}
            };

            var lines = new UserDefinedObjectsLines
            {
                {"BOY_85_REP_CONFIGL", "ABOY_85_REP_CONFIGL"}
            };

            UserDefinedObjects.AddDocumentUdo("BOY_85_REPORTCONFIG", "B1Print: Configuration", "BOY_85_REP_CONFIG", false, false, true, false, false, searchfields, "ABOY_85_REP_CONFIG", lines, ref metadataChanges);
        }

        private static void SetupUdoReportAction(ref bool metadataChanges)
        {
            var searchfields = new UserDefinedObjectsSearchFields
            {
                {"Code", "Code"},
                {"Name", "Name"},
                {"U_BOY_REMARKS", "Remarks"}
            };

            // Ten child tables, L01 through L10, hang off a single report action, and each one
            // needs its own pair. Adding another child table means adding another entry here.
            var lines = new UserDefinedObjectsLines
            {
                {"BOY_85_ACTION_L01", "ABOY_85_ACTION_L01"},
                {"BOY_85_ACTION_L02", "ABOY_85_ACTION_L02"},
                {"BOY_85_ACTION_L03", "ABOY_85_ACTION_L03"},
                {"BOY_85_ACTION_L04", "ABOY_85_ACTION_L04"},
                {"BOY_85_ACTION_L05", "ABOY_85_ACTION_L05"},
                {"BOY_85_ACTION_L06", "ABOY_85_ACTION_L06"},
                {"BOY_85_ACTION_L07", "ABOY_85_ACTION_L07"},
                {"BOY_85_ACTION_L08", "ABOY_85_ACTION_L08"},
                {"BOY_85_ACTION_L09", "ABOY_85_ACTION_L09"},
                {"BOY_85_ACTION_L10", "ABOY_85_ACTION_L10"},
            };

            UserDefinedObjects.AddMasterDataUdo("BOY_85_REPORTACTION", "B1Print: Report Action", "BOY_85_ACTION", false, true, false, searchfields, "ABOY_85_ACTION", lines, ref metadataChanges);
        }


        /// <summary>
        /// Defaults are seeded after the base setup, in a fixed order: categories and types, then
        /// the report selection order, then the mass delivery configurations.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();
            CategoryAndTypeController.CreateDefaultCategoriesAndTypes();
            ReportSelectionController.CreateDefaultSelectionOrder();
            MassDeliveryController.CreateDeafultConfigurations();
        }

        /// <summary>
        /// The wizard opens only when the configuration asks for it, no restart is pending, and all
        /// three counts are zero. For example, a single existing report definition is enough to
        /// suppress it. The main menu is unfrozen before the form opens.
        /// </summary>
        private static void CheckAndOpenStartupWizardIfNeeded()
        {
            if (IsStartupWizardToBeShown() && ReportActionController.GetNumberOfReportActions() == 0 && ReportConfigurationController.GetNumberOfReportActions() == 0 && CrystalReportDefinitionController.GetNumberOfReportDefinitions() == 0)
            {
                Addon.UnfreezeMainMenuAndUpdate();
                StartupWizardForm.OpenForm();
            }
        }

        /// <summary>
        /// This check reads the base configuration, so it depends on that record being reachable.
        /// </summary>
        private static bool IsStartupWizardToBeShown()
        {
            return BaseConfigurationController.GetBaseConfiguration().ShowStartupWizard && !Addon.RequiresRestart;
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // Entries start at the add-on's own header. When the module license check passes, they
            // go under a nested "B1 Print and Delivery" header instead.
            var menu = AddonData.AddonMenuItemHeader;

            if (ModuleLicenseCheck)
                menu = menu.AddMenuHeader("BOY_85_RC_CHEADER", Translation.B1PrintAndDelivery);

            // Under browser access, all setup and configuration screens are left out. The log,
            // credential reset and cache refresh entries below are added in both cases.
            if (!Addon.IsBrowserAccess())
            {
                menu.AddMenuItem("BOY_85_SET_DB_INFO", Translation.SetDatabaseInformation);
                menu.AddMenuItem("BOY_85_CONFIG", SboTranslation.Configuration);
                menu.AddMenuItem("BOY_85_Wizard", SboTranslation.Wizard);
                menu.AddMenuItem("BOY_85_REPORT_DEF", Translation.CrystalReportDefinition);
                menu.AddMenuItem("BOY_85_REPORT_ACTION", Translation.ReportAction);
                menu.AddMenuItem("BOY_85_REPORT_CONFIG", Translation.ReportConfiguration);
                menu.AddMenuItem("BOY_85_SCHEDULES", Translation.Schedules);
                menu.AddMenuItem("BOY_85_BP", Translation.B1PrintReportSelection);
                menu.AddMenuItem("BOY_85_NO_CDPCONFIG", Translation.MassDeliveryConfiguration);
            }

            menu.AddMenuItem("BOY_85_DEL_LOG", Translation.DeliveryLog);
            menu.AddMenuItem("BOY_85_ERR_LOG", Translation.ErrorLog);
            menu.AddMenuItem("BOY_85_CL_PEXC_CRE", Translation.ResetPersonalExchangeCredentials);
            menu.AddMenuItem("BOY_85_REFRESH", Translation.RefreshCache);

            if (!Addon.IsBrowserAccess())
            {
                // All six flags are evaluated before any main-menu section is changed. When a DI
                // connection exists, each flag reads the base configuration separately.
                var showAccountBalanceUnderBusinessPartners = ShowAccountBalanceUnderBusinessPartners();
                var showMassdeliveryUnderSalesOpportunities = ShowMassdeliveryUnderSalesOpportunities();
                var showMassDeliveryUnderSales = ShowMassDeliveryUnderSales();
                var showMassDeliveryUnderPurchase = ShowMassDeliveryUnderPurchase();
                var showMassDeliveryUnderBanking = ShowMassDeliveryUnderBanking();
                var showMassDeliveryUnderService = ShowMassDeliveryUnderService();

                if (showAccountBalanceUnderBusinessPartners)
                    B1MenuItem.MainMenuSections.BusinessPartners.AddMenuItem("BOY_85_ACCTBAL", Translation.AccountBalance, 2);

                // The mass delivery entries use distinct IDs (NO_CDP, NO_CDP1 to NO_CDP4) so that
                // each section gets its own menu item.
                if (showMassdeliveryUnderSalesOpportunities)
                    B1MenuItem.MainMenuSections.SalesOpportunities.AddMenuItem("BOY_85_NO_CDP", Translation.MassDelivery, 1);

                if (showMassDeliveryUnderSales)
                    B1MenuItem.MainMenuSections.Sales.AddMenuItem("BOY_85_NO_CDP1", Translation.MassDelivery, 14);

                if (showMassDeliveryUnderPurchase)
                    B1MenuItem.MainMenuSections.Purchasing.AddMenuItem("BOY_85_NO_CDP2", Translation.MassDelivery, 14);

                if (showMassDeliveryUnderBanking)
                    B1MenuItem.MainMenuSections.Banking.AddMenuItem("BOY_85_NO_CDP3", Translation.MassDelivery, 7);

                if (showMassDeliveryUnderService)
                    B1MenuItem.MainMenuSections.Service.AddMenuItem("BOY_85_NO_CDP4", Translation.MassDelivery, 4);
            }
        }

        /// <summary>
        /// Without a DI connection, this returns true without touching the configuration. For
        /// example, ConnectedToDi false gives true even if the stored setting is off. The five
        /// methods below follow the same rule.
        /// </summary>
        private bool ShowMassDeliveryUnderService()
        {
            return !Addon.AddonData.ConnectedToDi || BaseConfigurationController.GetBaseConfiguration().ShowMassDeliveryUnderService;
        }

        private bool ShowMassDeliveryUnderBanking()
        {
            // Same rule as above, applied to the Banking flag.
            return !Addon.AddonData.ConnectedToDi || BaseConfigurationController.GetBaseConfiguration().ShowMassDeliveryUnderBanking;
        }

        private bool ShowMassDeliveryUnderPurchase()
        {
            return !Addon.AddonData.ConnectedToDi || BaseConfigurationController.GetBaseConfiguration().ShowMassDeliveryUnderPurchase;
        }

        private bool ShowMassDeliveryUnderSales()
        {
            return !Addon.AddonData.ConnectedToDi || BaseConfigurationController.GetBaseConfiguration().ShowMassDeliveryUnderSales;
        }

        private bool ShowMassdeliveryUnderSalesOpportunities()
        {
            // Same rule as above, applied to the Sales Opportunities flag.
            return !Addon.AddonData.ConnectedToDi || BaseConfigurationController.GetBaseConfiguration().ShowMassdeliveryUnderSalesOpportunities;
        }

        private bool ShowAccountBalanceUnderBusinessPartners()
        {
            // Same rule as above, applied to the Account Balance entry under Business Partners.
            return !Addon.AddonData.ConnectedToDi || BaseConfigurationController.GetBaseConfiguration().ShowAccountBalanceUnderBusinessPartners;
        }
    }
}
