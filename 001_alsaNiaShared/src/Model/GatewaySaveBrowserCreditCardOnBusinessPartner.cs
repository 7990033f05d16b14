/*
 * Carries the data needed to store a credit card against a business partner: the partner
 * identifier, card type, number and expiry, and two gateway references. The constructor sets all
 * six properties, which stay writable, and the WithBpData subclass extends the class with partner
 * contact and address fields.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class GatewaySaveBrowserCreditCardOnBusinessPartner
    {
        public string Identifier { get; set; } // This is the business partner CardCode

        public string CreditCardType { get; set; }

        public string CreditCardNumber { get; set; }

        public DateTime CreditCardExpiration { get; set; }

        public string CreditCardTransactionReference { get; set; } // eWay US: TokenCustomerID

        public string CustomerProfileTransactionReference { get; set; } // eWay US: empty string

        /// <summary>
        /// Stores the arguments unchanged and checks none of them.
        /// </summary>
        public GatewaySaveBrowserCreditCardOnBusinessPartner(
            string identifier, 
            string creditCardType, 
            string creditCardNumber, 
            DateTime creditCardExpiration, 
            string creditCardTransactionReference, 
            string customerProfileTransactionReference)
        {
            Identifier = identifier;
            CreditCardType = creditCardType;
            CreditCardNumber = creditCardNumber;
            CreditCardExpiration = creditCardExpiration;
            CreditCardTransactionReference = creditCardTransactionReference;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
        }
    }
}
