/*
 * Header of a refund through an outgoing payment: document entry, number and type, card code and
 * currency, plus the card lines to refund.
 */
using System.Collections.Generic;

namespace alsaNia.Shared.Model
{
    public class RefundForOutgoingPayment
    {
        public int DocEntry { get; }
        public int DocNum { get; }
        public string ObjectType { get; }
        public string CardCode { get; }
        public string Currency { get; }
        public List<RefundForOutgoingPaymentLine> CreditCardLines { get; }

        public RefundForOutgoingPayment(int docEntry, int docNum, string objectType, string cardCode, string currency)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            CardCode = cardCode;
            Currency = currency;

            // The list starts empty; the property is get-only, but the list itself accepts added
            // lines.
            CreditCardLines = new List<RefundForOutgoingPaymentLine>();
        }
    }
}
