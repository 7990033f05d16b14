/*
 * Pairs a document row from BatchAuthorizationsResponse with the amounts chosen for it in a batch
 * authorization: the amount and markup to authorize, what is already authorized, and the currency.
 * Values are set once in the constructor and not checked against each other.
 */
namespace alsaNia.Shared.Model
{
    public class BatchAuthorizationLine
    {

        public decimal AmountToAuthorize { get; private set; }
        public decimal MarkupToAuthorize { get; private set; }
        public decimal AmountAlreadyAuthorized { get; private set; }

        public string Currency { get; private set; }
        public BatchAuthorizationsResponse BatchLine { get; private set; }

        public BatchAuthorizationLine(decimal amountToAuthorize, decimal markupToAuthorize, decimal amountAlreadyAuthorized, string currency, BatchAuthorizationsResponse batchLine)
        {
            AmountToAuthorize = amountToAuthorize;
            MarkupToAuthorize = markupToAuthorize;
            AmountAlreadyAuthorized = amountAlreadyAuthorized;
            Currency = currency;
            BatchLine = batchLine;
        }

    }
}
