/*
 * Declares an empty class that holds no data and has no behaviour.
 */
namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingSearchResponseLine
    {
    }
}
