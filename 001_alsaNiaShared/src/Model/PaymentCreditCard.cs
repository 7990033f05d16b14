/*
 * An immutable description of one card entry of a payment: validity date, card number, amount, a
 * card key string, and two transaction references, one for settlement and one for reconciliation.
 * Each value is set once by the constructor and exposed through get-only properties.
 */
namespace alsaNia.Shared.Model
{
    using System;

    public class PaymentCreditCard
    {
        public DateTime CardValidUntil { get; }

        public string CreditCardNumber { get; }

        public decimal Amount { get; }

        /// <summary>
        /// The key is held as a string, so even a numeric key is carried as text; no parsing
        /// happens here.
        /// </summary>
        public string SapCreditCardKey { get; }

        public string SettlementTransactionReference { get; }

        public string ReconciliationTransactionReference { get; }

        public PaymentCreditCard(
            DateTime cardValidUntil, 
            string creditCardNumber, 
            decimal amount, 
            string sapCreditCardKey, 
            string settlementTransactionReference, 
            string reconciliationTransactionReference)
        {
            this.CardValidUntil = cardValidUntil;
            this.CreditCardNumber = creditCardNumber;
            this.Amount = amount;
            this.SapCreditCardKey = sapCreditCardKey;
            this.SettlementTransactionReference = settlementTransactionReference;
            this.ReconciliationTransactionReference = reconciliationTransactionReference;
        }
    }
}
