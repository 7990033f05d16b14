/*
 * Currency choices numbered 0 to 3; an unset value is USD.
 */
namespace alsaNia.Shared.Model
{
    public enum AuthorizeNetCurrencies
    {
        USD = 0, EURO = 1, GBP = 2, AUD = 3
    }
}
