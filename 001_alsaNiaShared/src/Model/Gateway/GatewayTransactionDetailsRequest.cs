/*
 * Names one transaction to look up by its reference, which is stored as given with no check.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayTransactionDetailsRequest
    {
        public string TransactionReference { get; }
        public GatewayTransactionDetailsRequest(string transactionReference)
        {
            TransactionReference = transactionReference;
        }
    }
}
