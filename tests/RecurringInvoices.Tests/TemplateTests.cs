/*
 * Drives the recurring invoice template window through the module's event handlers and checks what
 * it stores. Two tests fill a new template by hand. In the first, the save succeeds and writes the
 * header and its one line; in the second, a line with no item makes the save fail. A third test
 * adds an A/R invoice through the DI API, opens it in an invoice window and turns it into a
 * template from its right-click menu, while a service invoice is turned away. Results are read
 * back by SQL from the template tables or from the form's data sources.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace RecurringInvoices.Tests
{
    /// <summary>The invoice template window (menu BOY_ABON_SETUP).</summary>
    public class TemplateTests : HostTest
    {
        public TemplateTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void A_new_template_names_its_missing_data_and_once_complete_is_saved_with_its_line_and_total()
        {
            Menu("BOY_ABON_SETUP");
            var form = Last(View.InvoiceTemplateForm.FormType);
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);

            // Pressing OK on the empty new form is refused in the before pass, and one status text
            // names both the missing customer and the missing invoice lines.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("Following data is missing") && t.Contains("Customer") && t.Contains("Invoice lines"));

            Choose(form, "BOY_36", "BOY_42", "SELECT CardCode, CardName FROM OCRD WHERE CardCode = 'C100'");
            Press(form, "BOY_12");
            Choose(form, "BOY_46", "BOY_43", "SELECT ItemCode, ItemName, DfltWH, VatGourpSa FROM OITM WHERE ItemCode = 'S1'", "BOY_46b", 1);
            ((Matrix)App.Forms.Item(form.UniqueID).Items.Item("BOY_46").Specific).Columns.Item("BOY_46d").SetText(1, "3");
            // Sends the validate event for the cell just set to 3 in row 1 of column BOY_46d,
            // marked as changed, so the module sees the edit.
            Item(form, BoEventTypes.et_VALIDATE, "BOY_46", true, "BOY_46d", 1, true);
            form.DBDatasources["@BOY_ABON"].SetValue("U_BOY_DAG", "15");
            Press(form, "BOY_14");

            // Saving runs in this order: the before pass of OK is accepted, the record is written
            // and its new DocEntry returned, the form-data add event is raised with that entry as
            // key, and then the after pass follows.
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            var entry = ClientAdds(form, "@BOY_ABON", "@BOY_ABON_LINES");
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, "BOY_ABON", entry.ToString());
            Item(form, BoEventTypes.et_ITEM_PRESSED, "1", false);

            var header = Query("SELECT U_BOY_FP, U_BOY_FPN, U_BOY_DAG, U_BOY_JAN, U_BOY_DEC, U_BOY_TOT FROM [@BOY_ABON] WHERE DocEntry = " + entry).Rows[0];
            // The first five columns are compared as strings; the January and December flags come
            // out "Y" although the test never sets them.
            Assert.Equal(new object[] { "C100", "Nordic Water", "15", "Y", "Y" }, header.ItemArray.Take(5).Select(Convert.ToString));
            // The total 120 is the line's quantity 3 times its price 40, as the line assertions
            // below confirm.
            Assert.Equal(120m, Convert.ToDecimal(header["U_BOY_TOT"]));
            // Single fails unless exactly one line row was stored for the template.
            var line = Query("SELECT U_BOY_ART, U_BOY_AMO, U_BOY_PRI, U_BOY_CUR FROM [@BOY_ABON_LINES] WHERE DocEntry = " + entry).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("S1", line["U_BOY_ART"]);
            Assert.Equal(3m, Convert.ToDecimal(line["U_BOY_AMO"]));
            Assert.Equal(40m, Convert.ToDecimal(line["U_BOY_PRI"]));
        }

        [Fact]
        public void A_template_whose_second_line_has_no_item_is_refused()
        {
            Menu("BOY_ABON_SETUP");
            var form = Last(View.InvoiceTemplateForm.FormType);
            Choose(form, "BOY_36", "BOY_42", "SELECT CardCode, CardName FROM OCRD WHERE CardCode = 'C100'");
            Press(form, "BOY_12");
            Choose(form, "BOY_46", "BOY_43", "SELECT ItemCode, ItemName, DfltWH, VatGourpSa FROM OITM WHERE ItemCode = 'S1'", "BOY_46b", 1);
            // A second press of BOY_12 after the first line's item is chosen leaves a second row
            // with no item.
            Press(form, "BOY_12");
            form.DBDatasources["@BOY_ABON"].SetValue("U_BOY_DAG", "15");
            Press(form, "BOY_14");

            // Customer and day are both set, so only the itemless second row can make the before
            // pass of OK fail here.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("One or more lines are missing an item number"));
        }

        /// <summary>An A/R invoice for the customer with one item line, entered as the client does.</summary>
        private static int AddInvoice(string docType)
        {
            // The invoice carries two discounts, 10% on the header and 25% on its single line;
            // docType "I" gives an item invoice and any other value a service invoice.
            var invoice = (SAPbobsCOM.Documents)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInvoices);
            invoice.CardCode = "C100";
            invoice.CardName = "Nordic Water";
            invoice.DocType = docType == "I" ? SAPbobsCOM.BoDocumentTypes.dDocument_Items : SAPbobsCOM.BoDocumentTypes.dDocument_Service;
            invoice.NumAtCard = "PO-7";
            invoice.DiscountPercent = 10;
            invoice.Lines.ItemCode = "S1";
            invoice.Lines.ItemDescription = "Service plan, yearly";
            invoice.Lines.Quantity = 2;
            invoice.Lines.UnitPrice = 40;
            invoice.Lines.Currency = "EUR";
            invoice.Lines.DiscountPercent = 25;
            invoice.Lines.WarehouseCode = "01";
            // Add returns 0 on success, and GetNewObjectKey then gives the DocEntry of the invoice
            // just added, as text.
            Assert.Equal(0, invoice.Add());
            return int.Parse(SBO.DI.Connection.SboCompany.GetNewObjectKey());
        }

        /// <summary>The client's A/R invoice window (133) showing the invoice, with the items the module reads.</summary>
        private static B1Form OpenInvoice(int docEntry)
        {
            // Builds a window of type 133 by hand, with its items bound to the invoice tables.
            var form = new B1Form("A/R Invoice", "133", BoFormBorderStyle.fbs_Sizable, 600, 400, true);
            form.DBDatasources.Add("OINV");
            form.DBDatasources.Add("INV1");
            // Each "uid:field" pair is split at the colon into the item's UID and the OINV field
            // it is bound to; the combo boxes and matrix columns below follow the same pattern,
            // the columns against INV1.
            foreach (var edit in new[] { "4:CardCode", "54:CardName", "14:NumAtCard", "16:Comments", "24:DiscPrcnt", "157:Project" })
                form.EditTexts.Add(edit.Split(':')[0], string.Empty, "OINV", edit.Split(':')[1], 100);
            foreach (var combo in new[] { "3:DocType", "85:CntctCode", "20:SlpCode", "47:GroupNum", "88:Series", "121:TrnspCode", "120:Indicator" })
                form.ComboBoxes.Add(combo.Split(':')[0], true, "OINV", combo.Split(':')[1], 100);
            form.Matrixes.Add("38", 500, 200, BoMatrixSelect.ms_Auto);
            var matrix = (Matrix)Application.Current.Forms.Item(form.UniqueID).Items.Item("38").Specific;
            foreach (var column in new[] { "257:BaseRef", "1:ItemCode", "3:Dscription", "11:Quantity", "15:DiscPrcnt", "18:VatGroup", "24:WhsCode", "27:SlpCode", "30:OcrCode", "31:Project" })
                matrix.Columns.Add(column.Split(':')[0], BoFormItemTypes.it_EDIT).DataBind.SetBound(true, "INV1", column.Split(':')[1]);
            // Both data sources are filtered to the one DocEntry before the matrix is loaded from
            // INV1, and OK mode makes the window show a saved document.
            form.DBDatasources["OINV"].Query(new B1Conditions("DocEntry", docEntry.ToString()));
            form.DBDatasources["INV1"].Query(new B1Conditions("DocEntry", docEntry.ToString()));
            form.Matrixes["38"].LoadFromDataSource();
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        [Fact]
        public void A_saved_item_invoice_becomes_a_new_template_from_its_right_click_menu_but_a_service_invoice_does_not()
        {
            var invoice = OpenInvoice(AddInvoice("I"));
            // The before-action right-click on the invoice is what must add the BOY_ABON_SAVE
            // entry checked next.
            Host.Module.EventRightClick(new SBO.UI.Events.B1RightClickEvent(new ContextMenuInfo { FormUID = invoice.UniqueID, BeforeAction = true }, true), invoice);
            Assert.True(App.Menus.Exists("BOY_ABON_SAVE"));
            Menu("BOY_ABON_SAVE", invoice);

            var form = Last(View.InvoiceTemplateForm.FormType);
            Assert.Equal("C100", form.DBDatasources["@BOY_ABON"].GetValueAsString("U_BOY_FP"));
            Assert.Equal("Nordic Water", form.DBDatasources["@BOY_ABON"].GetValueAsString("U_BOY_FPN"));
            Assert.Equal("PO-7", form.DBDatasources["@BOY_ABON"].GetValueAsString("U_BOY_CUSR"));
            // The total after both discounts: 2 × 40 = 80, less the 25% line discount gives the
            // line total 60, and less the 10% header discount gives 54.
            Assert.Equal(54m, form.DBDatasources["@BOY_ABON"].GetValueAsDecimal("U_BOY_TOT"));
            var lines = form.DBDatasources["@BOY_ABON_LINES"];
            Assert.Equal(1, lines.Size);
            Assert.Equal("Service plan, yearly", lines.GetValueAsString("U_BOY_DESC", 0));
            Assert.Equal("01", lines.GetValueAsString("U_BOY_WH", 0));
            Assert.Equal(60m, lines.GetValueAsDecimal("U_BOY_TOT", 0));

            var service = OpenInvoice(AddInvoice("S"));
            // The service invoice is sent the same menu without a new right-click, and the refusal
            // arrives as a message box.
            Menu("BOY_ABON_SAVE", service);
            Assert.Equal("Service based invoices are not supported by recurring invoices", App.MessageBoxTexts.Last());
        }
    }
}
