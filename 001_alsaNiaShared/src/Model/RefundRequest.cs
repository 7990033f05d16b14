/*
 * A request to refund against a settled document. It identifies the document, customer, currency
 * and stored card reference, and says whether the card was used once.
 */
namespace alsaNia.Shared.Model
{
    public class RefundRequest
    {
        public string CustomerProfileTransactionReference { get; set; }
        public int DocEntry { get; set; }
        /// <summary>
        /// DocNum and OneTimeCreditCard are get-only and can only be set by the constructor; every
        /// other property can be changed afterwards.
        /// </summary>
        public int DocNum { get; }
        public string ObjectType { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        /// <summary>
        /// AmountToRefund and SettledAmount are stored as given and are not compared here.
        /// </summary>
        public decimal AmountToRefund { get; set; }
        public decimal SettledAmount { get; set; }
        public string Currency { get; set; }
        public string CreditCardStoreTransactionReference { get; set; }
        public bool OneTimeCreditCard { get; }

        public RefundRequest(string customerProfileTransactionReference, int docEntry, int docNum, string objectType,
            string cardCode, string cardName, decimal amountToRefund, decimal settledAmount, string currency, 
            string creditCardStoreTransactionReference, bool oneTimeCreditCard)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            CardCode = cardCode;
            CardName = cardName;
            AmountToRefund = amountToRefund;
            SettledAmount = settledAmount;
            Currency = currency;
            CreditCardStoreTransactionReference = creditCardStoreTransactionReference;
            OneTimeCreditCard = oneTimeCreditCard;
        }
    }
}
