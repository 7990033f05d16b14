/*
 * One document line of a payment import: document entry and number, object type, customer code and
 * name, currency, and the amount to pay. All values except the amount are fixed at construction
 * through private setters.
 */
namespace alsaNia.Shared.Model
{
    public class PaymentImportLine
    {
        public int DocEntry { get; private set; }

        public int DocNum { get; private set; }

        public string ObjType { get; private set; }

        public string CardCode { get; private set; }

        public string CardName { get; private set; }

        public string Currency { get; private set; }

        /// <summary>
        /// PaymentAmount alone has a public setter, so the amount can be adjusted after the line is
        /// built while the document identity stays fixed.
        /// </summary>
        public decimal PaymentAmount { get; set; }

        public PaymentImportLine(int docEntry, int docNum, string objType, string cardCode, string cardName, string currency, decimal paymentAmount)
        {
            this.DocEntry = docEntry;
            this.DocNum = docNum;
            this.ObjType = objType;
            this.CardCode = cardCode;
            this.CardName = cardName;
            this.Currency = currency;
            this.PaymentAmount = paymentAmount;
        }
    }
}
