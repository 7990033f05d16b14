/*
 * Identifies a document, its customer, profile reference and currency, with a one-time-card flag,
 * as input for a settlement intent. Every property is get-only and set by the constructor.
 */
namespace alsaNia.Shared.Model
{
    public class SettlementIntentRequest
    {
        public int DocEntry { get; }
        public int DocNum { get; }
        public string ObjectType { get; }
        public string CardCode { get; }
        public string CustomerProfileTransactionReference { get; }
        public string Currency { get; }
        public bool OneTimeCreditCardCustomer { get; }

        /// <summary>
        /// The seven positional arguments are copied as given, without checks.
        /// </summary>
        public SettlementIntentRequest(int docEntry, int docNum, string objectType, string cardCode, string customerProfileTransactionReference, string currency, bool oneTimeCreditCardCustomer)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            CardCode = cardCode;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            Currency = currency;
            OneTimeCreditCardCustomer = oneTimeCreditCardCustomer;
        }
    }
}
