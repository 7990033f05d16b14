/*
 * Each test opens one report window from the reports menu against the host started by the shared
 * fixture and checks its data. First it seeds tasks and hour registrations through the base class
 * helpers. Then it opens the report by its menu ID and reads the report's data table (BOY_02, or
 * BOY_D1 for the monthly report). The Column helpers keep only the rows of the seeded task, so
 * rows of other tasks in the shared database do not affect the assertions. Tests that change
 * shared data (an employee's user link, a task type) refresh the controllers' caches so the
 * windows see the change.
 */
using System;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>The reports menu: my tasks, tasks overview, registrations overview, tasks I own, my registrations, monthly.</summary>
    public class ReportTests : HostTest
    {
        public ReportTests(StartedHost host) : base(host)
        {
        }

        /// <summary>The report grid's values in one column, for the rows of the given task.</summary>
        private static string[] Column(B1Form form, string taskColumn, int task, string column)
        {
            // Rows are matched on the integer value in taskColumn, and the result keeps row order.
            // When no row belongs to the task the array is empty, which the filter tests check
            // with Assert.Empty.
            var table = form.DataTables["BOY_02"];
            return Enumerable.Range(0, table.Rows.Count).Where(r => table.GetValueAsInteger(taskColumn, r) == task)
                .Select(r => table.GetValueAsString(column, r)).ToArray();
        }

        /// <summary>The registration reports' columns are named by translated captions: by position, for the rows of the given task.</summary>
        private static string[] Column(B1Form form, int taskColumn, int task, int column)
        {
            // This overload uses the same filter as the named one, but the task and value columns
            // are given by zero-based index. That keeps the tests independent of the caption
            // language.
            var table = form.DataTables["BOY_02"];
            return Enumerable.Range(0, table.Rows.Count).Where(r => table.GetValueAsInteger(taskColumn, r) == task)
                .Select(r => table.GetValueAsString(column, r)).ToArray();
        }

        [Fact]
        public void My_tasks_lists_my_hours_per_task_and_needs_an_employee_for_the_user()
        {
            // Ann is among the task's employees, so the registration below shows up in her own
            // report.
            var task = AddTask("My report task", employees: Ann);
            AddRegistration(task, Ann, DateTime.Today, 3);

            Menu("BOY_38_REMYTASK");
            var form = Last("BOY_38_RMYTAKS");
            // There is one row for the task, and the three registered hours come back as the
            // string "3".
            Assert.Equal(new[] { "3" }, Column(form, "BOY_02a", task, "BOY_02r"));
            var registered = form.Grids["BOY_01"].InnerGrid.Columns.Item("BOY_02r") as EditTextColumn;
            // The registered-hours column must be set to sum automatically.
            Assert.Equal(BoColumnSumType.bst_Auto, registered.ColumnSetting.SumType);
            form.Close();

            // Setting userId to -1 cuts the link between Ann's employee record and the current
            // user. The cache refresh makes the controllers read the changed record.
            Query("UPDATE OHEM SET userId = -1 WHERE empID = " + Ann);
            CacheController.RefreshAllCache();
            try
            {
                Menu("BOY_38_REMYTASK");
                // Without an employee for the user, the report must not open; a message box
                // explains why and no report form is left.
                Assert.Contains(App.MessageBoxTexts, t => t.Contains("not set up to log hours"));
                Assert.Empty(B1Form.GetFormsOfType("BOY_38_RMYTAKS"));
            }
            finally
            {
                // The link is restored in finally so that later tests still find an employee for
                // the current user, even when an assertion above fails.
                Query("UPDATE OHEM SET userId = " + SBO.Enviroment.UserInformation.CurrentUser.InternalKey + " WHERE empID = " + Ann);
                CacheController.RefreshAllCache();
            }
        }

        [Fact]
        public void My_tasks_shows_the_hours_left_of_my_allocation()
        {
            var task = AddTask("Hours left task", employees: Ann);
            AddRegistration(task, Ann, DateTime.Today, 8);

            Menu("BOY_38_REMYTASK");
            var form = Last("BOY_38_RMYTAKS");

            // Ten hours allocated, eight booked.
            Assert.Equal(new[] { "2" }, Column(form, "BOY_02a", task, "BOY_02i"));
        }

        [Fact]
        public void The_tasks_overview_lists_every_employees_tasks_and_filters_by_employee()
        {
            var mine = AddTask("Overview task Ann", employees: Ann);
            var bobs = AddTask("Overview task Bob", employees: Bob);
            AddRegistration(bobs, Bob, DateTime.Today, 2.5);

            Menu("BOY_38_RETASKMAN");
            var form = Last("BOY_38_RTAKSMAN");
            // Ann's task has no registrations but is still listed, which shows the overview covers
            // every employee's tasks; here BOY_02r holds the employee's name.
            Assert.Equal(new[] { "Ann Lee" }, Column(form, "BOY_02a", mine, "BOY_02r"));
            Assert.Equal(new[] { "Overview task Bob" }, Column(form, "BOY_02a", bobs, "BOY_02t"));
            // The 2.5 registered hours on Bob's task appear in BOY_02s.
            Assert.Equal(new[] { "2.5" }, Column(form, "BOY_02a", bobs, "BOY_02s"));

            // To filter, the employee data source is set to Bob and the combo-select event is
            // raised on BOY_19 so the grid reloads. Afterwards Ann's task has no rows and Bob's
            // task keeps one.
            form.UserDatasources["BOY_18"].ValueAsString = Bob.ToString();
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_19", false);
            Assert.Empty(Column(form, "BOY_02a", mine, "BOY_02r"));
            Assert.Equal(new[] { "Bob Stone" }, Column(form, "BOY_02a", bobs, "BOY_02r"));

            // This finds the grid row of Bob's task. Pressing the link on its hours column opens
            // the registrations overview, prefilled with that task and employee.
            var row = Enumerable.Range(0, form.DataTables["BOY_02"].Rows.Count).First(r => form.DataTables["BOY_02"].GetValueAsInteger("BOY_02a", r) == bobs);
            Item(form, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_01", true, "BOY_02s", row);
            var registrations = Last("BOY_38_RREGMAN");
            Assert.Equal(bobs.ToString(), registrations.UserDatasources["BOY_12"].ValueAsString);
            Assert.Equal(Bob.ToString(), registrations.UserDatasources["BOY_25"].ValueAsString);
        }

        [Fact]
        public void The_registrations_overview_lists_everyones_hours_of_the_month_and_filters_by_employee()
        {
            var task = AddTask("Registered overview task", employees: new[] { Ann, Bob });
            AddRegistration(task, Ann, DateTime.Today, 1);
            AddRegistration(task, Bob, DateTime.Today, 2);

            Menu("BOY_38_REREGMAN");
            var form = Last("BOY_38_RREGMAN");
            // Here column 3 holds the task key and column 0 the employee name. Sorting the names
            // makes the check independent of row order.
            Assert.Equal(new[] { "Ann Lee", "Bob Stone" }, Column(form, 3, task, 0).OrderBy(n => n));

            // After filtering on Bob, only his 2 hours remain in column 7 for the task.
            form.UserDatasources["BOY_25"].ValueAsString = Bob.ToString();
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_26", false);
            Assert.Equal(new[] { "2" }, Column(form, 3, task, 7));
        }

        [Fact]
        public void Tasks_i_own_lists_only_the_tasks_the_users_employee_owns()
        {
            // The task is created without an owner argument, and the report shows Ann in BOY_02q.
            // Bob's task must be left out.
            var mine = AddTask("Owned by Ann");
            var bobs = AddTask("Owned by Bob", owner: Bob);

            Menu("BOY_38_REMYOTASK");
            var form = Last("BOY_38_RMYOTAKS");
            Assert.Equal(new[] { Ann.ToString() }, Column(form, "BOY_02a", mine, "BOY_02q"));
            Assert.Empty(Column(form, "BOY_02a", bobs, "BOY_02q"));
        }

        [Fact]
        public void My_registrations_lists_my_hours_of_the_month()
        {
            var task = AddTask("My registrations task", employees: new[] { Ann, Bob });
            AddRegistration(task, Ann, DateTime.Today, 4);
            AddRegistration(task, Bob, DateTime.Today, 5);

            Menu("BOY_38_REMYREG");
            var form = Last("BOY_38_RMYREG");
            // Only Ann's 4 hours are listed; Bob's 5 hours on the same task are not. In this
            // report column 2 holds the task key and column 6 the hours.
            Assert.Equal(new[] { "4" }, Column(form, 2, task, 6));
        }

        [Fact]
        public void The_monthly_report_sums_an_employees_hours_per_task_type_and_month()
        {
            // The task type is inserted directly, and the cache is refreshed so that AddTask and
            // the report can resolve code MON to its name.
            Query("INSERT INTO [@BOY_38_TASK_TYPE] (Code, Name) VALUES ('MON', 'Monthly support')");
            TaskTypeController.RefreshCache();
            var task = AddTask("Monthly task", taskType: "MON", employees: Ann);
            AddRegistration(task, Ann, DateTime.Today, 6);

            Menu("BOY_38_REPMON");
            var form = Last("BOY_38_RMONTHFOR");
            // Ann is picked through the choose-from-list on BOY_E1, and the form fills BOY_U1 with
            // her full name.
            Choose(form, "BOY_E1", "BOY_CH1", "SELECT empID, firstName, middleName, lastName FROM OHEM WHERE empID = " + Ann);
            Assert.Equal("Ann Lee", form.UserDatasources["BOY_U1"].ValueAsString);
            // Pressing BOY_B2 fills BOY_D1 with one row per task type for the chosen employee.
            Press(form, "BOY_B2");

            var table = form.DataTables["BOY_D1"];
            var row = Enumerable.Range(0, table.Rows.Count).Single(r => table.GetValueAsString("BOY_D1a", r) == "Monthly support");
            // The hours are read from the column whose index is the current month number: in
            // March, for example, column 3. BOY_D1n holds the row total. With a single
            // registration of 6 hours, both values are 6.
            Assert.Equal(6, table.GetValueAsDouble(DateTime.Today.Month, row));
            Assert.Equal(6, table.GetValueAsDouble("BOY_D1n", row));
        }
    }
}
