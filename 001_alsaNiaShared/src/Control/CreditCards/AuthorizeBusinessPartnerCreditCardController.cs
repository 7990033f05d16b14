/*
 * Extends the business-partner card controller for the Authorize gateway by filling in expiration
 * dates that are missing on cached cards. Both overrides load the cards and fetch the partner's
 * gateway identifier once. For each card whose Expiration is still the DateTime default, they ask
 * the gateway for the card's information and set the returned date on the card. They then persist
 * that date to the database row matched by the card's transaction reference. A card that already
 * has a date costs no gateway call.
 */
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class AuthorizeBusinessPartnerCreditCardController : BusinessPartnerCreditCardController
    {
        private readonly IGatewayController _gatewayController;
        private readonly IBusinessPartnerController _businessPartnerController;
        private readonly IBusinessPartnerCreditCardRepositoryController _cardRepositoryController;


        public AuthorizeBusinessPartnerCreditCardController(IGatewayController gatewayController, IBusinessPartnerCreditCardRepositoryController businessPartnerCreditCardRepositoryController, IBusinessPartnerController businessPartnerController, IConfigurationController configurationController, ICreditCardDatabaseDeletedController creditCardDatabaseDeletedController, ILogController logController)
            : base(gatewayController, businessPartnerCreditCardRepositoryController, businessPartnerController, creditCardDatabaseDeletedController, logController)
        {
            _cardRepositoryController = businessPartnerCreditCardRepositoryController;
            _gatewayController = gatewayController;
            _businessPartnerController = businessPartnerController;
        }

        /// <summary>
        /// Authorize removes the expiration information from card all cards which have been added by alsaNia.
        /// This can take a while to return to the browser if we need to hit the iPN Service a lot of times to get the date.
        /// </summary>
        public override List<CreditCardDatabaseLine> GetCachedCreditCardsFromCardCode(string cardCode)
        {
            // Reads through the base class's repository property. The list entries are changed in
            // place and the same list is returned, so callers see the filled-in dates.
            var cards = BusinessPartnerCreditCardRepositoryController.GetCreditCardsFromDatabase(cardCode);
            // The identifier is fetched once, before the loop, and reused for every card request.
            var identifier = _businessPartnerController.GetGatewayBusinessPartnerIdentifier(cardCode);
            foreach (var card in cards)
            {
                // default(DateTime) equals DateTime.MinValue and marks an unknown expiration. Any
                // other value is kept as it is.
                if (card.Expiration == default (System.DateTime))
                {
                    var prediction = _gatewayController.GetCreditCardInformation(new GatewayCreditCardInformationRequest(identifier, card.TransactionReference));
                    card.Expiration = prediction.Expiration;
                    // The database row is fetched separately from the list entry. If no row
                    // matches the reference, the returned card still carries the new date but
                    // nothing is persisted.
                    var databaseCard = _cardRepositoryController.GetCardFromTransactionReference(card.TransactionReference);
                    if (databaseCard != null)
                    {
                        databaseCard.Expiration = card.Expiration;
                        _cardRepositoryController.UpdateCardInDatabase(databaseCard);
                        
                    }
                }
            }
            return cards;
        }
        /// <summary>
        /// Same expiration fill-in as GetCachedCreditCardsFromCardCode, but it starts from the base
        /// class's cached lines instead of the repository.
        /// </summary>
        public override List<CreditCardLine> GetCachedCreditCardLines(string cardCode)
        {
            var cards = base.GetCachedCreditCardLines(cardCode);
            var identifier = _businessPartnerController.GetGatewayBusinessPartnerIdentifier(cardCode);
            var returnCards = new List<CreditCardLine>();
            foreach (var card in cards)
            {   
                if (card.Expiration == default(System.DateTime))
                {
                    var prediction = _gatewayController.GetCreditCardInformation(new GatewayCreditCardInformationRequest(identifier, card.TransactionReference));
                    card.Expiration = prediction.Expiration;
                    var databaseCard = _cardRepositoryController.GetCardFromTransactionReference(card.TransactionReference);
                    if (databaseCard != null)
                    {
                        databaseCard.Expiration = card.Expiration;
                        _cardRepositoryController.UpdateCardInDatabase(databaseCard);
                    }
                }
                // Every card is added to the new list, whether or not its date was changed, so the
                // result keeps the base order and count.
                returnCards.Add(card);
            }
            return returnCards;
        }
    }
}
