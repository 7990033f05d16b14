/*
 * Holds a business partner's card code and name, default card transaction reference, customer
 * profile reference, and the flags for card payment and one-time customer, all get-only and set in
 * the constructor. UseCreditCardRaw keeps the unparsed value beside the UseCreditCardAsPayment
 * bool; the two are taken as given and not checked to agree.
 */
namespace alsaNia.Shared.Model
{
    public class BusinessPartnerInformation
    {
        public string CardCode { get; }
        public string CardName { get; }
        public string DefaultCreditCardTransactionReference { get; }
        public bool UseCreditCardAsPayment { get; }
        public bool OneTimeCustomer { get; }
        public string UseCreditCardRaw { get; }
        public string CustomerProfileTransactionReference { get; }

        public BusinessPartnerInformation(string cardCode, string cardName, string defaultCreditCardTransactionReference, bool useCreditCardAsPayment, bool oneTimeCustomer, string useCreditCardRaw, string customerProfileTransactionReference)
        {
            CardCode = cardCode;
            CardName = cardName;
            DefaultCreditCardTransactionReference = defaultCreditCardTransactionReference;
            UseCreditCardAsPayment = useCreditCardAsPayment;
            OneTimeCustomer = oneTimeCustomer;
            UseCreditCardRaw = useCreditCardRaw;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
        }

    }
}
