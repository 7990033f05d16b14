/*
 * Wraps a single identifier string as a request object; it holds no logic.
 */
namespace alsaNia.Shared.Model
{
    public class GatewayGetCreditCardFromWebUsingIdentifierRequest
    {
        public string Identifier { get; set; }

        public GatewayGetCreditCardFromWebUsingIdentifierRequest(string identifier)
        {
            Identifier = identifier;
        }
    }
}
