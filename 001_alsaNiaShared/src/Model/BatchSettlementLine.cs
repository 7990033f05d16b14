/*
 * Holds one editable row of a batch settlement: document identity and due date, business partner,
 * card reference and name, open and authorized totals, the settled amount, currency and an
 * information text.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class BatchSettlementLine
    {
        public string ObjType { get; set; }
        public int DocEntry { get; set; }
        public int DocNum { get; set; }
        public DateTime DocDueDate { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public string CreditCardTransactionReference { get; set; }
        public string CreditCardName { get; set; }
        public decimal OpenDocTotal { get; set; }
        public string Currency { get; set; }
        public decimal AuthTotal { get; set; }
        public decimal SettledAmount { get; set; }
        public string Information { get; set; }
        /// <summary>
        /// LineNumber, SettleToday and SettleDueDate are not set by the constructor, so they start
        /// at 0 and false until assigned; nothing here keeps the two settle flags from both being
        /// true.
        /// </summary>
        public int LineNumber { get; set; }
        public bool SettleToday { get; set; }
        public bool SettleDueDate { get; set; }

        public BatchSettlementLine(string objType, int docEntry, int docNum, DateTime docDueDate, string cardCode, string cardName, string creditCardTransactionReference, string creditCardName, decimal openDocTotal, string currency, decimal authTotal, decimal settledAmount, string information)
        {
            ObjType = objType;
            DocEntry = docEntry;
            DocNum = docNum;
            DocDueDate = docDueDate;
            CardCode = cardCode;
            CardName = cardName;
            CreditCardTransactionReference = creditCardTransactionReference;
            CreditCardName = creditCardName;
            OpenDocTotal = openDocTotal;
            Currency = currency;
            AuthTotal = authTotal;
            SettledAmount = settledAmount;
            Information = information;
        }
    }
}
