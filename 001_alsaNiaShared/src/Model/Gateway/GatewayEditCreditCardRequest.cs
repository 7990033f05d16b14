/*
 * Holds the billing details and profile identifiers for editing a stored card, all as get-only
 * strings that the constructor sets without validation. Town and County have no storage of their
 * own: they read City and State, so either name always gives the same value.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayEditCreditCardRequest
    {
        public string CustomerPaymentProfileId { get; }
        public string CustomerProfileId { get; }
        public string Identifier { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Premise { get; }
        public string Street { get; }
        public string StreetNumber { get; }
        public string City { get; }
        /// <summary>
        /// Town is computed on every read from City. Since there is no separate field and City is
        /// get-only, the constructor's city argument is the only way to set Town.
        /// </summary>
        public string Town => City;
        public string State { get; }
        /// <summary>
        /// County likewise returns State on every read, so an empty or null state shows up under
        /// both names.
        /// </summary>
        public string County => State;
        public string ZipCode { get; }
        public string Country { get; }
        public string CurrencyCode { get; }

        /// <summary>
        /// The parameter order differs from the property order: the three identifiers come last,
        /// after currencyCode. A call that follows the property list would therefore put
        /// customerPaymentProfileId into firstName.
        /// </summary>
        public GatewayEditCreditCardRequest(string firstName,
                                            string lastName,
                                            string email,
                                            string premise,
                                            string street,
                                            string streetNumber,
                                            string city,
                                            string state,
                                            string zipCode,
                                            string country,
                                            string currencyCode,
                                            string customerPaymentProfileId,
                                            string customerProfileId,
                                            string identifier)
        {
            CustomerPaymentProfileId = customerPaymentProfileId;
            CustomerProfileId = customerProfileId;
            Identifier = identifier;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Premise = premise;
            Street = street;
            StreetNumber = streetNumber;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
            CurrencyCode = currencyCode;
        }
    }
}
