/*
 * Immutable input for editing the holder and address data of a one-time card on a document, keyed
 * by DocEntry and ObjectType. It holds no card number, card type, expiry or security code, so it
 * carries only contact, address and currency values.
 */
namespace alsaNia.Shared.Model
{
    public class OneTimeCreditCardEditModel
    {
        public int DocEntry { get; }

        public string ObjectType { get; }

        public string FirstName { get; }

        public string LastName { get; }

        public string Email { get; }

        public string Premise { get; }

        public string Street { get; }

        public string StreetNumber { get; }

        public string CityTown { get; }

        public string StateCounty { get; }

        public string ZipCode { get; }

        public string Country { get; }

        public string Currency { get; }

        /// <summary>
        /// The parameter order differs from the add model: here Email comes right after the names
        /// rather than last. Positional calls copied between the two constructors would therefore
        /// shift strings into the wrong properties.
        /// </summary>
        public OneTimeCreditCardEditModel(
            int docEntry, 
            string objectType, 
            string firstName, 
            string lastName, 
            string email, 
            string premise, 
            string street, 
            string streetNumber, 
            string cityTown, 
            string stateCounty, 
            string zipCode, 
            string country, 
            string currency)
        {
            this.DocEntry = docEntry;
            this.ObjectType = objectType;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Email = email;
            this.Premise = premise;
            this.Street = street;
            this.StreetNumber = streetNumber;
            this.CityTown = cityTown;
            this.StateCounty = stateCounty;
            this.ZipCode = zipCode;
            this.Country = country;
            this.Currency = currency;
        }
    }
}
