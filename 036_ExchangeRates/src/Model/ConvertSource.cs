/*
 * Marks which side of a conversion, from or to, something refers to.
 */
namespace ExchangeRates.Model
{
    internal enum ConvertSource
    {
        From,
        To
    }
}
