/*
 * Groups the inputs for a markup total: the markup type, value and currency, plus the document
 * total and its currency. All are set once by the constructor and are read-only from outside
 * through private setters, and no conversion between the two currencies happens here.
 */
namespace alsaNia.Shared.Model
{
    public class MarkupTotalRequest
    {
        public MarkupType MarkupType { get; private set; }

        public string MarkupCurrency { get; private set; }

        public decimal MarkupValue { get; private set; }

        public string DocumentCurrency { get; private set; }

        public decimal DocumentTotal { get; private set; }

        public MarkupTotalRequest(MarkupType markupType, string markupCurrency, decimal markupValue, string documentCurrency, decimal documentTotal)
        {
            this.MarkupType = markupType;
            this.MarkupCurrency = markupCurrency;
            this.MarkupValue = markupValue;
            this.DocumentCurrency = documentCurrency;
            this.DocumentTotal = documentTotal;
        }
    }
}
