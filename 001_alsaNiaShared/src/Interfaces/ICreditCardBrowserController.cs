/*
 * Declares three ways to get a CreditCardsFromLinkResponse: for a card code, for a document
 * together with a currency, or for an incoming payment given only a currency.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ICreditCardBrowserController
    {
        CreditCardsFromLinkResponse GetAddCreditCardLink(string cardCode);
        CreditCardsFromLinkResponse GetAddOneTimeCreditCardLink(int docEntry, string objectType, string currency);
        CreditCardsFromLinkResponse GetAddOneTimeCreditCardIncomingPaymentLink(string currency);
    }
}
