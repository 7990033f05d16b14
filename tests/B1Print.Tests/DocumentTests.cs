/*
 * Tests that drive the add-on's document handling through its module. Each test seeds report
 * actions and a report configuration for the invoice's category and type, opens an invoice window
 * and fires a menu on it with Seed.Menu. Results are read from the shared ReportDocument.Printed
 * list, the status bar texts, files written to a per-instance folder, a local SMTP server's
 * received files, and the delivery log and document tables. Because that state is static, the
 * constructor clears the print list and the status bar before each test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using B1Print.Model;
using CrystalDecisions.CrystalReports.Engine;
using MailServer;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>
    /// Print, e-mail, PDF, Word, Excel, fax and SMS from a document window through the client's menus
    /// and the add-on's right-click entries: the report of the line is rendered by the report-engine
    /// stand-in and handed to the line's action.
    /// </summary>
    [Collection("StandInHost")]
    public class DocumentTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;
        /// <summary>
        /// Built with backslashes because the action file templates are written that way; checks of
        /// the written files turn the separators back to forward slashes to reach them on the
        /// host's file system.
        /// </summary>
        private readonly string _folder = Seed.Folder().Replace('/', '\\');

        public DocumentTests(HostFixture host)
        {
            // xUnit makes a new instance for each test, so clearing here keeps prints and messages
            // from earlier tests out of this test's assertions.
            _host = host;
            _app.StatusBarTexts.Clear();
            ReportDocument.Printed.Clear();
        }

        private static System.Data.DataTable Query(string sql, params object[] parameters)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql, parameters);
        }

        [Fact]
        public void The_print_menu_prints_the_invoice_report_instead_of_the_client_and_logs_it()
        {
            Seed.Print("RA-D1", string.Empty);
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PRINT", "RA-D1" } });

            var bubble = Seed.Menu(_host.Module, "520", Seed.Invoice());

            // A false bubble flag means the client's own handling of the menu is cancelled and
            // only the add-on's print runs.
            Assert.False(bubble);
            var printed = ReportDocument.Printed.Single();
            Assert.Contains("DocKey@ = 7", printed);
            Assert.Contains("ObjectId@ = 13", printed);
            Assert.Contains("copies: 2", printed);
            // Single fails if the action logged more than one row, so one print must give exactly
            // one log entry holding the document entry and the business partner.
            var log = Query("SELECT U_BOY_ENTRY, U_BOY_BP FROM [@BOY_85_DEL_LOG] WHERE U_BOY_ACTIONCODE = 'RA-D1'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("7", log[0]);
            Assert.Equal("C20000", log[1]);
        }

        [Fact]
        public void The_email_menu_renders_the_report_and_sends_it_with_the_smtp_configuration()
        {
            using (var smtp = new SmtpMailServer())
            {
                smtp.Start();
                // The SMTP configuration points at the local server's host and port, so the sent
                // mail ends up in one of that server's received files.
                Seed.Email("RA-D2", "customer@x.example", new SmtpConfiguration("S-D2", "Office", "print@x.example", false, false, smtp.Host, string.Empty, smtp.Port, string.Empty, string.Empty));
                Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_EMAIL", "RA-D2" } });

                Seed.Menu(_host.Module, "6657", Seed.Invoice());

                var mail = File.ReadAllText(smtp.ReceivedFiles.Single());
                Assert.Contains("To: customer@x.example", mail);
                Assert.Contains("Subject: Invoice 1007", mail);
                Assert.Contains("attachment; filename=\"Invoice 1007.pdf\"", mail);
                // Takes the encoded attachment from the marker string up to the first blank line
                // or boundary line, removes the line breaks and decodes it, so the rendered report
                // text can be searched.
                var body = mail.Substring(mail.IndexOf("JVBER", System.StringComparison.Ordinal)).Split(new[] { "\r\n\r\n", "\r\n--" }, System.StringSplitOptions.None)[0];
                Assert.Contains("DocKey@ = 7", Encoding.ASCII.GetString(System.Convert.FromBase64String(body.Replace("\r\n", string.Empty))));
            }
        }

        [Fact]
        public void The_pdf_word_and_excel_menus_save_the_report_in_their_formats()
        {
            Seed.Save("RA-D3", ReportExportType.Pdf, _folder + "\\Invoice $[$8.0.0]");
            Seed.Save("RA-D4", ReportExportType.Word, _folder + "\\Invoice $[$8.0.0]");
            Seed.Save("RA-D5", ReportExportType.Excel, _folder + "\\Invoice $[$8.0.0]");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-D3" }, { "BOY_WORD", "RA-D4" }, { "BOY_EXCEL", "RA-D5" } });
            var invoice = Seed.Invoice();

            // The three menus run one after another on the same invoice, and each action writes
            // its own extension, so all three files must exist after the loop.
            foreach (var menu in new[] { "7176", "7170", "7169" })
            {
                Seed.Menu(_host.Module, menu, invoice);
            }

            var folder = _folder.Replace('\\', '/');
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "Invoice 1007.pdf")));
            Assert.Contains("Format: WordForWindows", File.ReadAllText(Path.Combine(folder, "Invoice 1007.doc")));
            Assert.Contains("Format: Excel", File.ReadAllText(Path.Combine(folder, "Invoice 1007.xls")));
        }

        [Fact]
        public void The_fax_and_sms_menus_run_the_actions_of_their_columns()
        {
            Seed.Save("RA-D6", ReportExportType.Pdf, _folder + "\\fax\\$[$8.0.0]");
            Seed.Sql("RA-D7", "UPDATE OINV SET Comments = 'SMS sent' WHERE DocEntry = 7");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_FAX", "RA-D6" }, { "BOY_SMS", "RA-D7" } });
            var invoice = Seed.Invoice();

            Seed.Menu(_host.Module, "6659", invoice);
            Seed.Menu(_host.Module, "6658", invoice);

            // The fax template is the item placeholder alone inside a subfolder, so the file is
            // named only by the value it resolves to, 1007 here.
            Assert.True(File.Exists(Path.Combine(_folder.Replace('\\', '/'), "fax", "1007.pdf")));
            Assert.Equal("SMS sent", Query("SELECT Comments FROM OINV WHERE DocEntry = 7").Rows[0][0]);
        }

        /// <summary>
        /// A right-click on the invoice lists every configuration of its type with its own entries;
        /// the PDF entry of the one that is not in use saves with that one's action.
        /// </summary>
        [Fact]
        public void The_right_click_entries_of_a_configuration_run_that_configuration()
        {
            Seed.Save("RA-D8", ReportExportType.Pdf, _folder + "\\first");
            Seed.Save("RA-D9", ReportExportType.Pdf, _folder + "\\second");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-D9" } });
            // Holds the DocEntry of the first-seeded configuration, whose PDF action writes
            // second.pdf; keepOthers keeps that configuration when the next one is seeded.
            var second = ReportConfigurationDocEntry();
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-D8" } }, keepOthers: true);
            var invoice = Seed.Invoice();

            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = invoice.UniqueID, BeforeAction = true }, true), invoice);
            // The right-click runs first because the per-configuration entries are added by that
            // event; each entry's ID ends with its configuration's DocEntry.
            Seed.Menu(_host.Module, "BOY_85_REPPDF_" + second, invoice);

            // The configuration seeded next has a DocEntry one higher, so the existence of its
            // entry shows that the right-click lists both configurations.
            Assert.True(_app.Menus.Exists("BOY_85_REPPDF_" + (second + 1)));
            Assert.True(File.Exists(_folder.Replace('\\', '/') + "/second.pdf"));
            Assert.False(File.Exists(_folder.Replace('\\', '/') + "/first.pdf"));
        }

        /// <summary>
        /// The preview menu shows the invoice's report in the add-on's viewer, a report viewer control
        /// hosted in a client window, and logs the preview.
        /// </summary>
        [Fact]
        public void The_preview_menu_shows_the_invoice_report_in_the_viewer_and_logs_it()
        {
            Seed.Action(new ReportAction("RA-D10", "RA-D10", ReportActionType.ShowReport, string.Empty, false, reportActionShow: new ReportActionShow(ReportViewerType.InternalViewer)));
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PREVIEW", "RA-D10" } });

            var bubble = Seed.Menu(_host.Module, "519", Seed.Invoice());

            Assert.False(bubble);
            // The last viewer form is the one taken, since earlier previews may leave viewers
            // open.
            var viewer = _app.Forms.Cast<Form>().Last(f => f.TypeEx == B1Print.View.CrystalViewerInternal.FormType);
            var shown = Seed.Shown(viewer.Window, "ObjectId@ = 13");
            Assert.Contains("Sales and Purchase documents", shown);
            Assert.Contains("DocKey@ = 7", shown);
            Assert.Contains("ObjectId@ = 13", shown);
            Assert.Equal("7", Query("SELECT U_BOY_ENTRY FROM [@BOY_85_DEL_LOG] WHERE U_BOY_ACTIONCODE = 'RA-D10'").Rows.Cast<System.Data.DataRow>().Single()[0]);
        }

        [Fact]
        public void A_document_in_add_mode_is_not_printed()
        {
            Seed.Print("RA-D1", string.Empty);
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PRINT", "RA-D1" } });
            var invoice = Seed.Invoice();
            // Switching the window to add mode after seeding makes the add-on refuse the print and
            // report the refusal on the status bar.
            invoice.Mode = BoFormMode.fm_ADD_MODE;

            var bubble = Seed.Menu(_host.Module, "520", invoice);

            Assert.False(bubble);
            Assert.Empty(ReportDocument.Printed);
            Assert.Contains("Cannot execute B1 print and delivery in add or update mode", _app.StatusBarTexts);
        }

        private static int ReportConfigurationDocEntry()
        {
            // The newest configuration has the highest DocEntry; on an empty table, ToInt32 throws
            // on the null cell.
            return System.Convert.ToInt32(Query("SELECT MAX(DocEntry) FROM [@BOY_85_REP_CONFIG]").Rows[0][0]);
        }
    }
}
