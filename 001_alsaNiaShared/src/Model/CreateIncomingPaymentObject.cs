/*
 * Carries the inputs for one incoming payment: CardCode, DocEntry, ObjectType, total amount,
 * currency and transfer date, all fixed at construction. Only the contents of CreditCards can
 * change afterwards; the constructor starts it as an empty list for callers to fill with
 * PaymentCreditCard entries.
 */
using System;
using System.Collections.Generic;

namespace alsaNia.Shared.Model
{
    public class CreateIncomingPaymentObject
    {
        public string CardCode { get; }

        public int DocEntry { get; }

        public string ObjectType { get; }

        public decimal TotalAmount { get; }

        public string Currency { get; }

        public DateTime TransferDate { get; }

        public List<PaymentCreditCard> CreditCards { get; }

        public CreateIncomingPaymentObject(string cardCode, int docEntry, string objectType, decimal totalAmount, string currency, DateTime transferDate)
        {
            this.CardCode = cardCode;
            this.DocEntry = docEntry;
            this.ObjectType = objectType;
            this.TotalAmount = totalAmount;
            this.Currency = currency;
            this.TransferDate = transferDate;
            this.CreditCards = new List<PaymentCreditCard>();
        }        
    }
}
