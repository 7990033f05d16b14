/*
 * One document in an import preview, holding its keys, customer, currency, total and status as
 * values that are read-only from outside and set by the constructor.
 */
namespace alsaNia.Shared.Model
{
    public class PaymentImportPreviewLine
    {
        public int DocEntry { get; private set; }

        public int DocNum { get; private set; }

        public string ObjType { get; private set; }

        public string CardCode { get; private set; }

        public string CardName { get; private set; }

        public string Currency { get; private set; }

        public decimal DocTotal { get; private set; }

        public string DocStatus { get; private set; }

        /// <summary>
        /// RamtoolAmount alone is publicly settable, so the amount can be edited in the preview;
        /// the header's SumOfSecureTrading reads it back on each access.
        /// </summary>
        public decimal RamtoolAmount { get; set; }

        public PaymentImportPreviewLine(int docEntry, int docNum, string objType, string cardCode, string cardName, string currency, decimal docTotal, string docStatus, decimal ramtoolAmount)
        {
            this.DocEntry = docEntry;
            this.DocNum = docNum;
            this.ObjType = objType;
            this.CardCode = cardCode;
            this.CardName = cardName;
            this.Currency = currency;
            this.DocTotal = docTotal;
            this.DocStatus = docStatus;
            this.RamtoolAmount = ramtoolAmount;
        }
    }
}
