/*
 * Holds the result of adding a card: the profile and card references, card type, card number,
 * expiration, and the CVV and AVS status strings. Every property has a public setter, so values
 * set by the constructor can still be changed later.
 */
using System;

namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayAddCreditCardReponse
    {
        public string CustomerProfileTransactionReference { get; set; }
        public string CreditCardTransactionReference { get; set; }
        public string CreditCardType { get; set; }
        public string CreditCardNumber { get; set; }
        public DateTime Expiration { get; set; }
        public string CvvStatus { get; set; }
        public string AvsStatus { get; set; }

        /// <summary>
        /// Stores all seven arguments unchanged; nothing is validated or normalized.
        /// </summary>
        public GatewayAddCreditCardReponse(string customerProfileTransactionReference, string creditCardTransactionReference,
            string creditCardType, string creditCardNumber, DateTime expiration, string cvvStatus, string avsStatus)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
            CreditCardType = creditCardType;
            CreditCardNumber = creditCardNumber;
            Expiration = expiration;
            CvvStatus = cvvStatus;
            AvsStatus = avsStatus;
        }
    }
}
