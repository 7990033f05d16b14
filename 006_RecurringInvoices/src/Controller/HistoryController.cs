/*
 * Writes and queries the BOY_ABON_HIST table, which records which template produced which document
 * on which date. AddEntry stores one row per created invoice or draft. GetHistorySql builds the
 * SELECT for browsing those rows, joined to the invoice table OINV and to the template table.
 */
namespace RecurringInvoices.Controller
{
    using System;

    using SBO.DI;

    using Elderix.Utilities;

    using SBO.UI;

    using RecurringInvoices.Model;

    public static class HistoryController
    {
        private const string DateFormat = "yyyyMMdd";

        public static void AddEntry(DateTime selectedDate, InvoiceTemplate invoiceTemplate, string newDocEntry, bool saveAsDraft)
        {
            var ut = new B1UserTable("BOY_ABON_HIST");

            ut["U_BOY_DATE"].ValueAsDateTimeEx = selectedDate;
            // int.Parse throws if the template DocEntry is not numeric. For drafts U_BOY_TE is 0
            // and the new key goes to U_BOY_DRTT; for posted invoices it is the other way round.
            ut["U_BOY_BE"].ValueAsInteger = int.Parse(invoiceTemplate.DocEntry);
            ut["U_BOY_TE"].ValueAsInteger = saveAsDraft ? 0 : Convert.ToInt32(newDocEntry);                    
            ut["U_BOY_TT"].ValueAsString = "13"; // SAP invoice object type code            
            ut["U_BOY_DRF"].ValueAsString = saveAsDraft ? "Y" : "N";
            ut["U_BOY_DRTT"].ValueAsInteger = saveAsDraft ? Convert.ToInt32(newDocEntry) : 0;

            ut.AddWithAutoCode(true);

            GC.Collect();
        }

        /// <summary>
        /// A template of 0, DateTime.MinValue dates and an empty card code each turn their filter
        /// off; with both dates set, the range is inclusive through BETWEEN.
        /// </summary>
        public static string GetHistorySql(int template, DateTime from, DateTime to, string cardcode)
        {
            var where = @"WHERE 1=1 ";

            if (template != 0)
            {
                where = @"WHERE T0.U_BOY_BE = '" + template + @"' ";    
            }

            var dt = string.Empty;

            if ((from != DateTime.MinValue) && (to != DateTime.MinValue))
            {
                dt = @"AND T0.U_BOY_DATE BETWEEN '" + from.ToString(DateFormat) + @"' AND '" + to.ToString(DateFormat) + @"'";
            }
            else if ((from != DateTime.MinValue) && (to == DateTime.MinValue))
            {
                dt = @"AND T0.U_BOY_DATE >= '" + from.ToString(DateFormat) + @"' ";
            }
            else if ((from == DateTime.MinValue) && (to != DateTime.MinValue))
            {
                dt = @"AND T0.U_BOY_DATE <= '" + to.ToString(DateFormat) + @"' ";
            }


            var cc = string.Empty;

            if (cardcode != string.Empty)
            {
                cc = @"AND T1.CardCode = N'" + StringHelper.PrepareAsSqlValue(cardcode) + @"' ";
            }

            // Draft rows have U_BOY_TE set to 0, so the LEFT JOIN leaves their invoice columns
            // null, and a card code filter on T1 therefore drops them.
            return @"SELECT T0.U_BOY_DATE AS DATE, T0.U_BOY_BE AS TEMPLATE, T1.DocNum AS INVOICE, T1.DocEntry AS INVOICEENTRY, T2.U_BOY_FP AS CUSTOMER, T2.U_BOY_FPN AS CUSTOMERNAME, T1.DocTotal AS INVOICETOTAL, T0.U_BOY_DRF AS DRAFT FROM [@BOY_ABON_HIST] T0 LEFT JOIN OINV T1 ON T0.U_BOY_TE = T1.DocEntry LEFT JOIN [@BOY_ABON] T2 ON T0.U_BOY_BE = T2.DocEntry " + where + dt + cc + @" ORDER BY T0.U_BOY_DATE";
        }
    }
}
