/*
 * Satisfies the after-transaction hook with a method that does nothing, so callers can invoke it
 * unconditionally.
 */
using alsaNia.Shared.Interfaces;

namespace alsaNia.Shared.Control.CreditCards
{
    public class SecureTradingAdditionalActionAfterTransactionController : IAdditionalActionAfterTransactionController
    {
        public void PerformAdditionalAction(string transactionReference, string customerProfileTransactionReference, string creditCardTransactionReference, bool oneTimeCustomer)
        {
        }
    }
}
