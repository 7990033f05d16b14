/*
 * Tests what the module adds to the client's employee window. OpenEmployee builds that window,
 * sends its form-load event so the module can add its own items, then loads the employee and puts
 * the window in OK mode. The tests cover linking and opening a work week template, opening remote
 * access only for a saved employee, and refusing to remove an employee who is allocated to a task.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>The module's part of the client's employee window (60100).</summary>
    public class EmployeeTests : HostTest
    {
        public EmployeeTests(StartedHost host) : base(host)
        {
        }

        /// <summary>The client's employee window showing an employee (its form-load event reaches the module first).</summary>
        private B1Form OpenEmployee(int employeeId)
        {
            var form = new B1Form("Employee Master Data", "60100", BoFormBorderStyle.fbs_Sizable, 700, 500, true);
            form.DBDatasources.Add("OHEM");
            form.EditTexts.Add("33", "Employee No.", "OHEM", "empID");
            // The before pass of form load comes before the record is loaded, as in the client.
            Item(form, BoEventTypes.et_FORM_LOAD, "", true);
            form.DBDatasources["OHEM"].Query(new B1Conditions("empID", employeeId.ToString()));
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        [Fact]
        public void The_time_tab_links_a_work_week_template_and_opens_it()
        {
            var form = OpenEmployee(Bob);
            Press(form, "BOY_38_1");
            // BOY_38_1 switches the window to the module's tab on pane 20.
            Assert.Equal(20, form.PaneLevel);

            // Count returns the first column of the first row, here the DocEntry of the first
            // template.
            var template = Count("SELECT DocEntry FROM [@BOY_38_WWT]");
            Choose(form, "BOY_38_4", "BOY_38_2", "SELECT DocEntry FROM [@BOY_38_WWT] WHERE DocEntry = " + template);
            Assert.Equal(template.ToString(), form.DBDatasources["OHEM"].GetValueAsString("U_BOY_38_WWT"));

            // The link press is refused so that the client does nothing further; the module opens
            // the template window itself, which is expected to show the template named "Standard".
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_38_3", true));
            Assert.Equal("Standard", Last("BOY_WORKWEEK").DBDatasources["@BOY_38_WWT"].GetValueAsString("U_BOY_NAME"));
        }

        [Fact]
        public void Remote_access_is_set_up_only_for_a_saved_employee()
        {
            var form = OpenEmployee(Bob);
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_38_8", true);
            // In update mode the button only writes a message and opens no remote access window.
            Assert.Equal("Remote access can only be set up in ok mode", App.StatusBarTexts.Last());
            Assert.Empty(B1Form.GetFormsOfType("BOY_SBO_RASF"));

            form.Mode = BoFormMode.fm_OK_MODE;
            Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_38_8", true);
            // In OK mode the remote access window opens with the employee's id in BOY_U4.
            Assert.Equal(Bob, Last("BOY_SBO_RASF").UserDatasources["BOY_U4"].ValueAsInteger);
        }

        [Fact]
        public void An_employee_used_on_tasks_is_not_removed()
        {
            AddTask("Task of Bob", employees: Bob);
            var form = OpenEmployee(Bob);

            // Removal (menu 1283) is refused at its before pass because Bob is allocated to a
            // task.
            Assert.False(Menu("1283", form));
            Assert.Equal("Cannot remove this employee as it is used by B1 time task", App.StatusBarTexts.Last());
        }
    }
}
