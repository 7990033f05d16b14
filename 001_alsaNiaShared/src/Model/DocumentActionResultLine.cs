/*
 * Immutable outcome of an action on one document: the constructor sets all nine get-only
 * properties once, pairing a success flag and error text with the document's identity, business
 * partner, amount and currency.
 */
namespace alsaNia.Shared.Model
{
    public class DocumentActionResultLine
    {
        public bool Success { get; }

        public string ErrorMessage { get; }

        public int DocEntry { get; }

        public string ObjectType { get; }

        public int DocNum { get; }

        public string CardCode { get; }

        public string CardName { get; }

        public decimal Amount { get; }

        public string DocumentCurrency { get; }

        /// <summary>
        /// Stores the arguments exactly as given, with no checks or defaults.
        /// </summary>
        public DocumentActionResultLine(bool success, string errorMessage, int docEntry, string objectType, int docNum, string cardCode, string cardName, decimal amount, string documentCurrency)
        {
            Success = success;
            ErrorMessage = errorMessage;
            DocEntry = docEntry;
            ObjectType = objectType;
            DocNum = docNum;
            CardCode = cardCode;
            CardName = cardName;
            Amount = amount;
            DocumentCurrency = documentCurrency;
        }
    }
}
