/*
 * Describes a void of an authorized payment, naming the customer profile, card, authorization
 * transaction, amount, currency and order references. All values are fixed at construction except
 * OrderReference, which has a public setter.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayVoidTransactionRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string CreditCardTransactionReference { get; }
        public string GeneratedOrderReference { get; }
        public string AuthorizationTransactionReference { get; }
        public decimal Amount { get; }
        public string Currency { get; }
        public string OrderReference { get; set; }

        /// <summary>
        /// The parameter order is not the property order: authorizationTransactionReference comes
        /// before amount, and generatedOrderReference is last although its property is declared
        /// third.
        /// </summary>
        public GatewayVoidTransactionRequest(string customerProfileTransactionReference,
                                             string creditCardTransactionReference,
                                             string authorizationTransactionReference,
                                             decimal amount,
                                             string currency,
                                             string orderReference,
                                             string generatedOrderReference)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
            AuthorizationTransactionReference = authorizationTransactionReference;
            Amount = amount;
            Currency = currency;
            OrderReference = orderReference;
            GeneratedOrderReference = generatedOrderReference;
        }
    }
}
