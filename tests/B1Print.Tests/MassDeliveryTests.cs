/*
 * Mass delivery is driven through ModuleEvents.Do action strings (menu, set, press, answer) on the
 * mass delivery windows. Because the delivery runs in the background, the results are polled for
 * afterwards. Each test seeds a report action, a configuration and the invoices, then checks the
 * files written or the viewers opened for documents 1007 and 1008. BigInvoices creates a
 * configuration with a SQL condition through its window, and Deliver runs a configuration without
 * the document preview. Both need the ModuleEvents passed in so that the module receives the
 * events they raise.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Model;
using B1Print.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>Mass delivery: the configured action for every document a mass delivery configuration finds.</summary>
    [Collection("StandInHost")]
    public class MassDeliveryTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public MassDeliveryTests(HostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// From the Sales menu's mass delivery the A/R invoice configuration lists the open invoices
        /// in its preview; the preview's OK saves the PDF of each ticked one in the background.
        /// </summary>
        [Fact]
        public void Mass_delivery_previews_the_open_invoices_and_saves_each_one()
        {
            var folder = Seed.Folder();
            // The file name holds a DocNum placeholder, so each invoice gets a file of its own;
            // the assertions expect names like "Invoice 1007.pdf".
            Seed.Save("RA-MD1", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Invoice $[OINV.DocNum.0]");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-MD1" } });
            Seed.Invoices();
            // Refresh comes before the list is read, so the configuration list includes the
            // configuration just seeded.
            MassDeliveryController.Refresh();
            var invoices = MassDeliveryController.GetConfigurationsList().First(c => c.ConfigurationType == "00000006" && c.Remarks == "Default configuration").Code;

            B1Form preview;
            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu BOY_85_NO_CDP1");
                var form = B1Form.GetFormsOfType(MassDeliveryForm.FormType).Last().UniqueID;
                // Sets the configuration code, the event as its enum value and BOY_12 to Y, which
                // unlike Deliver's N brings up the document preview, then presses BOY_7 to run.
                client.Do("set " + form + " BOY_2 " + invoices, "set " + form + " BOY_4 " + (int)ReportEvent.PdfButton, "set " + form + " BOY_12 Y", "set " + form + " BOY_CB1 Y",
                    "press " + form + " BOY_7");
                preview = B1Form.GetFormsOfType(MassDeliveryPreviewForm.FormType).Last();
                var listed = preview.DataTables["BOY_2"];
                // The "d" column has to list exactly these two document numbers, in this order.
                Assert.Equal(new[] { "1007", "1008" }, Enumerable.Range(0, listed.Rows.Count).Select(r => listed.GetValueAsString("d", r)));
                // Both presses are made inside the using block so that the module gets them; the
                // saving then goes on in the background after the block ends.
                client.Do("press " + preview.UniqueID + " BOY_13", "press " + preview.UniqueID + " BOY_7");
            }

            // Polls every 100 ms for up to 200 tries, that is 20 seconds, until both files exist
            // and BOY_9 is no longer "Y". On a timeout the loop just ends and the assertions below
            // fail.
            for (var i = 0; i < 200 && !(Directory.GetFiles(folder).Length == 2 && preview.UserDatasources["BOY_9"].ValueAsString != "Y"); i++) System.Threading.Thread.Sleep(100);
            // Each file contains its own document key, 7 for 1007 and 8 for 1008, which shows
            // every PDF was made for its own invoice.
            Assert.Contains("DocKey@ = 7", File.ReadAllText(Path.Combine(folder, "Invoice 1007.pdf")));
            Assert.Contains("DocKey@ = 8", File.ReadAllText(Path.Combine(folder, "Invoice 1008.pdf")));
        }
    
        /// <summary>Adds a mass delivery configuration for A/R invoices over 150 in its window; returns its code.</summary>
        private string BigInvoices(ModuleEvents client, string name)
        {
            // The second menu acts on the configuration window opened by the first one.
            client.Do("menu BOY_85_NO_CDPCONFIG", "menu 1282");
            var form = B1Form.GetFormsOfType(MassDeliveryConfigurationForm.FormType).Last();
            // BOY_12 holds the SQL condition text; the import test later reads it back as
            // SqlWhere.
            client.Do("set " + form.UniqueID + " BOY_9 " + name, "set " + form.UniqueID + " BOY_11 00000006",
                "set " + form.UniqueID + " BOY_12 WHERE T0.DocTotal > 150", "press " + form.UniqueID + " 1");
            // The code is read back by name, and MAX picks the highest code if the same name was
            // saved more than once.
            return (string)SAPbobsCOM.StandInDatabase.Query("SELECT MAX(Code) FROM [@BOY_85_CUSTOMPRINT] WHERE Name = @n", "@n", name).Rows[0][0];
        }

        /// <summary>Runs a mass delivery configuration from the Sales menu's window without its document preview, for an event (saving the PDFs unless given).</summary>
        private static void Deliver(ModuleEvents client, string configuration, ReportEvent reportEvent = ReportEvent.PdfButton)
        {
            client.Do("menu BOY_85_NO_CDP1");
            var form = B1Form.GetFormsOfType(MassDeliveryForm.FormType).Last();
            // BOY_12 set to N skips the document preview, so pressing BOY_7 starts the delivery
            // directly.
            client.Do("set " + form.UniqueID + " BOY_2 " + configuration, "set " + form.UniqueID + " BOY_4 " + (int)reportEvent, "set " + form.UniqueID + " BOY_12 N",
                "press " + form.UniqueID + " BOY_7");
            // Waits up to 20 seconds for BOY_8 to become "N" and returns whether or not it did.
            for (var i = 0; i < 200 && form.UserDatasources["BOY_8"].ValueAsString != "N"; i++) System.Threading.Thread.Sleep(100);
        }

        [Fact]
        public void A_configuration_made_in_its_window_selects_the_invoices_its_condition_names()
        {
            var folder = Seed.Folder();
            Seed.Save("RA-MD2", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Invoice $[OINV.DocNum.0]");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-MD2" } });
            Seed.Invoices();
            // Only DocEntry 8 rises above 150; the expected single file shows that the other
            // seeded invoices stay at or below it.
            SAPbobsCOM.StandInDatabase.Query("UPDATE OINV SET DocTotal = 200 WHERE DocEntry = 8");

            using (var client = new ModuleEvents(_host.Module))
            {
                Deliver(client, BigInvoices(client, "Invoices over 150"));
            }

            Assert.Equal(new[] { "Invoice 1008.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }

        /// <summary>For the print-preview event each open invoice is shown in a viewer of its own, with its own values.</summary>
        [Fact]
        public void Mass_delivery_for_print_preview_shows_each_invoice_in_the_viewer()
        {
            Seed.Action(new ReportAction("RA-MD3", "RA-MD3", ReportActionType.ShowReport, string.Empty, false, reportActionShow: new ReportActionShow(ReportViewerType.InternalViewer)));
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PREVIEW", "RA-MD3" } });
            Seed.Invoices();
            MassDeliveryController.Refresh();
            var invoices = MassDeliveryController.GetConfigurationsList().First(c => c.ConfigurationType == "00000006" && c.Remarks == "Default configuration").Code;

            using (var client = new ModuleEvents(_host.Module))
            {
                Deliver(client, invoices, ReportEvent.PrintPreviewButton);
            }

            // Reverse, Take(2), Reverse keeps the last two viewer windows in the order they were
            // opened.
            var viewers = _app.Forms.Cast<Form>().Where(f => f.TypeEx == CrystalViewerInternal.FormType).Reverse().Take(2).Reverse().ToList();
            Assert.Contains("DocKey@ = 7", Seed.Shown(viewers[0].Window, "DocKey@ = 7"));
            Assert.Contains("DocKey@ = 8", Seed.Shown(viewers[1].Window, "DocKey@ = 8"));
        }

        /// <summary>
        /// A configuration exported to a folder from the export window, removed, then imported from
        /// that folder in the import window, comes back with its condition.
        /// </summary>
        [Fact]
        public void Configurations_are_exported_to_a_folder_and_imported_from_it()
        {
            var folder = Seed.Folder();
            string code;
            using (var client = new ModuleEvents(_host.Module))
            {
                code = BigInvoices(client, "Big invoices");
                var configuration = B1Form.GetFormsOfType(MassDeliveryConfigurationForm.FormType).Last();
                // The export window asks for its folder as it opens.
                FileDialogs.AnswerNext(folder);
                client.Do("press " + configuration.UniqueID + " BOY_16");
                var export = B1Form.GetFormsOfType(MassDeliveryImportExportForm.FormType).Last();
                // Pressing BOY_16 fills grid BOY_6; Single then ticks the one row whose code
                // matches, and throws if that code is missing or listed twice.
                client.Do("press " + export.UniqueID + " BOY_16");
                var rows = export.DataTables["BOY_6"];
                rows.SetValue("BOY_6a", Enumerable.Range(0, rows.Rows.Count).Single(r => rows.GetValueAsString("BOY_6b", r) == code), "Y");
                // The answer is queued ahead of the press so that it is ready for the message box
                // the export shows.
                client.Do("answer 1", "press " + export.UniqueID + " BOY_12");

                // The row is deleted and the cache refreshed, so the configuration can only come
                // back through the import.
                SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_CUSTOMPRINT] WHERE Code = @c", "@c", code);
                MassDeliveryController.Refresh();
                FileDialogs.AnswerNext(folder);
                client.Do("answer 2", "press " + configuration.UniqueID + " BOY_15");
                var import = B1Form.GetFormsOfType(MassDeliveryImportExportForm.FormType).Last();
                client.Do("press " + import.UniqueID + " BOY_15", "answer 1", "press " + import.UniqueID + " BOY_11");
            }

            // Exactly one file was exported into the folder.
            Assert.Single(Directory.GetFiles(folder));
            MassDeliveryController.Refresh();
            // Single by name also checks that the import did not create a duplicate.
            Assert.Equal("WHERE T0.DocTotal > 150", MassDeliveryController.GetConfigurationsList().Single(c => c.Name == "Big invoices").SqlWhere);
        }
    }
}
