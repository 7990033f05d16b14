/*
 * Header of a settlement through an incoming payment: document identifiers, customer code,
 * currency and the card lines to settle.
 */
using System.Collections.Generic;

namespace alsaNia.Shared.Model
{
    public class SettlementForIncomingPayment
    {
        public int DocEntry { get; }
        /// <summary>
        /// Among the header fields, only DocNum has a setter.
        /// </summary>
        public int DocNum { get; set; }
        public string ObjectType { get; }
        public string CardCode { get; }
        public string Currency { get; }
        public List<SettlementForIncomingPaymentLine> CreditCardLines { get; }

        public SettlementForIncomingPayment(int docEntry, int docNum, string objectType, string cardCode, string currency)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            CardCode = cardCode;
            Currency = currency;

            // Starts empty; lines are added to this list after construction.
            CreditCardLines = new List<SettlementForIncomingPaymentLine>();
        }
    }
}
