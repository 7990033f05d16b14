/*
 * Gathers what is needed to store a card: card number, expiry, security code, currency, active
 * flag, card type, the cardholder's name parts, billing address, email, phone and a custom
 * reference. The constructor takes each value as a positional argument and copies it into the
 * matching property.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingCardStoreRequest
    {
        /// <summary>
        /// TransactionReference is the only property with a public setter, so it can be filled in
        /// or replaced after construction while the other values stay fixed.
        /// </summary>
        public string TransactionReference { get; set; }
        public string CardNumber { get; private set; }
        /// <summary>
        /// ExpirationDate and SecurityCode are kept as strings exactly as passed, with no format
        /// check.
        /// </summary>
        public string ExpirationDate { get; private set; }
        public string SecurityCode { get; private set; }
        public string CurrencyCode { get; private set; }
        public bool CreditCardActive { get; private set; }
        public string CardType { get; private set; }
        public string PrefixName { get; private set; }
        public string FirstName { get; private set; }
        public string MiddleName { get; private set; }
        public string LastName { get; private set; }
        public string SuffixName { get; private set; }
        public string Premise { get; private set; }
        public string Street { get; private set; }
        public string City { get; private set; }
        public string County { get; private set; }
        public string Country { get; private set; }
        public string ZipCode { get; private set; }
        public string Email { get; private set; }
        public string PhoneNumber { get; private set; }
        public PhoneType PhoneType { get; private set; }
        public string CustomReference { get; private set; }

        /// <summary>
        /// With twenty-two parameters, most of them strings, two swapped arguments still compile.
        /// Argument order is therefore the only thing tying each value to its property.
        /// </summary>
        public SecureTradingCardStoreRequest(string transactionReference, string cardNumber, string expirationDate,
            string securityCode, string currencyCode, bool creditCardActive, string cardType, string prefixName,
            string firstName, string middleName, string lastName, string suffixName, string premise, string street,
            string city, string county, string country, string zipCode, string email, string phoneNumber,
            PhoneType phoneType, string customReference)
        {
            TransactionReference = transactionReference;
            CardNumber = cardNumber;
            ExpirationDate = expirationDate;
            SecurityCode = securityCode;
            CurrencyCode = currencyCode;
            CreditCardActive = creditCardActive;
            CardType = cardType;
            PrefixName = prefixName;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            SuffixName = suffixName;
            Premise = premise;
            Street = street;
            City = city;
            County = county;
            Country = country;
            ZipCode = zipCode;
            Email = email;
            PhoneNumber = phoneNumber;
            this.PhoneType = phoneType;
            CustomReference = customReference;
        }
    }
}
