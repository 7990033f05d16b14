/*
 * Input for working out how much of a document can still be authorized. It holds the document
 * entry and type, the open document total, a markup request and the expected card reference, all
 * fixed at construction.
 */
namespace alsaNia.Shared.Model
{
    public class RemainingAuthorizationRequest
    {
        public int DocEntry { get; }
        public string ObjectType { get; }
        public decimal OpenDocTotal { get; }
        public MarkupTotalRequest MarkupRequest { get; }
        public string ExpectedCreditCardTransactionReference { get; }

        public RemainingAuthorizationRequest(int docEntry, string objectType, decimal openDocTotal, MarkupTotalRequest markupRequest, string expectedCreditCardTransactionReference)
        {
            DocEntry = docEntry;
            ObjectType = objectType;
            OpenDocTotal = openDocTotal;
            MarkupRequest = markupRequest;
            ExpectedCreditCardTransactionReference = expectedCreditCardTransactionReference;
        }
    }
}
