/*
 * Immutable input for taking an incoming payment with a one-time card: the holder's name and
 * address, the card number, type, expiry and security code, plus currency and email. Unlike the
 * document add model, it has no DocEntry or ObjectType, so it names no document. Each value is set
 * once by the constructor.
 */
namespace alsaNia.Shared.Model
{
    public class OneTimeCreditCardIncomingPaymentAddModel
    {
        public string FirstName { get; }

        public string LastName { get; }

        public string Premise { get; }

        public string Street { get; }

        public string StreetNumber { get; }

        public string CityTown { get; }

        public string StateCounty { get; }

        public string ZipCode { get; }

        public string Country { get; }

        public string CardNumber { get; }

        public string CardType { get; }

        /// <summary>
        /// Month and year are kept as plain integers, and no range or format check happens here.
        /// </summary>
        public int ExpiryDateMonth { get; }

        public int ExpiryDateYear { get; }

        public string SecurityCode { get; }

        public string Currency { get; }

        public string Email { get; }

        /// <summary>
        /// Copies the sixteen arguments in declaration order without validation.
        /// </summary>
        public OneTimeCreditCardIncomingPaymentAddModel(
            string firstName, 
            string lastName, 
            string premise, 
            string street, 
            string streetNumber, 
            string cityTown, 
            string stateCounty, 
            string zipCode, 
            string country, 
            string cardNumber, 
            string cardType, 
            int expiryDateMonth, 
            int expiryDateYear, 
            string securityCode, 
            string currency, 
            string email)
        {
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Premise = premise;
            this.Street = street;
            this.StreetNumber = streetNumber;
            this.CityTown = cityTown;
            this.StateCounty = stateCounty;
            this.ZipCode = zipCode;
            this.Country = country;
            this.CardNumber = cardNumber;
            this.CardType = cardType;
            this.ExpiryDateMonth = expiryDateMonth;
            this.ExpiryDateYear = expiryDateYear;
            this.SecurityCode = securityCode;
            this.Currency = currency;
            this.Email = email;
        }
    }
}
