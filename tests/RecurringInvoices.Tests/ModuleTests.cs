/*
 * Tests the recurring invoice module's line update, PDF invoice list, history list and
 * configuration window, plus the February date rule of DateController. Each test seeds the
 * template, history or configuration tables with SQL and drives the module through HostTest's Menu
 * and Press helpers. It then reads the results back from the database, the PDF text, form data
 * tables, or the host's message box and status bar texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using RecurringInvoices.Controller;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace RecurringInvoices.Tests
{
    /// <summary>The module's line update, invoice list, history and configuration, and its date rules.</summary>
    public class ModuleTests : HostTest
    {
        public ModuleTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void Updating_lines_waits_for_open_templates_to_close_then_takes_the_latest_price_and_description()
        {
            // Template 730 is active for customer C100 with a header discount of 50; its one line
            // has 2 of S1 at price 10 and a flag that lets the update change it.
            Query("INSERT INTO [@BOY_ABON] (DocEntry, DocNum, U_BOY_FP, U_BOY_DAG, U_BOY_AKT, U_BOY_DIS, U_BOY_TOT) VALUES (730, 730, 'C100', 2, 'Y', 50, 10)");
            Query("INSERT INTO [@BOY_ABON_LINES] (DocEntry, LineId, U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS, U_BOY_TOT, U_BOY_CUR, U_BOY_UPDA) VALUES (730, 1, 'S1', 'Old text', 2, 10, 0, 20, 'EUR', 'Y')");
            // Opening the setup menu leaves invoice template forms open, which is the state the
            // update must refuse.
            Menu("BOY_ABON_SETUP");

            // Menu returns false because a pass of the update menu refused to bubble.
            Assert.False(Menu("BOY_ABON_LINES_UPDATE"));
            Assert.Equal("Please close all open recurring invoice lines", App.MessageBoxTexts.Last());
            Assert.Equal("Old text", Query("SELECT U_BOY_DESC FROM [@BOY_ABON_LINES] WHERE DocEntry = 730").Rows[0][0]);

            // Closing every open template form through the host removes the condition the update
            // checks.
            foreach (var form in B1Form.GetFormsOfType(View.InvoiceTemplateForm.FormType))
                App.Forms.Item(form.UniqueID).Close();
            Menu("BOY_ABON_LINES_UPDATE");

            var line = Query("SELECT U_BOY_DESC, U_BOY_PRI, U_BOY_TOT FROM [@BOY_ABON_LINES] WHERE DocEntry = 730").Rows[0];
            Assert.Equal("Service plan", line["U_BOY_DESC"]);
            Assert.Equal(40m, Convert.ToDecimal(line["U_BOY_PRI"]));
            // The price 40 comes from S1's entry on price list 1, the customer's list, and 2 times
            // 40 gives the line total of 80.
            Assert.Equal(80m, Convert.ToDecimal(line["U_BOY_TOT"]));
            // The header total of 40 is the line sum of 80 halved by the header's discount of 50.
            Assert.Equal(40m, Convert.ToDecimal(Query("SELECT U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = 730").Rows[0][0]));
        }

        /// <summary>The text the PDF's pages draw (the report's standard font writes it as plain strings).</summary>
        private static string PdfText(string path)
        {
            // Pages are numbered from 1, and each page's raw content stream is decoded as ASCII to
            // find the drawn strings.
            var reader = new iTextSharp.text.pdf.PdfReader(path);
            var text = new StringBuilder();
            for (var page = 1; page <= reader.NumberOfPages; page++)
                text.Append(Encoding.ASCII.GetString(reader.GetPageContent(page)));
            reader.Close();
            return text.ToString();
        }

        [Fact]
        public void The_invoice_list_shows_the_templates_of_the_chosen_day_and_months_and_needs_active_or_inactive_ones()
        {
            // Both templates are active, fall on day 20 for C100, and differ only in their month
            // flags: one has January only, the other February only.
            Query("INSERT INTO [@BOY_ABON] (DocEntry, DocNum, U_BOY_FP, U_BOY_DAG, U_BOY_JAN, U_BOY_FEB, U_BOY_AKT, U_BOY_DIS, U_BOY_KOM) VALUES (740, 740, 'C100', 20, 'Y', 'N', 'Y', 0, 'January list'), (741, 741, 'C100', 20, 'N', 'Y', 'Y', 0, 'February list')");
            Query("INSERT INTO [@BOY_ABON_LINES] (DocEntry, LineId, U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS) VALUES (740, 1, 'S1', 'Plan', 1, 40, 0), (741, 1, 'S1', 'Plan', 1, 40, 0)");
            var pdf = Path.Combine(Path.GetTempPath(), "recurring_invoices.pdf");
            // Deleting the old file first makes sure the text read below comes from this press.
            File.Delete(pdf);
            Menu(View.ListReportForm.MenuUid);
            var form = Last(View.ListReportForm.FormType);
            // Day 20 matches both templates, so the month and status fields alone decide which of
            // them is listed.
            form.UserDatasources["BOY_02U"].ValueAsString = "20";
            form.UserDatasources["BOY_09U"].ValueAsString = "Y";

            Press(form, "BOY_01");
            // The PDF is then opened on the launcher's own thread; here that start fails and says so.
            System.Threading.SpinWait.SpinUntil(() => App.MessageBoxTexts.Count > 0, 2000);

            var text = PdfText(pdf);
            Assert.Contains("January list", text);
            Assert.DoesNotContain("February list", text);

            // After BOY_07U is cleared, the same press finds no template and only writes No data
            // to the status bar.
            form.UserDatasources["BOY_07U"].ValueAsString = "N";
            Press(form, "BOY_01");
            Assert.Equal("No data", App.StatusBarTexts.Last());
        }

        [Fact]
        public void The_history_lists_the_invoices_made_from_templates()
        {
            Query("INSERT INTO [@BOY_ABON_HIST] (Code, Name, U_BOY_BE, U_BOY_TE, U_BOY_DATE, U_BOY_DRF) VALUES ('1', '1', '7', '70', '2026-01-01', 'N'), ('2', '2', '7', '71', '2026-02-01', 'N')");

            // The history menu uses the window's form type as its uid; both inserted rows must
            // appear in its data table.
            Menu(View.HistoryForm.FormType);

            Assert.Equal(2, Last(View.HistoryForm.FormType).DataTables["BOY_HIST"].Rows.Count);
        }

        [Fact]
        public void The_configuration_window_stores_its_flags_and_the_wizard_opens_with_them()
        {
            Menu(View.ConfigurationForm.FormType);
            var form = Last(View.ConfigurationForm.FormType);
            Assert.Equal("Y", form.UserDatasources["BOY_02U"].ValueAsString);
            form.UserDatasources["BOY_02U"].ValueAsString = "N";
            form.UserDatasources["BOY_03U"].ValueAsString = "Y";

            Press(form, "1");

            // ItemArray keeps the order of the select, so the expected array lists U_BOY_ODP,
            // U_BOY_SAD and U_BOY_AID in turn.
            var stored = Query("SELECT U_BOY_ODP, U_BOY_SAD, U_BOY_AID FROM [@BOY_ABON_CONFIG] WHERE Code = 'SETUP'").Rows[0];
            Assert.Equal(new object[] { "N", "Y", "N" }, stored.ItemArray);
            Menu(View.InvoiceWizardForm.FormType);
            var wizard = Last(View.InvoiceWizardForm.FormType);
            // The wizard reads the stored configuration when it opens, so its fields show the
            // values just saved.
            Assert.Equal("Y", wizard.UserDatasources["BOY_23"].ValueAsString);
            Assert.Equal("N", wizard.UserDatasources["BOY_10d"].ValueAsString);
        }

        [Fact]
        public void Template_days_past_the_end_of_february_fall_on_its_last_day()
        {
            // Day 31 in February 2025 becomes 28 February, and day 30 in leap year 2024 becomes 29
            // February.
            Assert.Equal(new DateTime(2025, 2, 28), DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(31, 2, 2025));
            Assert.Equal(new DateTime(2024, 2, 29), DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(30, 2, 2024));
            // The clamp applies only to February: day 31 in April is not moved and throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => DateController.ComputeInvoiceTemplateDateWithSpecialFebruaryCase(31, 4, 2025));
        }
    }
}
