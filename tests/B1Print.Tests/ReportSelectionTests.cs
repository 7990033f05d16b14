/*
 * These tests cover the business partner selection window, opened from an invoice's right-click,
 * and check that choosing a configuration there changes which report action the invoice's PDF
 * uses. Choose stands in for a choose-from-list pick: it runs a query into a new data table and
 * raises the before and after events with that table. Dispose empties the partner selection table
 * so that later tests fall back to the default configuration.
 */
using System.Collections.Generic;
using System.IO;
using B1Print.Model;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>Report selection: which configuration a business partner's documents use.</summary>
    [Collection("StandInHost")]
    public class ReportSelectionTests : System.IDisposable
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public ReportSelectionTests(HostFixture host)
        {
            _host = host;
        }

        public void Dispose()
        {
            // Clears every partner selection so the choice made here does not carry over to tests
            // that run later.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_BP_SEL]");
        }

        /// <summary>Raises the choose-from-list event of an item (or grid cell) with the row the query selects.</summary>
        private void Choose(string formUid, string itemUid, string colUid, int row, string chooseFromList, string sql)
        {
            var form = _app.Forms.Item(formUid);
            // Each call gets a new table name, so repeated picks on the same window do not reuse
            // one table.
            var selected = form.DataSources.DataTables.Add("SEL" + System.Guid.NewGuid().ToString("N").Substring(0, 8));
            selected.ExecuteQuery(sql);
            // The before event has no selection and the after event carries the queried table, the
            // same pair the client raises.
            foreach (var before in new[] { true, false })
            {
                _app.RaiseItemEvent(new ItemEvent { FormUID = formUid, FormTypeEx = form.TypeEx, FormMode = (int)form.Mode, ItemUID = itemUid, ColUID = colUid, Row = row, EventType = BoEventTypes.et_CHOOSE_FROM_LIST,
                    BeforeAction = before, ChooseFromListUID = chooseFromList, SelectedObjects = before ? null : selected });
            }
        }

        /// <summary>
        /// From an invoice's right-click the partner's selection window opens; choosing another
        /// configuration for A/R invoices there makes the invoice's PDF use that one.
        /// </summary>
        [Fact]
        public void A_configuration_selected_for_the_partner_is_the_one_its_invoices_use()
        {
            var folder = Seed.Folder().Replace('/', '\\');
            Seed.Save("RA-S1", ReportExportType.Pdf, folder + "\\default");
            Seed.Save("RA-S2", ReportExportType.Pdf, folder + "\\selected");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-S2" } });
            // Records the DocEntry of the RA-S2 configuration before the next one is added; the
            // grid pick later selects it by this value.
            var selectedConfiguration = SAPbobsCOM.StandInDatabase.Query("SELECT MAX(DocEntry) FROM [@BOY_85_REP_CONFIG]").Rows[0][0];
            // The update hits every row and so clears RA-S2's default flag; only the RA-S1
            // configuration added next, which keeps the others, is the default.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_REP_CONFIG] SET U_BOY_DEFAULT = 'N'");
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PDF", "RA-S1" } }, keepOthers: true);
            var invoice = Seed.Invoice();

            using (var client = new ModuleEvents(_host.Module))
            {
                // This before-action right-click makes the partner selection entry available for
                // the menu raised next.
                _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = invoice.UniqueID, BeforeAction = true }, true), invoice);
                Seed.Menu(_host.Module, "BOY_85_RC_BP", invoice);
                var form = B1Form.GetFormsOfType("BOY_85_REP_SEL")[0];
                // The selection type is set to business partner code before the partner is chosen.
                client.Do("set " + form.UniqueID + " BOY_9 " + (int)SelectionType.BusinessPartnerCode);
                // A row of -1 marks a pick on a plain field rather than a grid cell.
                Choose(form.UniqueID, "BOY_7", string.Empty, -1, "BOY_21", "SELECT 'C20000' AS CardCode");
                var rows = form.DataTables["BOY_15"];
                var row = 0;
                while (rows.GetValueAsString("U_BOY_FORMTYPE", row) != "133") row++;
                Choose(form.UniqueID, "BOY_14", "REPORT_CODE", row, "BOY_22", "SELECT DocNum, U_BOY_DESC, U_BOY_ACTIVE, U_BOY_DEFAULT FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = " + selectedConfiguration);
                // Pressing item 1 saves the selection.
                client.Do("press " + form.UniqueID + " 1");
            }

            Seed.Menu(_host.Module, "7176", invoice);

            // The partner's selected configuration wins over the default one, so only the selected
            // file is written.
            Assert.True(File.Exists(folder.Replace('\\', '/') + "/selected.pdf"));
            Assert.False(File.Exists(folder.Replace('\\', '/') + "/default.pdf"));
        }
    }
}
