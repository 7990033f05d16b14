/*
 * Holds seven on/off settings fixed at construction; each property has a private setter, so
 * outside code can only read a Configuration and must build a new one to change a setting.
 */
namespace RecurringInvoices.Model
{
    public class Configuration
    {
        /// <summary>
        /// All seven parameters are bool and positional, so passing two of them in swapped order
        /// still compiles; match the order shown here.
        /// </summary>
        public Configuration(bool alternativeInvoiceDate, bool openDocumentPrint, bool saveAsDraft,
                             bool updateLineDescription, bool updatePriceAndCurrency, bool updateSalesEmployee,
                             bool updateVatGroup)
        {
            AlternativeInvoiceDate = alternativeInvoiceDate;
            OpenDocumentPrint = openDocumentPrint;
            SaveAsDraft = saveAsDraft;
            UpdateLineDescription = updateLineDescription;
            UpdatePriceAndCurrency = updatePriceAndCurrency;
            UpdateSalesEmployee = updateSalesEmployee;
            UpdateVatGroup = updateVatGroup;
        }

        public bool AlternativeInvoiceDate { get; private set; }

        public bool OpenDocumentPrint { get; private set; }
        public bool SaveAsDraft { get; private set; }

        public bool UpdateLineDescription { get; private set; }
        public bool UpdatePriceAndCurrency { get; private set; }
        public bool UpdateSalesEmployee { get; private set; }
        public bool UpdateVatGroup { get; private set; }
    }
}
