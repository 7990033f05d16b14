/*
 * Bundles what one authorization request needs: the business partner, the document identity and
 * object type, the card transaction reference, currency and amounts. All values are fixed by the
 * constructor except MarkupAmount, which has a public setter; nothing is validated.
 */
namespace alsaNia.Shared.Model
{
    public class AuthorizationRequest
    {
        public string CardCode { get; private set; }
        public string CardName { get; private set; }

        public int DocEntry { get; private set; }

        public int DocNum { get; private set; }
        public string ObjectType { get; private set; }
        public string CreditCardTransactionReference { get; private set; }
        public string Currency { get; private set; }
        public decimal DocumentAmount { get; private set; }
        public decimal MarkupAmount { get; set; }

        public AuthorizationRequest(string cardCode, string cardName, int docEntry, int docNum, string objectType, string creditCardTransactionReference, string currency, decimal documentAmount, decimal markupAmount)
        {
            CardCode = cardCode;
            CardName = cardName;
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            CreditCardTransactionReference = creditCardTransactionReference;
            Currency = currency;
            DocumentAmount = documentAmount;
            MarkupAmount = markupAmount;
        }
    }
}
