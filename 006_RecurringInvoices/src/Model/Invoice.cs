/*
 * Models a recurring invoice template header, stored in the @BOY_ABON user table as declared by
 * the B1Table attribute, together with its lines. Values are set only through the internal
 * constructor; the public parameterless constructor leaves every property at its default.
 */
namespace RecurringInvoices.Model
{
    using System.Collections.Generic;

    using SBO;

    [B1Table("@BOY_ABON")]
    public class Invoice: IB1Object
    {
        public string Indicator { get; private set; }
        internal int ShippingTypeCode { get; private set; }
        internal decimal DiscountPercentage { get; private set; }
        internal string CustomerNumber { get; private set; }
        internal string CustomerName { get; private set; }
        internal int DocumentSeriesCode { get; private set; }
        internal int ContactPerson { get; private set; }
        internal string CustomerRefNumber { get; private set; }
        internal int SalesEmployee { get; private set; }
        internal string Project { get; private set; }
        internal int PaymentTerms { get; private set; }
        internal string Comments { get; private set; }
        internal List<InvoiceLine> Lines { get; private set; }

        /// <summary>
        /// Lines is stored as the same list reference that was passed in, so later changes the
        /// caller makes to that list show up here.
        /// </summary>
        internal Invoice(string cardCode, string cardName, int documentSeriesCode, int contactPerson, string customerRefNumber, int salesEmployee, string project, int paymentTerms, string comments, decimal discountPercentage, int shippingTypeCode, string indicator, List<InvoiceLine> lines)
        {
            CustomerNumber = cardCode;
            DocumentSeriesCode = documentSeriesCode;
            CustomerName = cardName;
            ContactPerson = contactPerson;
            CustomerRefNumber = customerRefNumber;
            Lines = lines;
            SalesEmployee = salesEmployee;
            Project = project;
            PaymentTerms = paymentTerms;
            Comments = comments;
            DiscountPercentage = discountPercentage;
            ShippingTypeCode = shippingTypeCode;
            Indicator = indicator;
        }

        public Invoice()
        {
            
        }

        /// <summary>
        /// Builds a blank invoice: empty strings, series and contact person 0, sales employee,
        /// payment terms and shipping type -1, zero discount, and a null Lines list, so callers
        /// must check Lines before enumerating it.
        /// </summary>
        internal static Invoice NewEmpty()
        {
            return new Invoice(string.Empty, string.Empty, 0, 0, string.Empty, -1, string.Empty, -1, string.Empty, decimal.Zero, -1, string.Empty, null);
        }
    }
}
