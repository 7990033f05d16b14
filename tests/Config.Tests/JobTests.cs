/*
 * Checks each Config job through its module events on the shared started host: the setup wizard,
 * mass import of a configuration package, the help-and-troubleshooting reset, the configuration
 * reload, the configuration overview, the where-used lookup for universal functions, the event
 * log, usage statistics and the move of old database credentials at start. Helpers build the data
 * these jobs read: StoreButtons and StoreFunction store function-button and universal-function
 * configurations through those modules' own controllers, and Package zips a package file.
 * Message-box answers are queued in App.MessageBoxAnswers before the event that asks.
 * AnswerFileDialog is called before the press that opens the file dialog, so its polling thread is
 * already waiting when the dialog appears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Shared.Model;
using UniversalFunctions.Model;
using Xunit;
using FunctionButtonConfiguration = FunctionButtons.Model.Configuration;

namespace Config.Tests
{
    /// <summary>One short test per job of Config, through its module and its forms on the stand-in host.</summary>
    [Collection("host")]
    public class JobTests : HostTest
    {
        public JobTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Stores a function-button configuration for a window, with one button that runs a universal function.</summary>
        private static void StoreButtons(string formType, string description, string universalFunction = "")
        {
            // One button, BOY_991, captioned "Run"; the eleventh argument holds the universal
            // function code it runs, empty for none.
            var button = new FunctionButtons.Model.ConfigurationButton("BOY_991", "Run", true, true, false, "", "", "", "", "", universalFunction, "", "");
            // The configuration is keyed by form type and carries the description; the overview
            // and where-used tests look configurations up by these.
            FunctionButtons.Control.ImportExportController.AddUdoObject(new FunctionButtonConfiguration(null, formType, 0, 0, 80, "", UserSetting.Exclude, new List<FunctionButtons.Model.ConfigurationButton> { button }, true, description, ""), false, "");
        }

        private static void StoreFunction(string code)
        {
            var function = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            function.Code = code;
            function.Name = code;
            // The function kind is stored as the pane level string of the Message type.
            function.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.Message);
            function.Message = new ConfigurationMessage("Hello", "MSG", false);
            UniversalFunctions.Control.UdoController.AddUdoObject(function, false);
            // Refresh makes the controller's list include the new code before a form or button
            // looks it up.
            UniversalFunctions.Control.ConfigurationController.Refresh();
        }

        [Fact]
        public void WizardHoldsAtTheUnacceptedEulaAndStoresTheChosenModules()
        {
            Menu("BOY_B1UP_CONFIG_WIZARD");
            var wizard = LastForm("BOY_B1UP_SWIZARD");
            // From pane 1, BOY_1 moves on to the licence agreement on pane 2.
            Press(wizard, "BOY_1");
            Assert.Equal(2, wizard.PaneLevel);

            // With the agreement not accepted, the before event is refused, so Press returns
            // false, the pane stays 2 and the status bar asks for acceptance.
            Assert.False(Press(wizard, "BOY_1"));
            Assert.Equal(2, wizard.PaneLevel);
            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.PleaseAcceptEndUserLicenseAgreement, App.StatusBarTexts);

            // Setting BOY_204 to "Y" takes the place of ticking the accept box.
            wizard.UserDatasources["BOY_204"].ValueAsString = "Y";
            Press(wizard, "BOY_1");
            Assert.Equal(3, wizard.PaneLevel);
            wizard.CheckBoxes["BOY_84"].Checked = true;
            Press(wizard, "BOY_30");

            Assert.Equal("Y", Query("SELECT U_BOY_DEF FROM [@BOY_B1UP_CONFIG] WHERE Code = 'Setup'").Rows[0][0]);
            Assert.True(Module.SubModules.GetByUid("BOY_DEF").Activated);
            Assert.Equal(new Version(1, 0, 0, 0), SBO.QuariFen.Control.EulaVersionController.GetEulaVersionFromDatabase("TORLAVIK").Version);
            Assert.Contains(Text("ConfigurationComplete"), App.MessageBoxTexts);
            Assert.Null(LastForm("BOY_B1UP_SWIZARD"));
        }

        [Fact]
        public void WizardStaysWhenTheUserDoesNotConfirmCancel()
        {
            Menu("BOY_B1UP_CONFIG_WIZARD");
            var wizard = LastForm("BOY_B1UP_SWIZARD");
            // Answer 2, the second button, declines the cancel confirmation, so the before event
            // is refused and the form stays open; the test closes it itself.
            App.MessageBoxAnswers.Enqueue(2);

            Assert.False(Press(wizard, "2"));
            wizard.Close();
        }

        [Fact]
        public void MassImportReadsThePackageChosenInTheFileDialogAndImportsItsFunctions()
        {
            SwitchModules(true, UseFunctionButtons);
            var package = Package("1.0.0.0");
            Menu("BOY_B1UP_MIMPORT");
            var form = LastForm("BOY_B1UP_MIMPORT");

            // Armed before BOY_4 is pressed, since that press is what opens the dialog.
            AnswerFileDialog(package);
            Press(form, "BOY_4");
            // The chosen path lands in BOY_6, the package author in BOY_22, and the list shows the
            // function as "code (type)".
            Assert.Equal(package, form.UserDatasources["BOY_6"].ValueAsString);
            Assert.Equal("Anna", form.UserDatasources["BOY_22"].ValueAsString);
            Assert.Equal("UF_PKG (Message)", form.DataTables["BOY_11"].GetValueAsString("BOY_11b", 0));

            // BOY_5 imports: exactly one function row with that name appears and the form closes.
            Press(form, "BOY_5");
            Assert.Contains(Text("ImportCompletePleaseCheckTheIndividualConfigurations"), App.MessageBoxTexts);
            Assert.Equal(1, Convert.ToInt32(Query("SELECT COUNT(*) FROM [@BOY_41_FUNCTIONS] WHERE Name = 'UF_PKG'").Rows[0][0]));
            Assert.Null(LastForm("BOY_B1UP_MIMPORT"));
        }

        [Fact]
        public void MassImportRefusesAPackageThatNeedsANewerAddOn()
        {
            Menu("BOY_B1UP_MIMPORT");
            var form = LastForm("BOY_B1UP_MIMPORT");

            AnswerFileDialog(Package("99.0.0.0"));
            Press(form, "BOY_4");

            Assert.Contains(App.MessageBoxTexts, t => t.Contains(Text("CannotImportConfigurationAsItRequireB1UpXAndYouOnlyHaveB1UpY", new Version(99, 0, 0, 0), Host.AddonData.AssemblyVersion)));
            Assert.Equal("", form.UserDatasources["BOY_6"].ValueAsString);
            // With BOY_6 empty, the import button only reports that no file is selected.
            Press(form, "BOY_5");
            Assert.Contains(Text("NoConfigurationFileSelected"), App.StatusBarTexts);
        }

        /// <summary>A configuration package (.bcp) with one universal function, made as the product makes them.</summary>
        private static string Package(string requiredVersion)
        {
            var folder = NewFolder();
            var function = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            function.Code = "UF_PKG";
            function.Name = "UF_PKG";
            function.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.Message);
            function.Message = new ConfigurationMessage("Hello", "MSG", false);
            // The package layout is a "pkg" folder holding a "Universal Functions" export and
            // Information.xml, zipped into package.bcp.
            UniversalFunctions.Control.ImportExportController.ExportAll(Path.Combine(folder, "pkg", "Universal Functions"), new[] { function });
            // The required version passed here is what the import compares against the add-on's
            // version.
            Controller.ConfigurationPackageController.SaveContentInformationToXml(Path.Combine(folder, "pkg", "Information.xml"),
                new Model.ConfigurationPackageInformation("Anna", "anna@example.com", "www.example.com", "One function", requiredVersion));
            var file = Path.Combine(folder, "package.bcp");
            Elderix.Zip.Control.ZipController.ZipFolder(Path.Combine(folder, "pkg"), file);
            return file;
        }

        [Fact]
        public void HelpAndTroubleshootingResetsTheCachedWindowLayouts()
        {
            // Opening a form fills the user cache folder, which the fixture points at a fresh
            // temporary folder for each run.
            OpenConfigurationForm();
            var cache = Host.AddonData.GetUserCachedDataFolder();
            Assert.NotEmpty(Directory.GetFiles(cache));

            Menu("BOY_B1UP_HELP_AND_TROUB");
            // BOY_B1 on the help form deletes every cached file and reports the reset.
            Press(LastForm("BOY_B1UP_HANDT"), "BOY_B1");

            Assert.Empty(Directory.GetFiles(cache));
            Assert.Contains(Text("XmlHasBeenReset"), App.MessageBoxTexts);
        }

        [Fact]
        public void ReloadConfigurationsRereadsTheModulesConfigurationsWhenConfirmed()
        {
            SwitchModules(true, UseFunctionButtons);
            // StoreButtons writes to the database only; the controller's list keeps the old count
            // until a reload.
            var count = FunctionButtons.Control.ConfigurationController.GetConfigurations().Count;
            StoreButtons("150", "Items");

            // Answer 2 declines the reload, so the first choice leaves the count unchanged; the
            // second, with the queue empty, rereads it and shows Success.
            App.MessageBoxAnswers.Enqueue(2);
            Menu("BOY_B1UP_CLEAR_CACHE");
            Assert.Equal(count, FunctionButtons.Control.ConfigurationController.GetConfigurations().Count);

            Menu("BOY_B1UP_CLEAR_CACHE");
            Assert.Equal(count + 1, FunctionButtons.Control.ConfigurationController.GetConfigurations().Count);
            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.Success, App.StatusBarTexts);
        }

        [Fact]
        public void ConfigurationOverviewListsTheActiveWindowsConfigurations()
        {
            SwitchModules(true, UseFunctionButtons);
            StoreButtons("139", "Order buttons");
            StoreButtons("140", "Delivery buttons");
            // Refresh so the overview sees both new configurations.
            FunctionButtons.Control.ConfigurationController.Refresh();
            // A form of type 139 serves as the active form; the overview lists only configurations
            // for that type, so the type 140 entry is absent.
            var order = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);

            Menu("BOY_B1UP_RCCOV", order);

            var rows = LastForm(View.ConfigOverviewForm.FormType).DataTables["BOY_D1"];
            var results = Enumerable.Range(0, rows.Rows.Count).Select(i => rows.GetValueAsString("BOY_D1b", i)).ToList();
            Assert.Contains(results, r => r.EndsWith(" - Order buttons"));
            Assert.DoesNotContain(results, r => r.EndsWith(" - Delivery buttons"));
        }

        [Fact]
        public void WhereIsThisFunctionUsedFindsNoneOneOrSeveralPlacesAndARemovalOfAUsedOneIsRefused()
        {
            SwitchModules(true, UseFunctionButtons);
            // Three cases: UF_FREE unused, UF_ONE on one button configuration, UF_TWO on two.
            foreach (var code in new[] { "UF_FREE", "UF_ONE", "UF_TWO" }) StoreFunction(code);
            StoreButtons("133", "Invoice buttons", "UF_ONE");
            StoreButtons("134", "Partner buttons", "UF_TWO");
            StoreButtons("149", "Quotation buttons", "UF_TWO");
            FunctionButtons.Control.ConfigurationController.Refresh();

            var free = FunctionForm("UF_FREE");
            // The before right-click on the function form adds the where-used menu entry.
            Host.Module.EventRightClick(new SBO.UI.Events.B1RightClickEvent(new ContextMenuInfo { FormUID = free.UniqueID, BeforeAction = true }, true), free);
            Assert.True(App.Menus.Exists("BOY_B1UP_WHEREISUSED"));
            Menu("BOY_B1UP_WHEREISUSED", free);
            Assert.Contains(Text("UniversalFunctionIsNotUsedByAnyConfigurations", "UF_FREE"), App.MessageBoxTexts);

            // Used once: the button configuration opens directly, showing its description.
            Menu("BOY_B1UP_WHEREISUSED", FunctionForm("UF_ONE"));
            var buttons = LastForm("BOY_BUTTON_CONFIG");
            Assert.Equal("Invoice buttons", buttons.DBDatasources["@BOY_BUTTONS_EX"].GetValueAsString("U_BOY_DCR"));

            // Used twice: an overview form lists both places.
            Menu("BOY_B1UP_WHEREISUSED", FunctionForm("UF_TWO"));
            var places = LastForm(View.UniversalFunctionUsageOverviewForm.FormType).DataTables["BOY_D1"];
            Assert.Equal(2, places.Rows.Count);

            // 1283 on the function form is refused in its before event because UF_ONE is in use,
            // so the row stays.
            Assert.False(Menu("1283", FunctionForm("UF_ONE")));
            Assert.Contains(Text("UnableToRemoveUniversalFunctionAsItIsUsedByOtherConfigurations"), App.MessageBoxTexts);
            Assert.Equal(1, Convert.ToInt32(Query("SELECT COUNT(*) FROM [@BOY_41_FUNCTIONS] WHERE Code = 'UF_ONE'").Rows[0][0]));
        }

        private static B1Form FunctionForm(string code)
        {
            // Opens the universal function form for the code and returns the newest one of that
            // type.
            UniversalFunctions.View.ConfigurationForm.OpenForm(code);
            return LastForm(UniversalFunctions.View.ConfigurationForm.FormType);
        }

        [Fact]
        public void EventLogListsTheConfigurationChangesAndFiltersByType()
        {
            // Switching a module off writes a configuration change into the event log.
            var form = SwitchModules(false, UseFunctionButtons);

            Press(form, "BOY_97");
            var log = LastForm("BOY_B1UP_EVENTLOG");
            Assert.Contains(Messages(log), m => m.StartsWith("B1UP Main Configuration was updated by"));

            // Clearing the BOY_11 filter and reloading with BOY_5 hides the configuration-change
            // entries.
            log.UserDatasources["BOY_11"].ValueAsBoolean = false;
            Press(log, "BOY_5");
            Assert.DoesNotContain(Messages(log), m => m.StartsWith("B1UP Main Configuration was updated by"));
            Assert.Contains(Text("EventLogLoaded"), App.StatusBarTexts);
        }

        private static List<string> Messages(B1Form log)
        {
            // Reads column BOY_1a of every row in the log grid.
            var rows = log.DataTables["BOY_1"];
            return Enumerable.Range(0, rows.Rows.Count).Select(i => rows.GetValueAsString("BOY_1a", i)).ToList();
        }

        [Fact]
        public void UsageStatisticsCountTheCompanysDocuments()
        {
            // Two partners, one sales invoice and no purchase orders, so the expected counts are
            // 2, 1 and 0.
            Query("INSERT INTO OCRD (CardCode, CardName) VALUES ('C1', 'One'), ('C2', 'Two')");
            Query("INSERT INTO OINV (DocEntry, DocNum) VALUES (1, 1)");

            var stats = new Controller.SapUsageStatsController().GetStats();

            Assert.Equal(2, stats.NumberOfBusinessPartners);
            Assert.Equal(1, stats.NumberOfSalesInvoices);
            Assert.Equal(0, stats.NumberOfPurchaseOrders);
        }

        [Fact]
        public void StartMigratesTheOldDatabaseCredentialsOnlyIntoAnEmptySetup()
        {
            // A company from before 3.8 kept the database login in the configuration row.
            Query("ALTER TABLE [@BOY_B1UP_CONFIG] ADD COLUMN U_BOY_DBUSER TEXT");
            Query("ALTER TABLE [@BOY_B1UP_CONFIG] ADD COLUMN U_BOY_DBPASS TEXT");
            // The old columns hold a login, and the stored version is set older, so the next setup
            // treats this as a company to migrate.
            Query("UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_DBUSER = 'sa', U_BOY_DBPASS = 'old-secret', U_BOY_B1UPVER = '3.7.0.0'");
            SBO.QuariFen.Control.DatabaseInformationController.GetDatabaseInformation();
            // Reading the database information first, then blanking user and password in its Setup
            // row, gives the empty setup the move needs.
            Query("UPDATE [@BOY_SBO_DBINFO] SET U_BOY_DB_USER = '', U_BOY_DB_PASS = '' WHERE Code = 'Setup'");
            // Refresh so SetupData reads the values just written by SQL.
            Controller.ConfigurationController.RefreshCache();

            Host.Module.SetupData();

            var setup = Query("SELECT U_BOY_DB_USER, U_BOY_DB_PASS FROM [@BOY_SBO_DBINFO] WHERE Code = 'Setup'").Rows[0];
            Assert.Equal("sa", setup[0]);
            Assert.Equal("old-secret", setup[1]);

            // A second run with another old user and the old version again leaves the first login
            // in place, because the setup is no longer empty.
            Query("UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_DBUSER = 'other', U_BOY_B1UPVER = '3.7.0.0'");
            Controller.ConfigurationController.RefreshCache();
            Host.Module.SetupData();
            Assert.Equal("sa", Query("SELECT U_BOY_DB_USER FROM [@BOY_SBO_DBINFO] WHERE Code = 'Setup'").Rows[0][0]);
        }
    }
}
