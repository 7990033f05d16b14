/*
 * Carries what is needed to add a card: profile and linked-type references, an identifier, and the
 * cardholder name. It also holds a billing address split into premise, street, street number,
 * city, state, zip and country, plus the card number, type, expiry, security code, currency and
 * email. All properties are get-only, so they can only be set through the single constructor.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayAddCreditCardRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string UniqueIdentifierForLinkedType { get; }
        public string Identifier { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Premise { get; }
        public string Street { get; }
        public string StreetNumber { get; }
        public string City { get; }
        public string State { get; }
        public string ZipCode { get; }
        public string Country { get; }
        public string CardNumber { get; }
        public string CardType { get; }
        /// <summary>
        /// Expiry month and year are separate integers taken as given, with no range check here.
        /// </summary>
        public int ExpiryDateMonth { get; }
        public int ExpiryDateYear { get; }
        public string SecurityCode { get; }
        public string CurrencyCode { get; }
        public string CardnameForInformation { get; }
        public string Email { get; }

        /// <summary>
        /// Takes twenty positional arguments, most of them strings, so two swapped string arguments
        /// still compile; named arguments make call sites easier to check.
        /// </summary>
        public GatewayAddCreditCardRequest(string customerProfileTransactionReference,
            string uniqueIdentifierForLinkedType, string identifier, string firstName, string lastName, string premise,
            string street,
            string streetNumber, string city, string state, string zipCode, string country, string cardNumber,
            string cardType,
            int expiryDateMonth, int expiryDateYear, string securityCode, string currencyCode,
            string cardnameForInformation, string email)

        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            UniqueIdentifierForLinkedType = uniqueIdentifierForLinkedType;
            Identifier = identifier;
            FirstName = firstName;
            LastName = lastName;
            Premise = premise;
            Street = street;
            StreetNumber = streetNumber;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
            CardNumber = cardNumber;
            CardType = cardType;
            ExpiryDateMonth = expiryDateMonth;
            ExpiryDateYear = expiryDateYear;
            SecurityCode = securityCode;
            CurrencyCode = currencyCode;
            CardnameForInformation = cardnameForInformation;
            Email = email;
        }

    }
}
