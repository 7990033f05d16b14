/*
 * Drives the configuration form through the shared host's event helpers, then checks both the
 * "Setup" row of the configuration table and the effect on the running modules. Each test opens
 * the form from its menu, changes check boxes or pickers, presses buttons, and reads the stored
 * columns back through SQL. Two tests save the database to a file and start the built program on
 * it with one menu action, so they check what the next start sees. All tests share one started
 * host through the "host" collection, so any switch a test changes stays changed for later tests
 * unless the test puts it back.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Config.Tests
{
    /// <summary>The configuration form (BOY_B1UP_CONFIG): module switches, users, superusers, data reader, licences.</summary>
    [Collection("host")]
    public class ConfigurationFormTests : HostTest
    {
        public ConfigurationFormTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// Reads one U_ column of the row whose Code is 'Setup'; Rows[0] throws if that row is
        /// missing.
        /// </summary>
        private static string StoredSwitch(string field)
        {
            return (string)Query("SELECT U_" + field + " FROM [@BOY_B1UP_CONFIG] WHERE Code = 'Setup'").Rows[0][0];
        }

        [Fact]
        public void ModuleSwitchedOnIsStoredGetsItsTablesAndEventsAndIsActiveAtTheNextStart()
        {
            // SwitchModules ticks the box, forces update mode and presses OK ("1"), so the value
            // is stored through the form's own save path.
            SwitchModules(true, UseFunctionButtons);
            // Counting the open forms first lets the later assert require exactly one new form,
            // whatever earlier tests in the shared host left open.
            var before = B1Form.GetFormsOfType("BOY_BUTTON_CONFIG").Count();

            Assert.Equal("Y", StoredSwitch("BOY_FB"));
            Assert.True(Module.SubModules.GetByUid("BOY_FB").Activated);
            // Querying the module's table checks that switching the module on created it.
            Assert.NotNull(Query("SELECT COUNT(*) FROM [@BOY_BUTTONS_EX]"));
            Menu("BOY_BUTTONS_CONFIG");
            Assert.Equal(before + 1, B1Form.GetFormsOfType("BOY_BUTTON_CONFIG").Count());

            // The saved copy is handed to a separate run of the built program with one menu
            // action, and its printed output shows whether the module is active at that start.
            var next = RunProgram(SaveDatabase(), "menu BOY_BUTTONS_CONFIG");
            Assert.Contains("Ready to use", next);
            Assert.Contains("[menu] BOY_BUTTONS_CONFIG (Functionbuttons configuration)", next);
        }

        [Fact]
        public void ModuleSwitchedOffIsStoredGetsNoEventsAndIsNotActiveAtTheNextStart()
        {
            // Switching on and then off makes the stored "N" the result of a save.
            SwitchModules(true, UseFunctionButtons);
            SwitchModules(false, UseFunctionButtons);
            var before = B1Form.GetFormsOfType("BOY_BUTTON_CONFIG").Count();

            Assert.Equal("N", StoredSwitch("BOY_FB"));
            Assert.False(Module.SubModules.GetByUid("BOY_FB").Activated);
            Menu("BOY_BUTTONS_CONFIG");
            // The menu opens no form, so the switched-off module does not receive the event.
            Assert.Equal(before, B1Form.GetFormsOfType("BOY_BUTTON_CONFIG").Count());

            var next = RunProgram(SaveDatabase(), "menu BOY_BUTTONS_CONFIG");
            Assert.Contains("Ready to use", next);
            Assert.Contains("Menu BOY_BUTTONS_CONFIG not found", next);
        }

        [Fact]
        public void UsersAndSuperusersChosenInThePickerAreStored()
        {
            // Two non-superuser users with ids 81 and 82, so the user picker has rows to tick.
            Query("INSERT INTO OUSR (USERID, INTERNAL_K, USER_CODE, U_NAME, SUPERUSER, GROUPS) VALUES (81, 81, 'anna', 'Anna', 'N', 1), (82, 82, 'carl', 'Carl', 'N', 1)");
            var form = OpenConfigurationForm();

            Pick(form, "BOY_103", "anna");
            Pick(form, "BOY_B1", "carl");
            // The client would set update mode when a bound value changes; the test sets it itself
            // before OK.
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");

            // The users column holds a semicolon-separated list, so only membership is checked;
            // the superuser column holds a single code.
            Assert.Contains("anna", StoredSwitch("BOY_AUU").Split(';'));
            Assert.Equal("carl", StoredSwitch("BOY_SUPERUSER"));
        }

        /// <summary>Presses a "..." button, ticks one user in the picker that opens and presses its OK.</summary>
        private void Pick(B1Form form, string button, string user)
        {
            Press(form, button);
            // The newest picker is the one the press just opened.
            var picker = LastForm("BOY_SBO_SELECTUSERS");
            var users = picker.DataTables["BOY_3"];
            // Single throws unless exactly one row has that user name; that row index gets "Y" in
            // the CHECKED column.
            users.SetValue("CHECKED", Enumerable.Range(0, users.Rows.Count).Single(i => users.GetValueAsString("USERNAME", i) == user), "Y");
            Press(picker, "BOY_1");
        }

        [Fact]
        public void SelectAllAndNoneTickAndClearTheModulesOfTheShownPane()
        {
            var form = OpenConfigurationForm();

            // BOY_94 ticks only the modules of the shown pane: BOY_120 stays clear, and the form
            // goes into update mode.
            Press(form, "BOY_94");
            Assert.True(form.CheckBoxes[UseFunctionButtons].Checked && form.CheckBoxes["BOY_43"].Checked);
            Assert.False(form.CheckBoxes["BOY_120"].Checked);
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, form.Mode);

            Press(form, "BOY_93");
            Assert.False(form.CheckBoxes[UseFunctionButtons].Checked || form.CheckBoxes["BOY_43"].Checked);
            form.Close();
        }

        [Fact]
        public void DataReaderStaysOnTheDiApiWithoutDatabaseCredentials()
        {
            var form = OpenConfigurationForm();
            // No database login is stored in this host, so pressing the read-mode button only
            // shows the message and leaves this caption unchanged.
            Assert.Equal("Read mode [DI-API] (Press to switch)", form.Buttons["BOY_B2"].Caption);

            Press(form, "BOY_B2");

            Assert.Contains("Not possible to switch to ADO.NET at the moment as you do not have correct database login information", App.MessageBoxTexts);
            Assert.Equal("Read mode [DI-API] (Press to switch)", form.Buttons["BOY_B2"].Caption);
        }

        [Fact]
        public void PaidModulesStayOffTheLicenceRefusesTheirDemoAndTheirEvents()
        {
            // This menu opens the same form type on pane 2, where the licence disables BOY_32 and
            // shows the not-licensed text.
            Menu("BOY_B1UP_PCONFIG");
            var form = LastForm("BOY_B1UP_CONFIG");
            Assert.Equal(2, form.PaneLevel);
            Assert.False(form.CheckBoxes["BOY_32"].Enabled);
            Assert.Equal(Text("ThisModuleIsNotActiveForYourCurrentLicense"), form.StaticTexts["BOY_42"].Caption);

            // BOY_33 asks for a demo; here the request fails and the error message names the
            // component.
            Press(form, "BOY_33");
            Assert.Contains(App.MessageBoxTexts, t => t.StartsWith("Error activating demo for component (Please check your internet connection) BOY_PRINT"));

            // Switched on from an earlier licence: activated, yet the module gets no events.
            Query("UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_B1PRINT = 'Y'");
            // RefreshCache lets the controller pick up the value written directly by SQL.
            Controller.ConfigurationController.RefreshCache();
            try
            {
                // The module counts as activated, yet its menu opens no report definition form.
                Assert.True(Module.SubModules.GetByUid("BOY_B1PRINT").Activated);
                Menu("BOY_85_REPORT_DEF");
                Assert.Null(LastForm(B1Print.View.ReportDefinitionForm.FormType));
            }
            finally
            {
                // Putting the switch back in finally keeps the paid module off for later tests,
                // even when an assert above fails.
                Query("UPDATE [@BOY_B1UP_CONFIG] SET U_BOY_B1PRINT = 'N'");
                Controller.ConfigurationController.RefreshCache();
            }
        }
    }
}
