/*
 * Immutable input for adding a one-time card against a document, identified by DocEntry and
 * ObjectType rather than by a CardCode. Besides the card and holder fields, it splits the address
 * into finer parts, with StreetNumber, CityTown and StateCounty, and adds Currency and Email. All
 * properties are get-only and are filled once by the constructor.
 */
namespace alsaNia.Shared.Model
{
    public class OneTimeCreditCardAddModel
    {
        /// <summary>
        /// DocEntry and ObjectType together name the document; a DocEntry of zero is stored like
        /// any other value.
        /// </summary>
        public int DocEntry { get; }

        public string ObjectType { get; }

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
        /// Month and year are separate integers with no range check here.
        /// </summary>
        public int ExpiryDateMonth { get; }

        public int ExpiryDateYear { get; }

        public string SecurityCode { get; }

        public string Currency { get; }

        public string Email { get; }

        /// <summary>
        /// Copies the eighteen arguments unchanged. Many neighbouring parameters are strings, such
        /// as Street, StreetNumber and CityTown, so a positional call with two of them swapped
        /// still compiles and silently stores values in the wrong properties.
        /// </summary>
        public OneTimeCreditCardAddModel(
            int docEntry, 
            string objectType, 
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
            this.DocEntry = docEntry;
            this.ObjectType = objectType;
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
