/*
 * Each test drives one administration window through its menu ID. It checks how the window reacts:
 * a status bar text, the form mode, or a before-event that returns false. It also queries the user
 * tables directly to check what was stored. When a test changes setup data with SQL, it reloads
 * the controller caches through their refresh methods or the refresh menu, so windows and
 * controllers see the new data.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using B1TimeTask.Control;
using SBO.UI;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>The administration menu: configuration, task types, work week templates, task statuses, manual correction, refresh.</summary>
    public class SetupTests : HostTest
    {
        public SetupTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void The_configuration_window_shows_the_settings_and_saves_them()
        {
            Menu("BOY_38_CONFIG");
            var form = Last("BOY_38_CONFIG");
            // The window opens showing the stored settings in its combo boxes.
            Assert.Equal("13", form.ComboBoxes["BOY_31"].GetDataSourceValueAsString());
            Assert.Equal("O", form.ComboBoxes["BOY_37"].GetDataSourceValueAsString());

            form.UserDatasources["BOY_63"].ValueAsString = "Y";
            form.UserDatasources["BOY_81"].ValueAsString = "manager;boss";
            form.UserDatasources["BOY_61"].ValueAsString = "15";
            // Switching to update mode before pressing OK (item 1) makes the press save the form.
            form.SwitchToUpdate();
            Press(form, "1");

            var stored = Query("SELECT U_BOY_AAPPROVE, U_BOY_TTAMINS, U_BOY_DEFBILTYPE, U_BOY_TSHR FROM [@BOY_38_CONFIG] WHERE Code = 'SETUP'").Rows[0];
            // The fourth stored value is still O because the matching combo BOY_37 was not
            // changed.
            Assert.Equal(new object[] { "Y", "manager;boss", "15", "O" }, stored.ItemArray);
            // The configuration cache already reflects the save without a manual refresh, and the
            // form returns to OK mode.
            Assert.True(ConfigurationController.GetConfiguration().AutomaticalApproval);
            Assert.Equal(BoFormMode.fm_OK_MODE, form.Mode);
            // This puts the setup row back to approval N, empty TTAMINS and billing type 13, then
            // reloads the cache, so later tests do not inherit the saved values.
            Query("UPDATE [@BOY_38_CONFIG] SET U_BOY_AAPPROVE = 'N', U_BOY_TTAMINS = '', U_BOY_DEFBILTYPE = '13'");
            ConfigurationController.RefreshCache();
        }

        [Fact]
        public void Task_types_are_added_in_their_window_and_a_used_one_is_not_removed()
        {
            Menu("BOY_38_TT_CONF");
            var form = Last("BOY_38_TT_CONF");
            // BOY_3 appends a row to the grid's table BOY_1. The name goes into that last row, and
            // OK saves it. The code is read back by query because the test does not set it.
            Press(form, "BOY_3");
            var table = form.DataTables["BOY_1"];
            table.SetValue("BOY_1b", table.Rows.Count - 1, "Consulting");
            Press(form, "1");

            Assert.Equal(1, Count("SELECT COUNT(*) FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'"));
            var code = (string)Query("SELECT Code FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'").Rows[0][0];

            // Once a task uses the type, the remove button BOY_4 must refuse, and the type must
            // stay stored. The grid row is located by code rather than by an assumed position.
            AddTask("Typed task", taskType: code);
            var row = Enumerable.Range(0, table.Rows.Count).First(i => table.GetValueAsString("BOY_1a", i) == code);
            form.Grids["BOY_2"].Rows.SelectedRows.Add(row);
            Press(form, "BOY_4");

            Assert.Contains("You cannot remove this task type since it is used in tasks", App.StatusBarTexts);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'"));
        }

        [Fact]
        public void A_work_week_template_refuses_negative_hours_and_one_in_use_is_not_removed()
        {
            Menu("BOY_38_WWT");
            var form = Last("BOY_WORKWEEK");
            // A negative Monday value must fail validation of BOY_15: the event returns false and
            // a status text gives the reason.
            form.DBDatasources["@BOY_38_WWT"].SetValue("U_BOY_ST_MON", "-2");
            Assert.False(Item(form, BoEventTypes.et_VALIDATE, "BOY_15", true));
            Assert.Contains("Not allow to have a negative value", App.StatusBarTexts);

            // An existing template's DocNum is put on the form so that the remove menu 1283
            // targets a template that is in use. The menu event returns false and the template
            // stays.
            form.DBDatasources["@BOY_38_WWT"].SetValue("DocNum", Query("SELECT DocNum FROM [@BOY_38_WWT]").Rows[0][0].ToString());
            Assert.False(Menu("1283", form));
            Assert.Contains("Cannot remove template as it is in use", App.StatusBarTexts);
        }

        [Fact]
        public void Task_statuses_are_saved_from_their_window_once_every_name_is_unique()
        {
            Menu("BOY_38_TSM");
            var form = Last("BOY_38_TASKSTATUS");
            var data = form.DBDatasources["@BOY_38_TASK_STAT"];
            var matrix = form.Matrixes["BOY_m1"];
            // BOY_b1 adds a matrix row. GetLineData reads that row into the data source, the name
            // is changed at offset 0, and SetLineData writes it back into the row.
            Press(form, "BOY_b1");
            matrix.GetLineData(matrix.RowCount);
            // The name "closed" matches a status that already exists, so saving must be refused
            // with the uniqueness message.
            data.SetValue("Name", 0, "closed");
            matrix.SetLineData(matrix.RowCount);
            form.SwitchToUpdate();

            Assert.False(Press(form, "1"));
            Assert.Contains("One or more names are the same please make each name unique", App.StatusBarTexts);

            // After renaming the new row to a unique name, the same save succeeds. The status list
            // used for valid values includes the name without a refresh.
            matrix.GetLineData(matrix.RowCount);
            data.SetValue("Name", 0, "Waiting");
            matrix.SetLineData(matrix.RowCount);
            Press(form, "1");
            Assert.Equal(1, Count("SELECT COUNT(*) FROM [@BOY_38_TASK_STAT] WHERE Name = 'Waiting'"));
            Assert.Contains(TaskStatusController.GetTaskStatusesAsValidValues().Values, n => n == "Waiting");
        }

        [Fact]
        public void A_manual_correction_needs_task_employee_hours_and_date()
        {
            var task = AddTask("Corrected task", employees: Ann);
            Menu("BOY_38_MANCOR");
            var form = Last("BOY_38_MCORREC");

            // Only the task is chosen, which fills its name. Pressing OK must fail, and a single
            // status text must name both the missing employee and the zero hours.
            Choose(form, "BOY_E2", "BOY_CF1", "SELECT DocEntry, U_BOY_NAME FROM [@BOY_38_TASK] WHERE DocEntry = " + task);
            Assert.Equal("Corrected task", form.UserDatasources["BOY_U1"].ValueAsString);
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("Please select a employee") && t.Contains("Hours should be different from zero"));

            Choose(form, "BOY_E1", "BOY_CF3", "SELECT empID, firstName, middleName, lastName FROM OHEM WHERE empID = " + Ann);
            Assert.Equal("Ann Lee", form.UserDatasources["BOY_U2"].ValueAsString);
            var data = form.DBDatasources["@BOY_38_MANUALC"];
            // A correction may have negative hours; only zero is refused. The date is set as a
            // yyyyMMdd string.
            data.SetValue("U_BOY_HOURS", "-1.5");
            data.SetValue("U_BOY_DT", "20260302");
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
        }

        [Fact]
        public void Refresh_reloads_the_cached_lists()
        {
            Query("INSERT INTO [@BOY_38_TASK_TYPE] (Code, Name) VALUES ('RF', 'Refreshed type')");
            // A type inserted directly is not in the cached list until the refresh menu reloads
            // it.
            Assert.DoesNotContain(TaskTypeController.GetTaskTypes(), t => t.Code == "RF");

            Menu("BOY_38_TT_REFRESH");

            Assert.Contains(TaskTypeController.GetTaskTypes(), t => t.Code == "RF");
            // The last status text confirms the refresh.
            Assert.Equal("Refresh complete", App.StatusBarTexts.Last());
        }
    }
}
