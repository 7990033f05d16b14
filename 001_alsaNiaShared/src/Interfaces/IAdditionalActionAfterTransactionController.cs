/*
 * Contract for an action run after a transaction, given its gateway references and the one-time
 * flag.
 */
namespace alsaNia.Shared.Interfaces
{
    public interface IAdditionalActionAfterTransactionController
    {
        void PerformAdditionalAction(string transactionReference, string customerProfileTransactionReference, string creditCardTransactionReference, bool oneTimeCustomer);
    }
}
