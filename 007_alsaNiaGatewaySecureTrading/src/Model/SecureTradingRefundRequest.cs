/*
 * Carries the order and parent transaction references, the currency, the amount and a Cft flag for
 * a refund.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingRefundRequest
    {
        public string OrderReference { get; private set; }
        public string ParentTransactionReference { get; private set; }
        public string CurrencyCode { get; private set; }
        public decimal Amount { get; private set; }
        /// <summary>
        /// Cft is the only property with a public setter, so it can change after construction while
        /// the other values stay fixed.
        /// </summary>
        public bool Cft { get; set; }

        public SecureTradingRefundRequest(string orderReference, string parentTransactionReference, string currencyCode, decimal amount, bool cft)
        {
            OrderReference = orderReference;
            ParentTransactionReference = parentTransactionReference;
            CurrencyCode = currencyCode;
            Amount = amount;
            Cft = cft;
        }
    }
}
