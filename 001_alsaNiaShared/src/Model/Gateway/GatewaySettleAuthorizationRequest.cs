/*
 * Asks the gateway to settle an earlier authorization, naming the card reference, the
 * authorization transaction, the amount and currency, order references and a due date. DocEntry
 * and ObjectType have public setters and SettleDueDate a private one; the rest are get-only. Only
 * DocEntry and ObjectType can therefore change after construction.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System;

    public class GatewaySettleAuthorizationRequest
    {
        public string CreditCardTransactionReference { get; }
        public string AuthorizationTransactionReference { get; }
        public decimal Amount { get; }
        public string CurrencyCode { get; }
        public string OrderReference { get; }
        public string GeneratedOrderReference { get; }
        /// <summary>
        /// The private setter is used only by the constructor here, so the date stays fixed after
        /// creation.
        /// </summary>
        public DateTime SettleDueDate { get; private set; }
        public int DocEntry { get; set; }
        public string ObjectType { get; set; }

        /// <summary>
        /// generatedOrderReference comes last, after objectType, not next to orderReference as in
        /// the property list.
        /// </summary>
        public GatewaySettleAuthorizationRequest(string creditCardTransactionReference,
                                                 string authorizationTransactionReference,
                                                 decimal amount,
                                                 string currencyCode,
                                                 string orderReference,
                                                 DateTime settleDueDate,
                                                 int docEntry,
                                                 string objectType,
                                                 string generatedOrderReference)
        {
            CreditCardTransactionReference = creditCardTransactionReference;
            AuthorizationTransactionReference = authorizationTransactionReference;
            Amount = amount;
            CurrencyCode = currencyCode;
            OrderReference = orderReference;
            SettleDueDate = settleDueDate;
            DocEntry = docEntry;
            ObjectType = objectType;
            GeneratedOrderReference = generatedOrderReference;
        }
    }
}
