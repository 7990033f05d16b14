/*
 * Tests the week sheet and the time registration window, using Ann, who is linked to the signed-in
 * user. Tests on the week sheet add a registration from a chosen task, delete it from its grid
 * cell, approve and revert the shown week, and keep a favourite that later fills in a
 * registration. The last test stores a registration from its own window, approves it from the
 * right-click menu, finds it in the billing wizard's period, and reverts the approval. TodayColumn
 * and Row locate a grid cell by weekday and by task.
 */
using System;
using System.Linq;
using B1TimeTask.Control;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>The week sheet (registrations, delete, approval, favourites) and the time registration window.</summary>
    public class RegistrationTests : HostTest
    {
        public RegistrationTests(StartedHost host) : base(host)
        {
        }

        /// <summary>The week sheet's grid column of today's weekday.</summary>
        private static string TodayColumn
        {
            // DayOfWeek counts from Sunday = 0, so adding 6 mod 7 makes Monday 0 and Sunday 6,
            // which index the letters e to k. For example, Wednesday (3) gives (3 + 6) % 7 = 2, or
            // "BOY_9g".
            get { return "BOY_9" + "efghijk"[((int)DateTime.Today.DayOfWeek + 6) % 7]; }
        }

        private static int Row(B1Form week, int task)
        {
            var table = week.DataTables["BOY_9"];
            // Single throws unless exactly one grid row has the task in BOY_9c.
            return Enumerable.Range(0, table.Rows.Count).Single(r => table.GetValueAsInteger("BOY_9c", r) == task);
        }

        [Fact]
        public void The_week_sheet_adds_a_registration_of_the_chosen_task_and_deletes_it_from_its_cell()
        {
            var task = AddTask("Week task", employees: Ann);
            Menu("BOY_38_WK_SH");
            var week = Last("BOY_38_WEEK");

            Press(week, "BOY_93b1");
            // Adding without a chosen task is refused with a message.
            Assert.Equal("No task has been selected", App.StatusBarTexts.Last());

            Choose(week, "BOY_93e3", "BOY_93c3", "SELECT DocEntry FROM [@BOY_38_TASK] WHERE DocEntry = " + task);
            // Choosing the task fills its customer's name into BOY_93u2.
            Assert.Equal("Maxi Teq", week.UserDatasources["BOY_93u2"].ValueAsString);
            week.UserDatasources["BOY_93u6"].ValueAsString = "2.5";
            Press(week, "BOY_93b1");

            Assert.Equal(2.5, Convert.ToDouble(Query("SELECT U_BOY_HOURS FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "' AND U_BOY_EMPFK = " + Ann).Rows[0][0]));
            // The new hours appear in the grid cell for today's column on the task's row.
            Assert.Equal(2.5, week.DataTables["BOY_9"].GetValueAsDouble(TodayColumn, Row(week, task)));

            // The before pass of the right-click on that cell adds the delete entry, which is then
            // chosen to remove the registration.
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = week.UniqueID, ItemUID = "BOY_8", ColUID = TodayColumn, Row = Row(week, task), BeforeAction = true }, true), week);
            Assert.True(App.Menus.Exists("BOY_38_DEL_TR"));
            Menu("BOY_38_DEL_TR", week);

            Assert.Equal(0, Count("SELECT COUNT(*) FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'"));
        }

        [Fact]
        public void The_week_sheet_approves_the_shown_week_and_reverts_it()
        {
            var task = AddTask("Approved week task", employees: Ann);
            AddRegistration(task, Ann, DateTime.Today, 3);
            Menu("BOY_38_WK_SH");
            var week = Last("BOY_38_WEEK");
            // The lambda reads the stored approval flag again each time it is called.
            Func<object> approved = () => Query("SELECT U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE U_BOY_TASKFK = '" + task + "'").Rows[0][0];

            // BOY_34 approves the shown week and BOY_35 reverts it.
            Press(week, "BOY_34");
            Assert.Equal("Y", approved());
            Assert.True(ApprovalController.IsDayApproved(Ann, DateTime.Today).Approved);

            Press(week, "BOY_35");
            Assert.Equal("N", approved());
        }

        [Fact]
        public void A_favourite_kept_from_the_week_sheet_fills_in_a_registration()
        {
            var task = AddTask("Favourite task", employees: Ann);
            Menu("BOY_38_WK_SH");
            var week = Last("BOY_38_WEEK");
            Press(week, "BOY_93b3");

            var favourites = Last("BOY_38_MYFAV");
            // BOY_B1 adds a row; the task is then chosen into the last row, whose index is
            // RowCount.
            Press(favourites, "BOY_B1");
            var matrix = favourites.Matrixes["BOY_M1"];
            Choose(favourites, "BOY_M1", "BOY_C1", "SELECT DocEntry, U_BOY_NAME, U_BOY_INT_REM, U_BOY_EXT_REM FROM [@BOY_38_TASK] WHERE DocEntry = " + task, "BOY_M1b", matrix.RowCount);
            // Loads the last row into the data source, sets its hours, and writes the row back
            // before the form is saved in update mode.
            matrix.GetLineData(matrix.RowCount);
            favourites.DBDatasources["@BOY_38_FAV"].SetValue("U_BOY_HOURS", "1.5");
            matrix.SetLineData(matrix.RowCount);
            favourites.SwitchToUpdate();
            Press(favourites, "1");
            Assert.Equal("Favourite task", Query("SELECT U_BOY_NAME FROM [@BOY_38_FAV] WHERE U_BOY_EMP = " + Ann).Rows[0][0]);
            Item(favourites, BoEventTypes.et_FORM_CLOSE, "", true);

            var code = (string)Query("SELECT Code FROM [@BOY_38_FAV] WHERE U_BOY_EMP = " + Ann).Rows[0][0];
            week.UserDatasources["BOY_93u15"].ValueAsString = code;
            // Picking the favourite's code and sending the after pass of the combo select fills in
            // its task and hours.
            Item(week, BoEventTypes.et_COMBO_SELECT, "BOY_93c1", false);
            Assert.Equal(task, week.UserDatasources["BOY_93u3"].ValueAsInteger);
            Assert.Equal(1.5, week.UserDatasources["BOY_93u6"].ValueAsDouble);
        }

        [Fact]
        public void A_time_registration_needs_a_task_and_once_stored_is_approved_billed_in_its_period_and_reverted_from_its_window()
        {
            var task = AddTask("Registered task", employees: Ann);
            Menu("BOY_38_TIME_SHORT");
            var form = Last("BOY_38_TIMEREG");

            // The before pass of "1" is refused while no task is chosen.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Equal("No task has been selected", App.StatusBarTexts.Last());

            Choose(form, "BOY_12", "BOY_16", "SELECT DocEntry, U_BOY_NAME FROM [@BOY_38_TASK] WHERE DocEntry = " + task);
            form.DBDatasources["@BOY_38_TIMEREG_EX"].SetValue("U_BOY_HOURS", "2");
            form.DBDatasources["@BOY_38_TIMEREG_EX"].SetValue("U_BOY_DT", new DateTime(2025, 9, 8));
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            // Once the before pass succeeds, the item's own press stores the registration; the
            // highest DocEntry is the new one.
            form.Items["1"].InnerItem.Press();
            var docEntry = Count("SELECT MAX(DocEntry) FROM [@BOY_38_TIMEREG_EX]");
            Assert.Equal(Ann, Count("SELECT U_BOY_EMPFK FROM [@BOY_38_TIMEREG_EX] WHERE DocEntry = " + docEntry));

            View.RegistrationForm.OpenForm(docEntry, string.Empty);
            var stored = Last("BOY_38_TIMEREG");
            // The before pass of a right-click on the stored window adds the approve entry.
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = stored.UniqueID, BeforeAction = true }, true), stored);
            Assert.True(App.Menus.Exists("BOY_38_APP_TR"));
            Menu("BOY_38_APP_TR", stored);
            Assert.Equal("Y", Query("SELECT U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE DocEntry = " + docEntry).Rows[0][0]);

            Menu("BOY_38_BILL_WIZ");
            var billing = Last("BOY_38_BILL_WIZ");
            billing.UserDatasources["BOY_18"].ValueAsDateTime = new DateTime(2025, 9, 1);
            billing.UserDatasources["BOY_19"].ValueAsDateTime = new DateTime(2025, 9, 30);
            Press(billing, "BOY_29");
            // The approved registration of 8 September falls inside the September period, so the
            // wizard lists it.
            Assert.Equal(1, billing.DataTables["BOY_33"].Rows.Count);

            // A second right-click adds the revert entry, which sets the approval flag back to
            // "N".
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = stored.UniqueID, BeforeAction = true }, true), stored);
            Menu("BOY_38_REV_APP", stored);
            Assert.Equal("N", Query("SELECT U_BOY_APP_EMP FROM [@BOY_38_TIMEREG_EX] WHERE DocEntry = " + docEntry).Rows[0][0]);
        }
    }
}
