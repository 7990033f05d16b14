/*
 * Wraps a currency code as a typed value; ToString returns that code unchanged.
 */
namespace SBO.Businesslogic
{
    public class B1Currency
    {
        public B1Currency(
            string currencyCode)
        {
            CurrencyCode = currencyCode;
        }

        public string CurrencyCode { get; private set; }

        public override string ToString()
        {
            return CurrencyCode;
        }
    }
}
