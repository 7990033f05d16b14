/*
 * Carries the currency, amount and parent transaction reference for an account check as values
 * fixed at construction. Nothing is validated, so a null or negative input is kept unchanged.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingAccountCheckRequest
    {
        public string CurrencyCode { get; private set; }
        public decimal Amount { get; private set; }
        public string ParentTransactionReference { get; private set; }

        public SecureTradingAccountCheckRequest(string currencyCode, decimal amount, string parentTransactionReference)
        {
            CurrencyCode = currencyCode;
            Amount = amount;
            ParentTransactionReference = parentTransactionReference;
        }
    }
}
