/*
 * Declares stored-card work for a business partner. It reads cached cards in two shapes,
 * CreditCardDatabaseLine and CreditCardLine, refreshes that cache from the gateway, filters by
 * expiry, and adds, edits, deletes or saves cards entered one-time or through a browser. Many
 * calls key on a string cardCode, while the single-card lookup uses a transaction reference.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Interfaces
{
    public interface IBusinessPartnerCreditCardController
    {
        List<CreditCardDatabaseLine> GetCachedCreditCardsFromCardCode(string cardCode);
        List<CreditCardLine> GetCachedCreditCardLines(string cardCode);
        void RefreshCreditCardDataFromGateway(string cardCode);
        List<CreditCardLine> GetCachedCreditCardsThatAreNotExpiredFromCardCode(string cardCode);
        CreditCardDatabaseLine GetCreditCardFromTransactionRefence(string transactionReference);
        List<CreditCardLine> GetCachedCreditCardsWithExpirationBetweenFromCardCode(System.DateTime from, System.DateTime to, string cardCode);
        /// <summary>
        /// This is the only write call here that returns a value, a string; the other writes return
        /// nothing.
        /// </summary>
        string AddCreditCardToBusinessPartner(GatewayAddCreditCardRequest creditCardRequest);
        void DeleteCreditCard(string cardCode, string creditCardTransactionReference);
        void EditCreditCardDetails(GatewayEditCreditCardRequest gatewayEditCreditCardRequest);
        void SaveOneTimeCreditCardInformationOnBusinessPartnerForLaterUse(GatewaySaveOneTimeCreditCardOnBusinessPartner creditCard);
        void SaveCreditCardAddedUsingBrowser(GatewaySaveBrowserCreditCardOnBusinessPartner request);
        /// <summary>
        /// This overload takes GatewaySaveBrowserCreditCardOnBusinessPartnerWithBpData in place of
        /// the plain browser request type.
        /// </summary>
        void SaveCreditCardAddedUsingBrowser(GatewaySaveBrowserCreditCardOnBusinessPartnerWithBpData request);
    }
}
