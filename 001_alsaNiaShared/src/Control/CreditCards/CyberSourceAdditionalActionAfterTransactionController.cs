/*
 * Supplies this gateway's after-transaction step, which takes the transaction and card references
 * and does nothing with them.
 */
namespace alsaNia.Shared.Control.CreditCards
{
	using alsaNia.Shared.Interfaces;

	public class CyberSourceAdditionalActionAfterTransactionController : IAdditionalActionAfterTransactionController
	{
		public void PerformAdditionalAction(string transactionReference, string customerProfileTransactionReference, string creditCardTransactionReference, bool oneTimeCustomer)
		{
			// Intentionally left blank
		}
	}
}
