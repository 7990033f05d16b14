using alsaNia.Shared.Interfaces;

namespace alsaNia.Shared.Control.CreditCards
{
    /// <summary>
    /// Implements the interface so Moneris can be handled like the other gateways; there is no
    /// action after a transaction.
    /// </summary>
    public class MonerisAdditionalActionAfterTransactionController : IAdditionalActionAfterTransactionController
    {
        /// <summary>
        /// Currently no additional custom actions are needed
        /// </summary>
        /// <param name="transactionReference"></param>
        /// <param name="customerProfileTransactionReference"></param>
        /// <param name="creditCardTransactionReference"></param>
        /// <param name="oneTimeCustomer"></param>
        public void PerformAdditionalAction(string transactionReference, string customerProfileTransactionReference, string creditCardTransactionReference, bool oneTimeCustomer)
        {
            //No additional action
        }
    }
}
