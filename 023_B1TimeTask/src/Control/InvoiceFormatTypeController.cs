/*
 * Builds the key/label pairs for the billing format choice: each key is a BillingFormatType's
 * integer value as text, and each value is its translated label.
 */
namespace B1TimeTask.Control
{
    using System.Collections.Generic;

    using B1TimeTask.LRF;
    using B1TimeTask.Model;

    public static class InvoiceFormatTypeController
    {
        public static Dictionary<string, string> GetInvoiceFormatTypesAsValidValues()
        {
            return new Dictionary<string, string>
                {
                    { ((int)BillingFormatType.Specification).ToString(), Translation.Specification },
                    { ((int)BillingFormatType.Summarized).ToString(), Translation.Summarized }
                };
        }
    }
}
