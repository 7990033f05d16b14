using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using B1Print.Control;
using B1Print.Model;
using B1Print.ServerComponent;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.UI;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>
    /// The database information the add-on's schedules and reports use, and a schedule of a mass
    /// delivery that the schedule runner executes through B1PrintAndDeliveryExecuter.Execute.
    /// </summary>
    [Collection("StandInHost")]
    public class ScheduleTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public ScheduleTests(HostFixture host)
        {
            _host = host;
            _app.MessageBoxTexts.Clear();
            _app.MessageBoxAnswers.Clear();
        }

        /// <summary>From the add-on's menu, the database information window stores a login the SQL Server accepts.</summary>
        private void StoreDatabaseLogin()
        {
            Seed.Menu(_host.Module, "BOY_85_SET_DB_INFO", B1Form.ActiveForm);
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            Replay.Run(_app, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + HostFixture.SqlLogin, "set " + form + "BOY_4 " + HostFixture.SqlPassword });
            // The client puts a form whose values the user changed into update mode.
            _app.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            Replay.Run(_app, new[] { "press " + form + "BOY_7", "press " + form + "1" });
        }

        [Fact]
        public void The_database_information_menu_stores_a_login_the_server_accepts()
        {
            StoreDatabaseLogin();

            var stored = DatabaseInformationController.GetDatabaseInformation();
            Assert.Equal(HostFixture.SqlLogin, stored.DatabaseUsername);
            Assert.Equal(_host.SqlServer.DataSource, stored.Server);
            Assert.True(DatabaseInformationController.CanConnect(stored).CanConnect);
        }
    
        /// <summary>
        /// A daily schedule of the A/R invoice mass delivery saved in the schedule window is kept in
        /// the company and in the scheduler's database; the runner's call on its configuration id
        /// delivers the open invoices and reports success.
        /// </summary>
        [Fact]
        public void A_schedule_saved_in_its_window_is_run_by_the_schedule_runner()
        {
            StoreDatabaseLogin();
            var folder = Seed.Folder();
            Seed.Save("RA-SC1", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Invoice $[OINV.DocNum.0]");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-SC1" } });
            Seed.Invoices();
            MassDeliveryController.Refresh();
            var invoices = MassDeliveryController.GetConfigurationsList().First(c => c.ConfigurationType == "00000006" && c.Remarks == "Default configuration").Code;

            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu BOY_85_SCHEDULES");
                var form = B1Form.GetFormsOfType(View.ScheduleForm.FormType).Last().UniqueID;
                client.Do("set " + form + " BOY_30 Nightly invoices", "set " + form + " BOY_2 " + invoices, "set " + form + " BOY_4 " + (int)ReportEvent.PdfButton,
                    "set " + form + " BOY_82 admin@x.example", "set " + form + " BOY_83 admin@x.example", "press " + form + " 1");
            }

            var configurationId = (string)SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_CONFID FROM [@BOY_85_SCHEDULES] WHERE U_BOY_NAME = 'Nightly invoices'").Rows[0][0];
            Assert.NotNull(new Shared.Control.RecurringScheduleController().Get(configurationId));
            var success = new List<string>();
            var errors = new List<string>();
            CompanyScheduleController.ResetCache();
            new B1PrintAndDeliveryExecuter().Execute(configurationId, success.Add, errors.Add, (ex, text) => errors.Add(text + ex), (list, text, subject) => errors.Add(subject + text));

            Assert.Empty(errors);
            Assert.Single(success);
            Assert.Equal(new[] { "Invoice 1007.pdf", "Invoice 1008.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
        }
    }
}
