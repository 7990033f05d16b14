/*
 * Hooks the exchange-rate add-on into the host add-on framework by overriding ModuleAdapter setup
 * hooks. These hooks create the BOY_EXCHANGE_CONFIG table and its fields, register menus, event
 * filters, help texts, permissions, feedback figures and an optional cockpit widget. At runtime,
 * data setup copies currency codes into the add-on's own code field. Startup then fetches currency
 * rates unless the stored configuration turns that off. On an upgrade across version 2015.0.3.0 on
 * a non-HANA database, a schedule kept in an external scheduling service is copied into the
 * internal recurring-schedule store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;
using static SBO.UI.B1MenuItem;
using SBO.UI.Cockpit;
using Metadata = SBO.DI.Metadata;
using Shared.Control;
using Shared.Model;

namespace ExchangeRates
{
    /// <summary>
    /// Everything the add-on declares to the framework flows through these overrides, and most of
    /// them read or write state through the static controllers in ExchangeRates.Control.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Static and therefore false unless set from elsewhere; SetupWidgets reads it, and the
        /// cockpit widget is registered only when it is true.
        /// </summary>
        public static bool LegacySupportForCockpit;

        /// <summary>
        /// Points the framework at a shared help file rather than one named after this module.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        public override void SetupData()
        {
            base.SetupData();
            // Runs after the base data setup, so the base module's data is in place before
            // currency codes are copied.
            ExchangeRates.Control.CurrencyExtensionController.CopyCurrencyCodeToB1UpExCode();
        }

        public override void PostStartup()
        {
            base.PostStartup();

            // The flag is backed by the BOY_DNSRWULI field, which defaults to "N", so rates are
            // fetched at startup unless a user has switched this on.
            if (!ExchangeRates.Control.ConfigController.GetConfiguration().DoNotSetRatesWhenUserLogIn)
            {
                ExchangeRates.Control.CurrencyRateController.SetCurrencyRates();                
            }
        }

        public override PermissionTree SetupUserPermissionTree()
        {
            // One root entry with a single child; the child is tied to the BOY_EXCHANGE_CONFIG
            // identifier, the same one used for the configuration menu item and form filter.
            var rootEntry =
                new PermissionEntry("BOY_B1UP_EX"
                                    , LRF.Translation.ExchangeRates
                                    , string.Empty
                                    , true
                                    , new[]
                                            {
                                                new PermissionEntry("BOY_B1UP_EX_CONFIG", SBO.QuariFen.LRF.SboTranslation.Configuration, "BOY_EXCHANGE_CONFIG", true, new PermissionEntry[0])
                                            });

            // The cast to string fixes which constructor overload receives the null parent.
            return new PermissionTree((string)null, new[] { rootEntry });
        }

        /// <summary>
        /// Builds the module's feedback record from the current configuration and from the static
        /// counters on SetCurrencyRatesController.
        /// </summary>
        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            var module = new SBO.Feedback.Control.FeedbackModule("BOY_EXCHANGE", "Exchange rates");
            var config = ExchangeRates.Control.ConfigController.GetConfiguration();

            // The provider enum value is turned into text so it can be reported as a plain string
            // entry.
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Rate Provider", Convert.ToString(config.RateProvider)));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Interval Of Check", config.Interval));
            // The day counts are combined with Avg while the deviation and error counters below
            // use Sum, so aggregated feedback shows typical settings but total incidents.
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Days Back", config.FillMissingDays, SBO.Feedback.Model.Operation.Avg));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Days Forward", config.SetInFuture, SBO.Feedback.Model.Operation.Avg));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Deviation count", ExchangeRates.Control.SetCurrencyRatesController.Deviations, SBO.Feedback.Model.Operation.Sum));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Error count", ExchangeRates.Control.SetCurrencyRatesController.Errors, SBO.Feedback.Model.Operation.Sum));

            return module;
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // A table of type bott_NoObject, read and written directly rather than through a
            // registered business object.
            Metadata.UserDefinedTables.Add("BOY_EXCHANGE_CONFIG", "Exchange Rate Configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Each numeric field gets its size and default as a string, e.g. deviation defaults to
            // "100" percent and rounding to "4" decimals.
            Metadata.UserDefinedFields.AddNumeric("BOY_EXCHANGE_CONFIG","BOY_DWP", "Deviation in Percentage", 11, "100", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_EXCHANGE_CONFIG","BOY_FM", "Fill Missing days", 2, "0", true, ref metadataChanges);
            // A one-character interval code defaulting to "D".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_EXCHANGE_CONFIG", "BOY_INT", "Interval", 1, "D", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_EXCHANGE_CONFIG", "BOY_RND", "Rounding", 1, "4", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_EXCHANGE_CONFIG", "BOY_SIF", "Days set in future", 2, "0", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddPercentage("BOY_EXCHANGE_CONFIG", "BOY_PFEE", "Additional fee: Percentage", ref metadataChanges);
            Metadata.UserDefinedFields.AddPrice("BOY_EXCHANGE_CONFIG", "BOY_DFEE", "Additional fee: Direct", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_EXCHANGE_CONFIG", "BOY_CONFID", "Conf id", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_EXCHANGE_CONFIG", "BOY_USER", "Username", 254, ref metadataChanges);
            // A one-character Y/N flag defaulting to "N"; it backs DoNotSetRatesWhenUserLogIn,
            // read in PostStartup.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_EXCHANGE_CONFIG", "BOY_DNSRWULI", "No rate on login", 1, "N", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_EXCHANGE_CONFIG", "BOY_SUA", "Server: Update always", 1, "N", false, ref metadataChanges);

            // The Source field stores the provider as the enum's integer value, so the default is
            // that integer written with the invariant culture to keep the text free of locale
            // formatting.
            var defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.ECB).ToString(CultureInfo.InvariantCulture);

            // The database localization picks the provider default, e.g. "DK" replaces the ECB
            // value with the Denmark provider's integer; any code not listed keeps ECB.
            switch (Addon.CurrentDatabaseLocalization)
            {
                case "DK":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.Denmark).ToString(CultureInfo.InvariantCulture);
                    break;
                case "MX":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.OANDA).ToString(CultureInfo.InvariantCulture);
                    break;
                case "FI":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.Finland).ToString(CultureInfo.InvariantCulture);
                    break;
                case "AU":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.AusFinanStats).ToString(CultureInfo.InvariantCulture);
                    break;
                case "NZ":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.NewZealandFinanStats).ToString(CultureInfo.InvariantCulture);
                    break;
                case "CA":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.CanadaFinanStats).ToString(CultureInfo.InvariantCulture);
                    break;
                case "CZ":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.CzechRepublic).ToString(CultureInfo.InvariantCulture);
                    break;
                case "CH":
                    defaultSource = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.Switzerland).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    break;
            }

            // Added only after the switch so the field's default reflects the localization chosen
            // above.
            Metadata.UserDefinedFields.AddNumeric("BOY_EXCHANGE_CONFIG", "BOY_SRC", "Source", 11, defaultSource, true,
                                                  ref metadataChanges);

            // Adds a three-character field to the currency table OCRN, the length of an ISO
            // currency code.
            Metadata.UserDefinedFields.AddAlphaRegular("OCRN", "BOY_EXCODE", "B1UP ISO Extender", 3, ref metadataChanges);

        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // Menu items are not added at all under browser access.
            if (!Addon.IsBrowserAccess())
            {
                this.AddonData.AddonMenuItemHeader.AddMenuItem("BOY_EXCHANGE_CONFIG",
                                                         LRF.Translation.OnlineExchangeRateConfiguration);                

                // The bitmap path is the add-on resource folder joined with a backslash.
                string folderResource = Addon.AddonData.GetAddonResourceFolder() + "\\converter.bmp";
                // Puts the currency converter in the Tools top menu at position 3 with the bitmap
                // as its icon.
                TopmenuSections.Tools.AddMenuItem("BOY_EXCHANGE_CONVERT", LRF.Translation.CurrencyConverter, 3, folderResource);
            }
        }

        /// <summary>
        /// Only the event types and form IDs listed here are delivered to the add-on, so a new form
        /// or event handled elsewhere must also be added here.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // Registered without a form filter, unlike every other entry below.
            this.EventFilter.Add(B1EventTypes.et_APP_LAYOUT_ANGELS_CHANGE);
            this.EventFilter.Add(B1EventTypes.et_FORM_LOAD, 
                                 new B1EventFilterForm("BOY_EXCHANGE_CONFIG"),
                                 new B1EventFilterForm("BOY_EXCHANGE_CRE"),
                                 new B1EventFilterForm("BOY_EXCHANGE_CONV"),
                                 new B1EventFilterForm("BOY_EXCHANGE_CONVWIDGET"));
            this.EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, 
                                 new B1EventFilterForm("BOY_EXCHANGE_CONFIG"),
                                 new B1EventFilterForm("BOY_EXCHANGE_CONV"),
                                 new B1EventFilterForm("BOY_EXCHANGE_CONVWIDGET"));
            this.EventFilter.Add(B1EventTypes.et_KEY_DOWN, new B1EventFilterForm("BOY_EXCHANGE_CONFIG"));
            // Combo selection and picker clicks matter only on the two converter forms, the full
            // form and its widget variant.
            this.EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new B1EventFilterForm("BOY_EXCHANGE_CONV"), new B1EventFilterForm("BOY_EXCHANGE_CONVWIDGET"));
            this.EventFilter.Add(B1EventTypes.et_PICKER_CLICKED, new B1EventFilterForm("BOY_EXCHANGE_CONV"), new B1EventFilterForm("BOY_EXCHANGE_CONVWIDGET"));
            this.EventFilter.Add(B1EventTypes.et_LOST_FOCUS, new B1EventFilterForm("BOY_EXCHANGE_CONFIG"));

            return this.EventFilter;
        }

        /// <summary>
        /// Returns a single help entry for the configuration form, holding five items keyed by form
        /// item IDs (BOY_7, BOY_8, BOY_16, BOY_21, BOY_23).
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            var exchangeRateConfigurationHelpButton = new HelpButtonEntry("BOY_EXCHANGE_CONFIG");
            var fillMissingDaysHelpButton = new StringBuilder();
            // AppendLine leaves a trailing line break after the text.
            fillMissingDaysHelpButton.AppendLine("Here you have the option to backtrack the exchange rates if previous days are missing (Weekend and days where add-on was not started). " +
                                                                                                                           "[NB. Please do not set this to high, since " +
                                                                                                                           "it will lower performance].");
            exchangeRateConfigurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_7", "Fill in indicated days back if missing", fillMissingDaysHelpButton.ToString(),
                                                "http://www.help.example/Link/ELearning/ExchangeRates", string.Empty));

            var warnIfDevisionHelpButton = new StringBuilder();
            warnIfDevisionHelpButton.AppendLine("Here you can enter a warning system if exchange rates deviate too much. You can set the number of percentage that the rates can deviate without warnings.");
            exchangeRateConfigurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_8", "Warn if deviation from last rate is above %", warnIfDevisionHelpButton.ToString(),
                                                "http://www.help.example/Link/ELearning/ExchangeRates", string.Empty));

            var daysInFutureHelpButton = new StringBuilder();
            daysInFutureHelpButton.AppendLine("Here you can set number of days you want to take todays rate and pass it into the future. This is handy if you need exchange rates in " +
                                    "the weekend days but does not login during the weekend.");
            exchangeRateConfigurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_16", "Days set in the future", daysInFutureHelpButton.ToString(),
                                                "http://www.help.example/Link/ELearning/ExchangeRates", string.Empty));

            var serverTimeHelpButton = new StringBuilder();
            serverTimeHelpButton.AppendLine("Exchange Rates have an optional server component. If this is installed and turned on then these fields controls at what time of the day the import of exchange rates happen");
            // The empty AppendLine inserts a blank line between the two paragraphs.
            serverTimeHelpButton.AppendLine();
            serverTimeHelpButton.AppendLine("For more information on the optional server component, please see the Server Component manual.");
            exchangeRateConfigurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_21", "Server run time (24 H/M)", serverTimeHelpButton.ToString(),
                                                "http://www.help.example/Link/ELearning/ExchangeRates", string.Empty));

            var serverDayInMonthHelpButton = new StringBuilder();
            serverDayInMonthHelpButton.AppendLine("If you run the optional server component and your exchange rate configuration is set up to run monthly then this field determine what day of the month the import of exchange rates should take place");
            serverDayInMonthHelpButton.AppendLine();
            serverDayInMonthHelpButton.AppendLine("For more information on the optional server component, please see the Server Component manual.");
            exchangeRateConfigurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_23", "Server day in month to run", serverDayInMonthHelpButton.ToString(),
                                                "http://www.help.example/Link/ELearning/ExchangeRates", string.Empty));

            // Only the configuration form gets help buttons; no entry is returned for the
            // converter forms.
            return new List<HelpButtonEntry>() { exchangeRateConfigurationHelpButton };
        }

        public override void SetupWidgets()
        {
            base.SetupWidgets();

            // Off by default, so the widget is registered only when the static flag has been set
            // before this runs.
            if (LegacySupportForCockpit)
            {
                string folderResource = Addon.AddonData.GetAddonResourceFolder() + "\\converter.bmp";
                // Reuses the converter bitmap and registers the widget at one third width and
                // three rows tall.
                WidgetRegistrator.RegisterWidget("Currency converter", "BOY_EXCHANGE_CONV", SAPbouiCOM.CockpitColumns.OneThird, SAPbouiCOM.CockpitRows.Three, folderResource, "B1 Usability Package Widgets");                
            }
        }

        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            // Migration needs both a version check against 2015.0.3.0 and a non-HANA connection;
            // on HANA the migration is skipped entirely.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 3, 0)) &&
                Addon.IsHanaConnection == false)
            {
                MigrateExternalScheduleToInternalDatabase();
            }
        }

        /// <summary>
        /// Copies a schedule from the external scheduling service into the internal store. It does
        /// nothing when no configuration ID is stored or when the service has no schedule for it.
        /// </summary>
        private static void MigrateExternalScheduleToInternalDatabase()
        {
            var config = Control.ConfigController.GetConfiguration();

            // An empty ConfigurationId means no external schedule was ever linked, so there is
            // nothing to look up.
            if (!string.IsNullOrEmpty(config.ConfigurationId))
            {
                if (ScheduleController.CanConnect())
                {
                    var scheduleController = new RecurringScheduleController();
                    // The schedule is looked up by configuration ID together with the current
                    // company database name, so each company's schedule is fetched separately.
                    var externalScheduleModel = ScheduleController.GetSchedule(config.ConfigurationId, SBO.DI.Connection.SboCompany.CompanyDB);

                    if (externalScheduleModel != null)
                    {
                        // Carries every field of the external schedule over one to one, including
                        // weekdays, start and end dates, notification addresses and kill/retry
                        // settings.
                        var recurringSchedule = new RecurringSchedule(externalScheduleModel.ConfigurationId, externalScheduleModel.Name,
                                                                      externalScheduleModel.ComponentName,
                                                                      externalScheduleModel.ServerPath, externalScheduleModel.DayInMonth,
                                                                      externalScheduleModel.Interval, externalScheduleModel.RecuringType,
                                                                      externalScheduleModel.EndType, externalScheduleModel.Monday,
                                                                      externalScheduleModel.Tuesday, externalScheduleModel.Wednesday, externalScheduleModel.Thursday,
                                                                      externalScheduleModel.Friday, externalScheduleModel.Saturday, externalScheduleModel.Sunday,
                                                                      externalScheduleModel.StartDate, externalScheduleModel.EndDate, externalScheduleModel.SuccessEmail,
                                                                      externalScheduleModel.ErrorEmail, externalScheduleModel.KillIfNotFinished,
                                                                      externalScheduleModel.RetryCountBeforeKill);
                        // AddOrUpdate is used rather than a plain add, so a run where the schedule
                        // already exists in the internal store goes through the update path.
                        scheduleController.AddOrUpdate(recurringSchedule);
                    }
                }
                else
                {
                    // A failed connection only shows a message; nothing is thrown, so the upgrade
                    // continues and the schedule must be moved by hand.
                    Notification.MessageBox("Could not migrate Exchange rate Schedule configurations to internal storage as connection to VELREVIK was not possible. You need to migrate manually");
                }
            }
        }
    }
}
