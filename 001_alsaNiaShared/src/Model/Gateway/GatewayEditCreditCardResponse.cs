/*
 * Returns the customer-profile and card references after an edit. Unlike most of these gateway
 * models, both properties have public setters and can be replaced after construction.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayEditCreditCardResponse
    {
        public string CustomerProfileTransactionReference { get; set; }
        public string CreditCardTransactionReference { get; set; }

        public GatewayEditCreditCardResponse(string customerProfileTransactionReference,
                                             string creditCardTransactionReference)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
        }
    }
}
