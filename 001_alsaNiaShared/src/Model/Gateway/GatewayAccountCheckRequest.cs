/*
 * A request carrying a customer profile reference, a card reference, a currency code and an
 * amount. The setters are private, so the values are fixed once the constructor runs.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayAccountCheckRequest
    {
        public string CustomerProfileTransactionReference { get; private set; }
        public string CreditCardTransactionReference { get; private set; }
        public string CurrencyCode { get; private set; }
        public decimal Amount { get; private set; }

        /// <summary>
        /// Arguments are stored as given, with no null, empty or range checks.
        /// </summary>
        public GatewayAccountCheckRequest(string customerProfileTransactionReference, string creditCardTransactionReference, string currencyCode, decimal amount)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
            CurrencyCode = currencyCode;
            Amount = amount;
        }
    }
}
