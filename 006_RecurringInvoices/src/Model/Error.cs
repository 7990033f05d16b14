/*
 * Immutable record of one failure tied to a customer card and a document, with DocEntry kept as a
 * string.
 */
namespace RecurringInvoices.Model
{
    public class Error
    {
        public string CardCode { get; private set; }
        public string Description { get; private set; }
        public string DocEntry { get; private set; }
        public string CardName { get; private set; }

        /// <summary>
        /// Argument order differs from property order: description comes second.
        /// </summary>
        public Error(string cardCode, string description, string docEntry, string cardName)
        {
            CardCode = cardCode;
            Description = description;
            DocEntry = docEntry;
            CardName = cardName;
        }
    }
}
