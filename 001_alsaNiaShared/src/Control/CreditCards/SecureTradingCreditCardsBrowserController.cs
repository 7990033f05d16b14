/*
 * Builds links to a hosted card-entry page for three cases: a business partner's card, a one-time
 * card for a document and a one-time card for an incoming payment. Each public method picks an
 * identifier and a currency and passes both to GetLink. GetLink asks the gateway for a hosted-form
 * token and appends the currency's international code to the returned payment URL. The identifier
 * is returned with the link, so the caller can look up the entered card by it later.
 */
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    /// <summary>
    /// Builds the links to SecureTrading's hosted card-entry pages. Each link carries a new
    /// identifier as its order reference; the card entered there is found again by it.
    /// </summary>
    public class SecureTradingCreditCardsBrowserController : ICreditCardBrowserController
    {
        private readonly ICurrencyController _currencyController;
        private readonly IConfigurationController _configurationController;
        private readonly IGatewayController _gatewayController;
        private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepositoryController;
        private readonly IOneTimeCreditCardIncomingPaymentRepositoryController _oneTimeCreditCardIncomingPaymentRepositoryController;

        public SecureTradingCreditCardsBrowserController(ICurrencyController currencyController,
            IConfigurationController configurationController,
            IGatewayController gatewayController,
            IOneTimeCreditCardRepositoryController oneTimeCreditCardRepositoryController,
            IOneTimeCreditCardIncomingPaymentRepositoryController oneTimeCreditCardIncomingPaymentRepositoryController)
        {
            _currencyController = currencyController;
            _configurationController = configurationController;
            _gatewayController = gatewayController;
            _oneTimeCreditCardRepositoryController = oneTimeCreditCardRepositoryController;
            _oneTimeCreditCardIncomingPaymentRepositoryController = oneTimeCreditCardIncomingPaymentRepositoryController;
        }

        public CreditCardsFromLinkResponse GetAddCreditCardLink(string cardCode)
        {
            // For a business partner, the card code itself is the identifier, and the currency is
            // the business partner's.
            return GetLink(cardCode, _currencyController.GetCurrencyFromBusinessPartner(cardCode));
        }

        public CreditCardsFromLinkResponse GetAddOneTimeCreditCardLink(int docEntry, string objectType, string currency)
        {
            // The repository generates the identifier from the document entry and type; the caller
            // supplies the currency.
            return GetLink(_oneTimeCreditCardRepositoryController.GenerateUniqueIdentifierForDocument(docEntry, objectType), currency);
        }

        public CreditCardsFromLinkResponse GetAddOneTimeCreditCardIncomingPaymentLink(string currency)
        {
            // The identifier here is tied to no document, only to the payment being entered.
            return GetLink(_oneTimeCreditCardIncomingPaymentRepositoryController.GenerateUniqueIdentifierForPayment(), currency);
        }

        private CreditCardsFromLinkResponse GetLink(string identifier, string currency)
        {
            // The same identifier fills both fields of the token request.
            GatewayHostedFormTokenResponse token = _gatewayController.GetHostedFormToken(new GatewayHostedFormTokenRequest(identifier, identifier));
            // The hosted page takes the ISO code of the currency the card is stored for.
            string link = token.PaymentUrl + "&currencyiso3a="
                          + System.Uri.EscapeDataString(_currencyController.GetInternationalCurrencyCodeFromCurrencyCode(currency) ?? string.Empty);
            // If no international code is found, the link still ends in "&currencyiso3a=" with an
            // empty value, because null becomes an empty string before escaping.
            return new CreditCardsFromLinkResponse(link, token.HostedFormToken, token.TransactionReferenceForTokenCreation, identifier);
        }
    }
}
