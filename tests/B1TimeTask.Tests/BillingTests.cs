/*
 * Tests the billing wizard against registrations stored for the shared customer C20000. One test
 * checks that a period is required. It then lists a period's approved hours and creates the
 * invoice, checking the invoice line's customer, task and quantity and that the registration is
 * marked as invoiced. The other test checks that a summarized task adds up all its registrations.
 */
using System;
using System.Linq;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>The billing wizard.</summary>
    public class BillingTests : HostTest
    {
        public BillingTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void The_billing_wizard_needs_a_period_and_invoices_the_registered_hours_of_it()
        {
            var task = AddTask("Billed task", employees: Ann);
            var day = new DateTime(2025, 1, 15);
            AddRegistration(task, Ann, day, 3, approved: true);

            Menu("BOY_38_BILL_WIZ");
            var form = Last("BOY_38_BILL_WIZ");
            // With the start date empty, BOY_29 must refuse to list and report the missing period.
            form.UserDatasources["BOY_18"].ValueAsString = "";
            Press(form, "BOY_29");
            Assert.Equal("Start and end date must be selected", App.StatusBarTexts.Last());

            form.UserDatasources["BOY_18"].ValueAsDateTime = new DateTime(2025, 1, 1);
            form.UserDatasources["BOY_19"].ValueAsDateTime = new DateTime(2025, 1, 31);
            Press(form, "BOY_29");
            // The January period holds the single registration of 15 January, so one row is
            // listed.
            Assert.Equal(1, form.DataTables["BOY_33"].Rows.Count);

            // The client's document printing window (menu 2058) is not in the host stand-in: left unticked.
            form.UserDatasources["BOY_42"].ValueAsBoolean = false;
            // BOY_28 creates the invoices for the listed rows.
            Press(form, "BOY_28");

            Assert.Equal("Billing complete", App.StatusBarTexts.Last());
            // The invoice lines are joined to their header on DocEntry and filtered on the task
            // field, so the line belongs to the task made above.
            var line = Query("SELECT T0.CardCode, T1.U_BOY_38_TASK_ID, T1.Quantity FROM OINV T0 JOIN INV1 T1 ON T1.DocEntry = T0.DocEntry WHERE T1.U_BOY_38_TASK_ID = " + task).Rows[0];
            Assert.Equal("C20000", line[0]);
            // The quantity equals the 3 registered hours.
            Assert.Equal(3, Convert.ToDouble(line[2]));
            // The billed registration is then flagged as invoiced with "Y".
            Assert.Equal("Y", Query("SELECT U_BOY_INV FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'").Rows[0][0]);
        }

        [Fact]
        public void A_summarized_task_line_shows_the_hours_of_all_its_registrations()
        {
            var task = AddTask("Summarized task", format: BillingFormatType.Summarized, employees: Ann);
            AddRegistration(task, Ann, new DateTime(2025, 2, 3), 6, approved: true);
            AddRegistration(task, Ann, new DateTime(2025, 2, 4), 1.25, approved: true);

            Menu("BOY_38_BILL_WIZ");
            var form = Last("BOY_38_BILL_WIZ");
            form.UserDatasources["BOY_18"].ValueAsDateTime = new DateTime(2025, 2, 1);
            form.UserDatasources["BOY_19"].ValueAsDateTime = new DateTime(2025, 2, 28);
            Press(form, "BOY_29");
            // Pressing the row header of listed row 0 in BOY_30 fills BOY_34 with that task's
            // lines.
            Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_30", false, "RowsHeader", 0);

            // The summarized task shows one line holding 6 + 1.25 = 7.25 hours.
            Assert.Equal(7.25, form.DataTables["BOY_34"].GetValueAsDouble("BOY_34f1", 0));
        }
    }
}
