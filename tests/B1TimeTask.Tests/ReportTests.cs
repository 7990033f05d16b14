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
            var table = form.DataTables["BOY_02"];
            return Enumerable.Range(0, table.Rows.Count).Where(r => table.GetValueAsInteger(taskColumn, r) == task)
                .Select(r => table.GetValueAsString(column, r)).ToArray();
        }

        [Fact]
        public void My_tasks_lists_my_hours_per_task_and_needs_an_employee_for_the_user()
        {
            var task = AddTask("My report task", employees: Ann);
            AddRegistration(task, Ann, DateTime.Today, 3);

            Menu("BOY_38_REMYTASK");
            var form = Last("BOY_38_RMYTAKS");
            Assert.Equal(new[] { "3" }, Column(form, "BOY_02a", task, "BOY_02r"));
            var registered = form.Grids["BOY_01"].InnerGrid.Columns.Item("BOY_02r") as EditTextColumn;
            Assert.Equal(BoColumnSumType.bst_Auto, registered.ColumnSetting.SumType);
            form.Close();

            Query("UPDATE OHEM SET userId = -1 WHERE empID = " + Ann);
            CacheController.RefreshAllCache();
            try
            {
                Menu("BOY_38_REMYTASK");
                Assert.Contains(App.MessageBoxTexts, t => t.Contains("not set up to log hours"));
                Assert.Empty(B1Form.GetFormsOfType("BOY_38_RMYTAKS"));
            }
            finally
            {
                Query("UPDATE OHEM SET userId = " + SBO.Enviroment.UserInformation.CurrentUser.InternalKey + " WHERE empID = " + Ann);
                CacheController.RefreshAllCache();
            }
        }

        [Fact]
        public void The_tasks_overview_lists_every_employees_tasks_and_filters_by_employee()
        {
            var mine = AddTask("Overview task Ann", employees: Ann);
            var bobs = AddTask("Overview task Bob", employees: Bob);
            AddRegistration(bobs, Bob, DateTime.Today, 2.5);

            Menu("BOY_38_RETASKMAN");
            var form = Last("BOY_38_RTAKSMAN");
            Assert.Equal(new[] { "Ann Lee" }, Column(form, "BOY_02a", mine, "BOY_02r"));
            Assert.Equal(new[] { "Overview task Bob" }, Column(form, "BOY_02a", bobs, "BOY_02t"));
            Assert.Equal(new[] { "2.5" }, Column(form, "BOY_02a", bobs, "BOY_02s"));

            form.UserDatasources["BOY_18"].ValueAsString = Bob.ToString();
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_19", false);
            Assert.Empty(Column(form, "BOY_02a", mine, "BOY_02r"));
            Assert.Equal(new[] { "Bob Stone" }, Column(form, "BOY_02a", bobs, "BOY_02r"));

            var row = Enumerable.Range(0, form.DataTables["BOY_02"].Rows.Count).First(r => form.DataTables["BOY_02"].GetValueAsInteger("BOY_02a", r) == bobs);
            Item(form, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_01", true, "BOY_02s", row);
            var registrations = Last("BOY_38_RREGMAN");
            Assert.Equal(bobs.ToString(), registrations.UserDatasources["BOY_12"].ValueAsString);
            Assert.Equal(Bob.ToString(), registrations.UserDatasources["BOY_25"].ValueAsString);
        }
    }
}
