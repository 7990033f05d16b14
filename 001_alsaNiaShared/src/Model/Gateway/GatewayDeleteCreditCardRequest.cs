/*
 * Identifies one stored card to delete by the customer-profile reference plus a card identifier.
 * The constructor copies both get-only strings unchanged, with no null or empty check.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayDeleteCreditCardRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string CreditCardIdentifier { get; }

        public GatewayDeleteCreditCardRequest(string customerProfileTransactionReference,
                                              string creditCardIdentifier)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardIdentifier = creditCardIdentifier;
        }
    }
}
