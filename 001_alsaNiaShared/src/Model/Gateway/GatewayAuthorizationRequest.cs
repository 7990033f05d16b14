/*
 * A request to authorize an amount against a stored card, tied to an order reference, a generated
 * order reference and a document. The gateway-facing values are get-only, while DocEntry, DocNum
 * and ObjectType keep public setters and can change after construction.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayAuthorizationRequest
    {
        public string CustomerProfileTransactionReference { get; }

        public decimal Amount { get; }
        public string OrderReference { get; }
        public string CreditCardTransactionReference { get; }
        public string CurrencyCode { get; }
        public string GeneratedOrderRef { get; }
        public int DocEntry { get; set; }
        public int DocNum { get; set; }
        public string ObjectType { get; set; }

        /// <summary>
        /// Parameter order differs from property order: the document identifiers come before
        /// generatedOrderRef, which is last.
        /// </summary>
        public GatewayAuthorizationRequest(string customerProfileTransactionReference,
        decimal amount, string orderReference, string creditCardTransactionReference, string currencyCode, int docEntry, int docNum, string objectType, string generatedOrderRef)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            Amount = amount;
            OrderReference = orderReference;
            CreditCardTransactionReference = creditCardTransactionReference;
            CurrencyCode = currencyCode;
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            GeneratedOrderRef = generatedOrderRef;
        }
    }
}
