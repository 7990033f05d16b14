using System.Collections.Generic;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// Orders templates by customer code for grouping invoices per customer.
    /// </summary>
    internal class CompareInvoiceTemplatesByCardCode : IComparer<InvoiceTemplate>
    {
        public int Compare(InvoiceTemplate x, InvoiceTemplate y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    // If x is null and y is null, they're equal. 
                    return 0;
                }
                // A null x sorts before any non-null y; a non-null x with a null y throws, since
                // CardCode is read from y.
                return -1;
            }
            // return result from CompareTo on CardCode 
            return x.CardCode.CompareTo(y.CardCode);
        }
    }
}
