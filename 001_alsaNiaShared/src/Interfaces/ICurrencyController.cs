/*
 * Declares two string lookups: an international code for a currency code, and the currency of a
 * business partner.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ICurrencyController
    {
        string GetInternationalCurrencyCodeFromCurrencyCode(string currencyCode);
        string GetCurrencyFromBusinessPartner(string cardCode);
    }
}
