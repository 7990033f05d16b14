/*
 * Carries the credit card transaction reference returned for an identifier lookup; the constructor
 * sets it, and it stays writable afterwards.
 */
namespace alsaNia.Shared.Model
{
    public class GatewayGetCreditCardFromWebUsingIdentifierResponse
    {
        public string CreditCardTransactionReference { get; set; }

        public GatewayGetCreditCardFromWebUsingIdentifierResponse(string creditCardTransactionReference)
        {
            CreditCardTransactionReference = creditCardTransactionReference;
        }
    }
}
