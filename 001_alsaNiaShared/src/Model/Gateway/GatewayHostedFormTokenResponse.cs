/*
 * Returns a hosted-form token, the transaction reference under which it was created, and a payment
 * URL. The token and reference are fixed at construction, while PaymentUrl has a public setter and
 * can be overwritten afterwards.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayHostedFormTokenResponse
    {
        public string HostedFormToken { get; }
        public string TransactionReferenceForTokenCreation { get; }
        public string PaymentUrl { get; set; }

        public GatewayHostedFormTokenResponse(string hostedFormToken,
                                              string transactionReferenceForTokenCreation,
                                              string paymentUrl)
        {
            HostedFormToken = hostedFormToken;
            TransactionReferenceForTokenCreation = transactionReferenceForTokenCreation;
            PaymentUrl = paymentUrl;
        }
    }
}
