/*
 * Pairs a customer-profile reference with a credit-card reference for a card-information lookup.
 * The setters are private, so both unchecked values are fixed once the constructor assigns them.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayCreditCardInformationRequest
    {
        public string CustomerProfileTransactionReference { get; private set; }
        public string CreditCardTransactionReference { get; private set; }

        public GatewayCreditCardInformationRequest(string customerProfileTransactionReference,
                                                   string creditCardTransactionReference)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
        }
    }
}
