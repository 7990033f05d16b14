/*
 * Request data for voiding a settling transaction: the amount, the currency, a masked card number
 * and two transaction references.
 */
namespace alsaNia.Shared.Model
{
    public class GatewayVoidSettlingTransactionRequest
    {
        public decimal Amount { get; set; }

        public string Currency { get; set; }

        public string CreditCardNumberMasked { get; set; }

        /// <summary>
        /// The settlement and authorization references are get-only and fixed by the constructor,
        /// while the amount, currency and masked card number can still change afterwards.
        /// </summary>
        public string SettlementTransactionReference { get; }

        public string AuthorizationTransactionReference { get; }

        public GatewayVoidSettlingTransactionRequest(decimal amount, string currency, string creditCardNumberMasked, string settlementTransactionReference, string authorizationTransactionReference)
        {
            Amount = amount;
            Currency = currency;
            CreditCardNumberMasked = creditCardNumberMasked;
            SettlementTransactionReference = settlementTransactionReference;
            AuthorizationTransactionReference = authorizationTransactionReference;
        }
    }
}
