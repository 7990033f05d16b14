/*
 * Currency choices numbered 0 to 4; an unset value is USD.
 */
namespace alsaNia.Shared.Model
{
    public enum EwayCurrencies
    {
        USD = 0, EUR = 1, CAD = 2, AUD = 3, NZD = 4
    }
}
