/*
 * An immutable bundle of the details needed to add a one-time card for a given CardCode: the
 * holder's name, billing address, card number, type, expiry and security code, plus a free-text
 * card name. Every property is get-only and is set once by the constructor, which copies each
 * argument without checks.
 */
namespace alsaNia.Shared.Model
{
    public class OneTimeCreditCardAddCreditCard
    {
        public string CardCode { get; }

        public string FirstName { get; }

        public string LastName { get; }

        public string Premise { get; }

        public string Street { get; }

        public string City { get; }

        public string State { get; }

        public string ZipCode { get; }

        public string Country { get; }

        public string CardNumber { get; }

        public string CardType { get; }

        /// <summary>
        /// Expiry is split into separate integer month and year; nothing here checks that the month
        /// lies between 1 and 12 or whether the year has two or four digits.
        /// </summary>
        public int ExpiryDateMonth { get; }

        public int ExpiryDateYear { get; }

        public string SecurityCode { get; }

        public string CardnameForInformation { get; }

        /// <summary>
        /// Assigns the fifteen arguments in declaration order; null strings and zero expiry values
        /// are stored exactly as given.
        /// </summary>
        public OneTimeCreditCardAddCreditCard(
            string cardCode, 
            string firstName, 
            string lastName, 
            string premise, 
            string street, 
            string city, 
            string state, 
            string zipCode, 
            string country, 
            string cardNumber, 
            string cardType, 
            int expiryDateMonth, 
            int expiryDateYear, 
            string securityCode, 
            string cardnameForInformation)
        {
            this.CardCode = cardCode;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Premise = premise;
            this.Street = street;
            this.City = city;
            this.State = state;
            this.ZipCode = zipCode;
            this.Country = country;
            this.CardNumber = cardNumber;
            this.CardType = cardType;
            this.ExpiryDateMonth = expiryDateMonth;
            this.ExpiryDateYear = expiryDateYear;
            this.SecurityCode = securityCode;
            this.CardnameForInformation = cardnameForInformation;
        }
    }
}
