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
            Assert.Equal("13", form.ComboBoxes["BOY_31"].GetDataSourceValueAsString());
            Assert.Equal("O", form.ComboBoxes["BOY_37"].GetDataSourceValueAsString());

            form.UserDatasources["BOY_63"].ValueAsString = "Y";
            form.UserDatasources["BOY_81"].ValueAsString = "manager;boss";
            form.UserDatasources["BOY_61"].ValueAsString = "15";
            form.SwitchToUpdate();
            Press(form, "1");

            var stored = Query("SELECT U_BOY_AAPPROVE, U_BOY_TTAMINS, U_BOY_DEFBILTYPE, U_BOY_TSHR FROM [@BOY_38_CONFIG] WHERE Code = 'SETUP'").Rows[0];
            Assert.Equal(new object[] { "Y", "manager;boss", "15", "O" }, stored.ItemArray);
            Assert.True(ConfigurationController.GetConfiguration().AutomaticalApproval);
            Assert.Equal(BoFormMode.fm_OK_MODE, form.Mode);
            Query("UPDATE [@BOY_38_CONFIG] SET U_BOY_AAPPROVE = 'N', U_BOY_TTAMINS = '', U_BOY_DEFBILTYPE = '13'");
            ConfigurationController.RefreshCache();
        }

        [Fact]
        public void Task_types_are_added_in_their_window_and_a_used_one_is_not_removed()
        {
            Menu("BOY_38_TT_CONF");
            var form = Last("BOY_38_TT_CONF");
            Press(form, "BOY_3");
            var table = form.DataTables["BOY_1"];
            table.SetValue("BOY_1b", table.Rows.Count - 1, "Consulting");
            Press(form, "1");

            Assert.Equal(1, Count("SELECT COUNT(*) FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'"));
            var code = (string)Query("SELECT Code FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'").Rows[0][0];

            AddTask("Typed task", taskType: code);
            var row = Enumerable.Range(0, table.Rows.Count).First(i => table.GetValueAsString("BOY_1a", i) == code);
            form.Grids["BOY_2"].Rows.SelectedRows.Add(row);
            Press(form, "BOY_4");

            Assert.Contains("You cannot remove this task type since it is used in tasks", App.StatusBarTexts);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM [@BOY_38_TASK_TYPE] WHERE Name = 'Consulting'"));
        }
    }
}
