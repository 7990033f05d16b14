/*
 * Tests of the add-on's setup, report definition window, Outlook senders and shipped reports, run
 * against a host that HostFixture starts once. The fixture starts a TDS server and publishes its
 * data source through an environment variable. It then resets the client and database statics and
 * starts the add-on with its module and the shared module. Tests drive that module with
 * ModuleEvents scripts or call controllers directly, and they share the static client, database
 * and Outlook state, so each test seeds or resets what it reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Control.Functions;
using B1Print.Model;
using B1Print.View;
using CrystalDecisions.CrystalReports.Engine;
using Elderix.Utilities;
using Microsoft.Office.Interop.Outlook;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module and the shared module, as the
    /// program joins them; the SQL Server the client reports is the stand-in, with one login.
    /// </summary>
    public class HostFixture
    {
        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public HostFixture()
        {
            // Points XDG_CONFIG_HOME at a new, empty temporary folder, so configuration read
            // through it starts from nothing on every run.
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            SqlServer = new global::SqlServer.TdsServer(SqlLogin, SqlPassword);
            // The server is started before its DataSource is copied into SBO_STANDIN_SQLSERVER, so
            // the variable is set from a running server.
            SqlServer.Start();
            System.Environment.SetEnvironmentVariable("SBO_STANDIN_SQLSERVER", SqlServer.DataSource);
            // Client and database statics are cleared before Addon.Start, so the add-on's setup
            // runs on empty state rather than on what an earlier fixture left.
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            // Module is kept in a property because tests hand it to ModuleEvents and call its
            // event handlers directly.
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
        public global::SqlServer.TdsServer SqlServer { get; private set; }
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another, which these tests need because
    /// they share the host's static state.
    /// </summary>
    [Collection("StandInHost")]
    public class B1PrintTests
    {
        private readonly HostFixture _host;

        public B1PrintTests(HostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void Setup_creates_the_report_tables()
        {
            // Each table is asked for its row count, and the test only expects a non-null result,
            // so it checks that the table exists, not what it holds.
            foreach (var table in new[] { "@BOY_85_REP_DEF", "@BOY_85_ACTION", "@BOY_85_REP_CONFIG", "@BOY_85_EXCH_CONF", "@BOY_85_DEL_LOG" })
            {
                Assert.NotNull(SAPbobsCOM.StandInDatabase.Query("SELECT COUNT(*) FROM [" + table + "]"));
            }
        }

        /// <summary>
        /// The report definition window adds a definition of a report file typed into it, with the
        /// parameters its refresh button reads from the report (those the add-on fills itself get
        /// their own keyword as value).
        /// </summary>
        [Fact]
        public void The_report_definition_window_adds_a_definition_with_the_reports_parameters()
        {
            var folder = Seed.Folder();
            MoveEmbeddedController.MoveEmbeddedReport(folder, "Documents.rpt");

            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu BOY_85_REPORT_DEF", "menu 1282");
                var form = B1Form.GetFormsOfType(ReportDefinitionForm.FormType).Last().UniqueID;
                // BOY_15 is pressed after the path is set and before 1, so the parameters are read
                // from that file before the definition is added.
                client.Do("set " + form + " BOY_8 Invoices on file", "set " + form + " BOY_9 " + Path.Combine(folder, "Documents.rpt"),
                    "press " + form + " BOY_15", "press " + form + " 1");
            }

            // The window gives the definition its next code.
            var definition = CrystalReportDefinitionController.GetCrystalReportDefinitions().Values.Single(d => d.Name == "Invoices on file");
            // Assert.Equal compares in order, so the parameters must come back as DocKey@ first
            // and ObjectId@ second.
            Assert.Equal(new[] { "DocKey@=DocKey@", "ObjectId@=ObjectId@" }, definition.Parameters.Select(p => p.ParameterName + "=" + p.ParameterValue));
        }

        /// <summary>A report file given under the shared-folder keyword is read from the shared folder of the base configuration.</summary>
        [Fact]
        public void The_report_definition_window_reads_the_parameters_of_a_report_in_the_shared_folder()
        {
            var folder = Seed.Folder();
            MoveEmbeddedController.MoveEmbeddedReport(folder, "Documents.rpt");
            BaseConfigurationController.GetBaseConfiguration();
            // Writes the shared folder straight into the table, and the Refresh after it makes the
            // controller read the new value, so $[SHARED_FOLDER] in the path below resolves to
            // this folder.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_BASECONFIG] SET U_BOY_SHAREDIR = @f", "@f", folder);
            BaseConfigurationController.Refresh();

            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu BOY_85_REPORT_DEF", "menu 1282");
                var form = B1Form.GetFormsOfType(ReportDefinitionForm.FormType).Last().UniqueID;
                client.Do("set " + form + " BOY_8 Invoices in shared folder", "set " + form + " BOY_9 $[SHARED_FOLDER]\\Documents.rpt",
                    "press " + form + " BOY_15", "press " + form + " 1");
            }

            var definition = CrystalReportDefinitionController.GetCrystalReportDefinitions().Values.Single(d => d.Name == "Invoices in shared folder");
            Assert.Equal(new[] { "DocKey@", "ObjectId@" }, definition.Parameters.Select(p => p.ParameterName));
        }

        [Fact]
        public void Outlook_delivery_sends_one_mail_with_the_addresses_by_type()
        {
            ApplicationClass.Reset();
            var emails = new List<EmailElement> { new EmailElement(EmailType.To, "a@x.example"), new EmailElement(EmailType.Cc, "b@x.example") };

            // Passing "N" sends the mail; the draft test passes "Y" and nothing is sent.
            OutlookEmailSender.CreateEmail(emails, "Invoice 1", "Body", new List<string>(), "N", EmailBodyFormat.PlainText);

            var mail = ApplicationClass.SentItems.Single();
            // Each address lands in the field of its EmailType and is followed by a semicolon.
            Assert.Equal("a@x.example;", mail.To);
            Assert.Equal("b@x.example;", mail.CC);
            Assert.Equal("Invoice 1", mail.Subject);
        }

        [Fact]
        public void Outlook_draft_option_saves_without_sending()
        {
            ApplicationClass.Reset();

            Outlook2013EmailSender.CreateEmail(new List<EmailElement> { new EmailElement(EmailType.To, "a@x.example") }, "S", "<b>B</b>", null, "Y", EmailBodyFormat.Html);

            Assert.Empty(ApplicationClass.SentItems);
            Assert.Equal("<b>B</b>", ApplicationClass.Drafts.Single().HTMLBody);
        }

        [Fact]
        public void Startup_wizard_copies_a_shipped_report_that_the_engine_loads()
        {
            // Each run gets a fresh folder, so the file loaded below can only be the copy made
            // here.
            var folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            MoveEmbeddedController.MoveEmbeddedReport(folder, "Payments.rpt");

            var report = new ReportDocument();
            report.Load(Path.Combine(folder, "Payments.rpt"));
            Assert.Contains(report.ParameterFields, p => p.Name == "DocKey@");
        }
    }
}
