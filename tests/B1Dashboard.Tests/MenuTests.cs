/*
 * Drives the module's menus and forms through the shared host and checks what they store. Each
 * test opens a form by menu ID or directly, fills it through Replay commands or data table cells,
 * presses a button, and reads the outcome back from data sources, controllers, the status bar or
 * message boxes. Forms are found with GetFirstFormOfType, so a window of the same type left open
 * by an earlier test would be the one found.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The module's menus (dashboard editor, dashboard scheduler) and the start-up users that 012 opens.</summary>
    public class MenuTests : HostTest
    {
        public MenuTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void The_editor_menu_lists_the_dashboards()
        {
            Menu("GARRINEX_DBEDIT");

            // The editor keeps its dashboard list in data table DT1, whose column C holds each
            // dashboard's name.
            var form = B1Form.GetFirstFormOfType("BOY_E7_DBEDIT");
            var dashboards = form.DataTables["DT1"];
            Assert.Contains(Enumerable.Range(0, dashboards.Rows.Count), i => dashboards.GetValueAsString("C", i) == "Sales overview");
        }

        [Fact]
        public void The_scheduler_stores_a_schedule_for_the_chosen_dashboards_and_refuses_one_without_a_name()
        {
            Menu("GARRINEX_SCHEDULER");
            var form = B1Form.GetFirstFormOfType("GARRINEX_SCHEDULE");
            // Replay commands address the scheduler by form type; each "set" line names an item
            // and then the text to put there.
            var f = "type:GARRINEX_SCHEDULE ";

            // The name field BOY_E2 is left empty while the error address is filled, so the name
            // alone must refuse the save below.
            Replay.Run(App, new[] { "set " + f + "BOY_E2 ", "set " + f + "BOY_E8 errors@example.com" });
            // Press reports false here because the form stops the save and shows its message on
            // the status bar.
            Assert.False(Press(form, "1"));
            Assert.Equal("Please input a name", App.StatusBarTexts.Last());

            Replay.Run(App, new[] { "set " + f + "BOY_E2 Weekly sales", "set " + f + "BOY_E14 Sales this week", "set " + f + "BOY_E12 boss@example.com" });
            var dashboards = form.DataTables["BOY_DT1"];
            // Single also checks that exactly one row carries the name; column A is its check box.
            var sales = Enumerable.Range(0, dashboards.Rows.Count).Single(i => dashboards.GetValueAsString("C", i) == "Sales overview");
            dashboards.SetValue("A", sales, "Y");
            // The configuration ID is read before saving because the stored schedule is fetched by
            // it afterwards.
            var confId = form.DBDatasources["@GARRINEX_SCHEDULES"].GetValueAsString("U_BOY_CONFID");

            Assert.True(Press(form, "1"));

            // Only the sales row was ticked, so the dashboards field holds just its key.
            Assert.Equal(Shared.Control.DashboardDatabaseController.SalesDashboardKey, form.DBDatasources["@GARRINEX_SCHEDULES"].GetValueAsString("U_BOY_DASHBOARDS"));
            var schedule = new Shared.Control.RecurringScheduleController().Get(confId);
            Assert.Equal("Weekly sales", schedule.Name);
            // The error address entered during the refused attempt stays on the form and is saved
            // with the schedule.
            Assert.Equal("errors@example.com", schedule.ErrorEmail);
            // The start is today at 02:00 although no time was entered: run on any day, the
            // expected value is that day's date with hour 2.
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 2, 0, 0), schedule.StartDate);
        }

        [Fact]
        public void Browsing_to_a_saved_schedule_checks_only_its_own_dashboards()
        {
            // A scheduler window left open by another test would take the values set below.
            foreach (var open in Enumerable.Range(0, App.Forms.Count).Select(i => App.Forms.Item(i)).Where(x => x.TypeEx == "GARRINEX_SCHEDULE").ToList()) open.Close();
            Menu("GARRINEX_SCHEDULER");
            var form = B1Form.GetFirstFormOfType("GARRINEX_SCHEDULE");
            var f = "type:GARRINEX_SCHEDULE ";
            Replay.Run(App, new[] { "set " + f + "BOY_E2 Weekly purchase", "set " + f + "BOY_E14 Purchase this week", "set " + f + "BOY_E12 buyer@example.com", "set " + f + "BOY_E8 errors@example.com" });
            var dashboards = form.DataTables["BOY_DT1"];
            // Finds a dashboard row by its code in column B rather than by its name.
            Func<string, int> row = code => Enumerable.Range(0, dashboards.Rows.Count).Single(i => dashboards.GetValueAsString("B", i) == code);
            dashboards.SetValue("A", row(Shared.Control.DashboardDatabaseController.PurchaseDashboardKey), "Y");
            var confId = form.DBDatasources["@GARRINEX_SCHEDULES"].GetValueAsString("U_BOY_CONFID");
            Assert.True(Press(form, "1"));

            // Another record showing the sales dashboard is left for the purchase one, which the client loads.
            dashboards.SetValue("A", row(Shared.Control.DashboardDatabaseController.SalesDashboardKey), "Y");
            // These two values make the form look as if it had loaded the purchase record before
            // the data-load event is raised by hand.
            form.DBDatasources["@GARRINEX_SCHEDULES"].SetValue("U_BOY_CONFID", confId);
            form.DBDatasources["@GARRINEX_SCHEDULES"].SetValue("U_BOY_DASHBOARDS", Shared.Control.DashboardDatabaseController.PurchaseDashboardKey);
            Module.EventFormData(new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_LOAD, form.TypeEx, form.UniqueID, "", "GARRINEX_SCHEDULES", true), form);

            var checkedCodes = Enumerable.Range(0, dashboards.Rows.Count).Where(i => dashboards.GetValueAsString("A", i) == "Y").Select(i => dashboards.GetValueAsString("B", i));
            // After the load only the stored purchase key is ticked; the sales tick set beforehand
            // is gone.
            Assert.Equal(new[] { Shared.Control.DashboardDatabaseController.PurchaseDashboardKey }, checkedCodes);
            form.Close();
        }

        [Fact]
        public void Start_up_users_are_stored_in_the_configuration()
        {
            new View.SelectStartupUsersForm().OpenForm();
            var form = B1Form.GetFirstFormOfType("BOY_SBO_SELUSERSEX");
            var users = form.DataTables["BOY_DT1"];
            // Ticks the CHECKED cell of the row whose USERNAME is manager; Single fails if that
            // user is absent or listed twice.
            users.SetValue("CHECKED", Enumerable.Range(0, users.Rows.Count).Single(i => users.GetValueAsString("USERNAME", i) == "manager"), "Y");

            // The form belongs to the shared module (042), which passes on its events.
            Press(form, "BOY_B1", Host.SharedModule);

            // Users holds only the ticked name.
            Assert.Equal("manager", new Control.ConfigurationController().GetConfig().Users);
            Assert.Contains("Please restart the addon for the user settings to take affect", App.MessageBoxTexts);
        }
    }
}
