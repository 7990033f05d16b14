/*
 * String identifiers for the two menu entries, configuration and currency converter.
 */
namespace ExchangeRates
{
    public struct MenuItems
    {
        public const string Config = "BOY_EXCHANGE_CONFIG";
        public const string CurrencyConverter = "BOY_EXCHANGE_CONVERT";
    }
}
