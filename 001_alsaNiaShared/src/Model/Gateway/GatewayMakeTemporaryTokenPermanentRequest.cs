/*
 * A request to turn a temporary token into a permanent one, carrying the customer id, email,
 * street, street number and zip code. The setters are private, so the values are fixed once the
 * constructor has stored them.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayMakeTemporaryTokenPermanentRequest
    {
        public string TemporaryToken { get; private set; }
        public string CustomerId { get; private set; }
        public string Email { get; private set; }
        public string Street { get; private set; }
        public string StreetNumber { get; private set; }
        public string ZipCode { get; private set; }

        public GatewayMakeTemporaryTokenPermanentRequest(string temporaryToken, string customerId, string email, string street,
            string streetNumber, string zipCode)
        {
            TemporaryToken = temporaryToken;
            CustomerId = customerId;
            Email = email;
            Street = street;
            StreetNumber = streetNumber;
            ZipCode = zipCode;
        }
    }
}
