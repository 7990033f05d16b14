/*
 * These tests drive the module held by the shared host fixture without opening any windows
 * themselves. Each test saves a report action, links it to a configuration and creates an invoice.
 * It then raises menu or right-click events on the module and reads the result grid of the log
 * window that opens. Every class in the "StandInHost" collection shares one fixture, so xUnit runs
 * them one after another and the database rows they seed persist between tests.
 */
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using B1Print.View;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>The delivery log and the error log windows, showing what a document's delivery wrote.</summary>
    [Collection("StandInHost")]
    public class LogTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public LogTests(HostFixture host)
        {
            _host = host;
        }

        /// <summary>The rows the window's result grid (BOY_29, data table BOY_27) shows: action code or remarks column.</summary>
        private static List<string> Rows(B1Form form, string column)
        {
            // Reads every row of data table BOY_27 by index, so an empty table gives an empty list
            // rather than an error.
            var table = form.DataTables["BOY_27"];
            return Enumerable.Range(0, table.Rows.Count).Select(i => table.GetValueAsString(column, i)).ToList();
        }

        [Fact]
        public void The_delivery_log_of_an_invoice_lists_its_deliveries()
        {
            // The target path is built with backslashes, but the assertion on the file column
            // turns both sides into forward slashes, so the check does not depend on the
            // separator.
            var folder = Seed.Folder().Replace('/', '\\');
            Seed.Save("RA-L1", ReportExportType.Pdf, folder + "\\log");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-L1" } });
            var invoice = Seed.Invoice();
            Seed.Menu(_host.Module, "7176", invoice);

            // The assertion that follows expects this before-action right-click to have added the
            // delivery log entry to the menus, so it has to run before that menu is raised.
            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = invoice.UniqueID, BeforeAction = true }, true), invoice);
            Assert.True(_app.Menus.Exists("BOY_85_RC_DEL_LOG"));
            Seed.Menu(_host.Module, "BOY_85_RC_DEL_LOG", invoice);

            // Last takes the newest window of this type, because earlier tests may have left
            // others of the same type open.
            var log = B1Form.GetFormsOfType(DeliveryLogForm.FormType).Last();
            Assert.Contains("RA-L1", Rows(log, "BOY_27l"));
            Assert.Contains(folder.Replace('\\', '/') + "/log.pdf", Rows(log, "BOY_27e").Select(r => r.Replace('\\', '/')));
        }

        [Fact]
        public void A_failed_print_opens_the_error_window_and_the_error_log_shows_it()
        {
            Seed.Print("RA-L2", "No such printer");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PRINT", "RA-L2" } });

            // Seed.Menu returns the event's bubble flag; the false asserted below shows the module
            // took the menu event over.
            var bubble = Seed.Menu(_host.Module, "520", Seed.Invoice());
            using (var client = new ModuleEvents(_host.Module))
            {
                // Both the menu and the button press run inside the using block, because only
                // while ModuleEvents lives do the client's events reach the module.
                client.Do("menu BOY_85_ERR_LOG", "press type:" + ErrorLogForm.FormType + " BOY_28");
            }

            Assert.False(bubble);
            Assert.NotEmpty(B1Form.GetFormsOfType("BOY_85_EXERROR"));
            var errors = Rows(B1Form.GetFormsOfType(ErrorLogForm.FormType).Last(), "BOY_27e");
            // StartsWith is used because the error text goes on after the action code.
            Assert.Contains(errors, e => e.StartsWith("Error performing action: [RA-L2"));
        }
    }
}
