namespace B1TimeTask.Control
{
    using System.Collections.Generic;

    using B1TimeTask.LRF;

    /// <summary>
    /// Provides the invoice formats as valid values for a field.
    /// </summary>
    public static class InvoiceFormatTypeController
    {
        public static Dictionary<string, string> GetInvoiceFormatTypesAsValidValues()
        {
            // Keys are the enum numbers as strings, matching what the field stores.
            return new Dictionary<string, string>
                {
                    { ((int)InvoiceFormatType.Specification).ToString(), Translation.Specification },
                    { ((int)InvoiceFormatType.Summarized).ToString(), Translation.Summarized }
                };
        }
    }
}
