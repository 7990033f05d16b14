/*
 * Holds a template's header fields together with a list of InvoiceTemplateLine items. Header
 * values are fixed by the constructor, while lines are appended afterwards through AddLine, so a
 * template is built in two steps: construct it, then add each line.
 */
using System.Collections.Generic;

namespace RecurringInvoices.Model
{
    public class InvoiceTemplate
    {
        /// <summary>
        /// Indicator is the third argument but the last property; no argument is validated, and
        /// Lines starts as an empty list so AddLine never meets null.
        /// </summary>
        public InvoiceTemplate(string docEntry, int shippingTypeCode, string indicator, double discountPercentage,
                               int documentSeriesCode,
                               string currency, string customerRefNumber, int paymentTermsCode, int contactPersonCode,
                               string project,
                               int salesEmployeeCode, string comment, string cardName, string cardCode)
        {
            DocEntry = docEntry;
            ShippingTypeCode = shippingTypeCode;
            Indicator = indicator;
            DiscountPercentage = discountPercentage;
            DocumentSeriesCode = documentSeriesCode;
            Currency = currency;
            CustomerRefNumber = customerRefNumber;
            PaymentTermsCode = paymentTermsCode;
            ContactPersonCode = contactPersonCode;
            Project = project;
            SalesEmployeeCode = salesEmployeeCode;
            Comment = comment;
            CardName = cardName;
            CardCode = cardCode;
            Lines = new List<InvoiceTemplateLine>();
        }

        public string DocEntry { get; private set; }
        public int ShippingTypeCode { get; private set; }
        public double DiscountPercentage { get; private set; }
        public int DocumentSeriesCode { get; private set; }
        public string Currency { get; private set; }
        public string CustomerRefNumber { get; private set; }
        public int PaymentTermsCode { get; private set; }
        public int ContactPersonCode { get; private set; }
        public string Project { get; private set; }
        public int SalesEmployeeCode { get; private set; }
        public string Comment { get; private set; }
        public string CardName { get; private set; }
        public string CardCode { get; private set; }
        public string Indicator { get; private set; }

        /// <summary>
        /// The setter is private, but the list itself is returned, so internal callers can still
        /// add or remove lines directly without going through AddLine.
        /// </summary>
        internal List<InvoiceTemplateLine> Lines { get; private set; }

        /// <summary>
        /// Appends in call order with no duplicate or null check; adding the same line twice stores
        /// it twice.
        /// </summary>
        internal void AddLine(InvoiceTemplateLine line)
        {
            Lines.Add(line);
        }
    }
}
