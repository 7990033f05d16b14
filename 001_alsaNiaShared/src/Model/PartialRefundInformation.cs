/*
 * Carries what identifies the card for a partial refund: the customer code, the customer profile
 * and stored card transaction references, and whether the customer is a one-time customer. All
 * properties have public setters, so values can change after construction.
 */
namespace alsaNia.Shared.Model
{
    public class PartialRefundInformation
    {
        public string CardCode { get; set; }

        public string CustomerProfileTransactionReference { get; set; }

        public string CreditCardStoreTransactionReference { get; set; }

        public bool OneTimeCustomer { get; set; }

        public PartialRefundInformation(
            string cardCode, 
            string customerProfileTransactionReference, 
            string creditCardStoreTransactionReference, 
            bool oneTimeCustomer)
        {
            this.CardCode = cardCode;
            this.CustomerProfileTransactionReference = customerProfileTransactionReference;
            this.CreditCardStoreTransactionReference = creditCardStoreTransactionReference;
            this.OneTimeCustomer = oneTimeCustomer;
        }
    }
}
