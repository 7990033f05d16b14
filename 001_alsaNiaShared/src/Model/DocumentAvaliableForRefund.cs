
/*
 * Data carrier for one document listed for refund: its identity, business partner, card and
 * profile references, open total and currency, plus a validation-error flag and free text.
 */
namespace alsaNia.Shared.Model
{
    public class DocumentAvaliableForRefund
    {
        /// <summary>
        /// The private setter means only the constructor fixes this flag, while every other
        /// property stays writable after construction.
        /// </summary>
        public bool ErrorDuringValidation { get; private set; }

        public string ObjectType { get; set; }

        public int DocEntry { get; set; }

        public int DocNum { get; set; }

        public string CardCode { get; set; }

        public string CustomerProfileTransactionReference { get; set; }

        public string CardName { get; set; }

        public string CreditCardTransactionReference { get; set; }

        /// <summary>
        /// The amount is stored as given; only the separate Currency string says which currency it
        /// is in.
        /// </summary>
        public decimal OpenDocTotal { get; set; }

        public string Currency { get; set; }

        public string Information { get; set; }

        /// <summary>
        /// Sets all eleven properties in parameter order, without validation or defaults; the two
        /// reference strings sit apart in the list, so callers must keep them in this order.
        /// </summary>
        public DocumentAvaliableForRefund(bool errorDuringValidation, string objectType, int docEntry, int docNum, string cardCode, string customerProfileTransactionReference, string cardName, string creditCardTransactionReference, decimal openDocTotal, string currency, string information)
        {
            ErrorDuringValidation = errorDuringValidation;
            ObjectType = objectType;
            DocEntry = docEntry;
            DocNum = docNum;
            CardCode = cardCode;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CardName = cardName;
            CreditCardTransactionReference = creditCardTransactionReference;
            OpenDocTotal = openDocTotal;
            Currency = currency;
            Information = information;
        }
    }
}
