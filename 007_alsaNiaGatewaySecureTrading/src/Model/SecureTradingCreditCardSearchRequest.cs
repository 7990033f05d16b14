/*
 * Carries the single identifier used to search for a stored card; it stays settable after
 * construction.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingCreditCardSearchRequest
    {
        public string Identifier { get; set; }

        public SecureTradingCreditCardSearchRequest(string identifier)
        {
            Identifier = identifier;
        }
    }
}
