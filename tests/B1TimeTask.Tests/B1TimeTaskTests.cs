using System;
using System.IO;
using System.Collections.Generic;
using B1TimeTask.Control;
using B1TimeTask.Model;
using SBO.Businesslogic;
using B1TimeTask.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1TimeTask.Tests
{
    [Collection("host")]
    public class B1TimeTaskTests
    {
        private readonly StartedHost _host;

        public B1TimeTaskTests(StartedHost host)
        {
            _host = host;
            host.App.MessageBoxTexts.Clear();
        }

        private static int Count(string sql)
        {
            return Convert.ToInt32(SAPbobsCOM.StandInDatabase.Query(sql).Rows[0][0]);
        }

        [Fact]
        public void Start_up_seeds_the_standard_work_week_and_task_statuses()
        {
            Assert.True(Count("SELECT COUNT(*) FROM [@BOY_38_WWT]") > 0);
            Assert.True(Count("SELECT COUNT(*) FROM [@BOY_38_TASK_STAT]") > 0);
        }

        private static Model.Task NewTask(string name, string itemCode)
        {
            var price = new B1Price(new B1Currency("EUR"), 0);
            return new Model.Task(0, name, "Install", new DateTime(2026, 3, 2), DateTime.MinValue, 40,
                new ConnectedObjectAdapter("C20000", "Maxi Teq", "2", "C20000", "Maxi Teq"), itemCode, "", "", "", "", "", "", "",
                null, "", "", BillingType.HourlyRate, BillingFormatType.Specification, price, price,
                new TaskStatus("O", "Open", true, true, true), new List<AllocatedEmployee>(),
                TransportRegistration.No, "", TransportTimeRegistration.No, "", new TaskOwner(501, "Ann Lee"));
        }

        [Fact]
        public void A_valid_task_is_stored_and_read_back_and_an_incomplete_one_names_its_missing_fields()
        {
            Assert.Contains("[", TaskController.ValidateTask(NewTask("", "")));
            var task = NewTask("Install server", "S100");
            Assert.Equal(string.Empty, TaskController.ValidateTask(task).Trim());

            var docEntry = TaskController.AddTaskToUdo(task);
            TaskController.RefreshCache();

            var stored = TaskController.GetTaskByDocEntry(docEntry);
            Assert.Equal("Install server", stored.Name);
            Assert.Equal("C20000", stored.ConnectedObject.CardCode);
            Assert.True(TaskController.ExistTask(docEntry));
        }

        [Fact]
        public void Approving_a_day_flags_every_registration_of_that_day_and_reverting_clears_them()
        {
            var day = new DateTime(2026, 3, 2);
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_38_TIMEREG_EX] (DocEntry, U_BOY_EMPFK, U_BOY_DT, U_BOY_APP_EMP) VALUES " +
                "(9001, 77, '20260302', 'N'), (9002, 77, '20260302', 'N'), (9003, 77, '20260303', 'N')");

            Assert.True(ApprovalController.IsDayApproved(77, day.AddDays(5)).Empty);
            ApprovalController.ApproveDay(77, day, 0);
            Assert.True(ApprovalController.IsDayApproved(77, day).Approved);
            Assert.False(ApprovalController.IsDayApproved(77, day.AddDays(1)).Approved);

            ApprovalController.RevertApproval(77, day);
            Assert.False(ApprovalController.IsDayApproved(77, day).Approved);
        }

        [Fact]
        public void The_my_tasks_report_needs_an_employee_for_the_user_and_then_opens_with_totals()
        {
            var report = new ReportMyTasksForm(_host.AddonData);
            var menu = new B1MenuEvent(new MenuEvent { MenuUID = "BOY_38_REMYTASK", BeforeAction = true }, true);
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OHEM WHERE empID = 501");
            CacheController.RefreshAllCache();

            report.EventMenu(menu, null);
            Assert.Single(_host.App.MessageBoxTexts);
            Assert.Null(B1Form.GetFirstFormOfType(ReportMyTasksForm.FormType));

            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OHEM (empID, firstName, middleName, lastName, manager, userId) VALUES (501, 'Ann', '', 'Lee', 0, " +
                SBO.Enviroment.UserInformation.CurrentUser.InternalKey + ")");
            CacheController.RefreshAllCache();
            report.EventMenu(menu, null);

            var grid = B1Form.GetFirstFormOfType(ReportMyTasksForm.FormType).Grids["BOY_01"];
            var registered = grid.InnerGrid.Columns.Item(ReportMyTasksForm.DataTable.Columns.Registrated) as EditTextColumn;
            Assert.Equal(BoColumnSumType.bst_Auto, registered.ColumnSetting.SumType);
        }
    }
}
