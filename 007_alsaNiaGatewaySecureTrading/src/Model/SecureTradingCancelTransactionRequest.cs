/*
 * Wraps the single transaction reference needed to cancel a transaction; the value is fixed once
 * the constructor sets it.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingCancelTransactionRequest
    {
        public SecureTradingCancelTransactionRequest(string transactionReference)
        {
            TransactionReference = transactionReference;
        }

        public string TransactionReference { get; private set; }
    }
}
