/*
 * Requests a hosted-form token for a customer profile and a card code. Both get-only strings are
 * kept exactly as passed, including null or empty.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayHostedFormTokenRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string UniqueCustomerCardCode { get; }

        public GatewayHostedFormTokenRequest(string customerProfileTransactionReference,
                                             string uniqueCustomerCardCode)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            UniqueCustomerCardCode = uniqueCustomerCardCode;
        }
    }
}
