/*
 * Runs the recurring invoice wizard against templates inserted straight into the template tables.
 * Each test inserts its own due templates and opens the wizard for a day of March 2025. It then
 * presses the wizard's buttons through the module's handlers and checks invoices, drafts and the
 * history table by SQL. The tests cover a preview followed by one invoice and a repeat run as a
 * draft, a run where one template's customer is refused so nothing is kept, and a day that April
 * does not have.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace RecurringInvoices.Tests
{
    /// <summary>The invoice wizard (menu BOY_ABON_FAK): preview, invoices or drafts, the error list.</summary>
    public class WizardTests : HostTest
    {
        public WizardTests(StartedHost host) : base(host)
        {
        }

        /// <summary>An active template billed in March on the given day, with one line of two service plans at 40.</summary>
        private static void AddTemplate(int docEntry, string cardCode, int day)
        {
            // The header total 80 is the line's 2 × 40, and U_BOY_KOM "Template n" ends up as the
            // invoice comment that the tests search by.
            Query("INSERT INTO [@BOY_ABON] (DocEntry, DocNum, U_BOY_FP, U_BOY_FPN, U_BOY_DAG, U_BOY_MAR, U_BOY_AKT, U_BOY_TOT, U_BOY_DIS, U_BOY_KOM, U_BOY_CUSR, U_BOY_CUR) " +
                  "VALUES (" + docEntry + ", " + docEntry + ", '" + cardCode + "', 'Customer " + cardCode + "', " + day + ", 'Y', 'Y', 80, 0, 'Template " + docEntry + "', '', '')");
            // The description's [Year] is filled in with the run's year, so "Plan [Year]" arrives
            // on the invoice as "Plan 2025".
            Query("INSERT INTO [@BOY_ABON_LINES] (DocEntry, LineId, U_BOY_ART, U_BOY_DESC, U_BOY_AMO, U_BOY_PRI, U_BOY_DIS, U_BOY_CUR, U_BOY_UPDA) VALUES (" + docEntry + ", 1, 'S1', 'Plan [Year]', 2, 40, 0, 'EUR', 'N')");
        }

        /// <summary>Opens the wizard for a day of March 2025, without document printing afterwards.</summary>
        private B1Form OpenWizard(int day)
        {
            Menu(View.InvoiceWizardForm.FormType);
            var form = Last(View.InvoiceWizardForm.FormType);
            // Year, month and day go in as text; the invoice date 2025-03-07 asserted below is
            // built from them.
            form.UserDatasources["BOY_25"].ValueAsString = "2025";
            form.UserDatasources["BOY_26"].ValueAsString = "03";
            form.UserDatasources["BOY_7d"].ValueAsString = day.ToString();
            form.UserDatasources["BOY_10d"].ValueAsString = "N";
            form.UserDatasources["BOY_23"].ValueAsString = "N";
            return form;
        }

        [Fact]
        public void The_due_template_is_previewed_then_invoiced_once_and_again_as_a_draft()
        {
            AddTemplate(700, "C100", 7);
            var form = OpenWizard(7);

            Press(form, "BOY_29");
            var preview = form.DataTables["BOY_27"];
            Assert.Equal(1, preview.Rows.Count);
            // The preview row's BOY_2 holds the due template's DocEntry.
            Assert.Equal("700", preview.GetValueAsString("BOY_2", 0));

            Press(form, "BOY_5");
            Assert.Equal("Invoicing wizard complete", App.MessageBoxTexts.Last());
            var invoice = Query("SELECT T0.DocEntry, T0.CardCode, T0.DocDate, T1.Dscription, T1.Quantity FROM OINV T0 JOIN INV1 T1 ON T1.DocEntry = T0.DocEntry WHERE T0.Comments = 'Template 700'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("C100", invoice["CardCode"]);
            Assert.Equal(new DateTime(2025, 3, 7), Convert.ToDateTime(invoice["DocDate"]));
            Assert.Equal("Plan 2025", invoice["Dscription"]);
            // The history row links template 700 (U_BOY_BE) to the new invoice (U_BOY_TE) with the
            // draft flag "N".
            Assert.Equal("N", Query("SELECT U_BOY_DRF FROM [@BOY_ABON_HIST] WHERE U_BOY_BE = 700 AND U_BOY_TE = " + invoice["DocEntry"]).Rows[0][0]);

            // Already invoiced on that date: only included again when asked, here as a draft.
            Press(form, "BOY_29");
            // Template 700 now has a history row for this date, so the preview comes back empty.
            Assert.Equal(0, preview.Rows.Count);
            form.UserDatasources["BOY_18"].ValueAsString = "Y";
            form.UserDatasources["BOY_23"].ValueAsString = "Y";
            Press(form, "BOY_24");
            Press(form, "BOY_5");

            Assert.Equal("Invoicing wizard complete saved as draft", App.MessageBoxTexts.Last());
            var draft = Query("SELECT DocEntry, ObjType FROM ODRF WHERE Comments = 'Template 700'").Rows.Cast<System.Data.DataRow>().Single();
            // Object type 13 in ODRF marks the draft as an A/R invoice draft.
            Assert.Equal("13", Convert.ToString(draft["ObjType"]));
            Assert.Equal(1, Query("SELECT 1 FROM [@BOY_ABON_HIST] WHERE U_BOY_BE = 700 AND U_BOY_DRF = 'Y' AND U_BOY_DRTT = " + draft["DocEntry"]).Rows.Count);
            // The draft run adds no second invoice.
            Assert.Equal(1, Query("SELECT 1 FROM OINV WHERE Comments = 'Template 700'").Rows.Count);
        }

        [Fact]
        public void A_template_the_company_refuses_is_listed_and_no_invoice_of_the_run_is_kept()
        {
            AddTemplate(710, "C100", 8);
            // Both templates fall due on day 8, but 711 uses the customer code GONE, which the
            // company refuses.
            AddTemplate(711, "GONE", 8);
            var form = OpenWizard(8);

            Press(form, "BOY_5");

            // The errors appear in a separate BOY_FAK_FEJL form, and only template 711 is listed.
            var errors = Last("BOY_FAK_FEJL").DataTables["BOY_FEJL"];
            Assert.Equal(1, errors.Rows.Count);
            Assert.Equal("711", errors.GetValueAsString("DocEntry", 0));
            Assert.Contains("GONE", errors.GetValueAsString("Description", 0));
            // Template 710 had a valid customer, yet neither its invoice nor a history row remains
            // after the run.
            Assert.Equal(0, Query("SELECT 1 FROM OINV WHERE Comments IN ('Template 710', 'Template 711')").Rows.Count);
            Assert.Equal(0, Query("SELECT 1 FROM [@BOY_ABON_HIST] WHERE U_BOY_BE IN (710, 711)").Rows.Count);
        }

        [Fact]
        public void A_day_the_month_does_not_have_is_refused()
        {
            var form = OpenWizard(31);
            // The month is changed to 04 after the wizard opens, so day 31 no longer exists and
            // the before pass of BOY_5 is refused.
            form.UserDatasources["BOY_26"].ValueAsString = "04";

            Assert.False(Press(form, "BOY_5"));
            Assert.Equal("Chosen invoice day is invalid", App.StatusBarTexts.Last());
        }
    }
}
