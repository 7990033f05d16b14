/*
 * After a gateway transaction, reads the card type the gateway reports for it and writes that type
 * onto the stored card record. The record is either a one-time card or a business partner's saved
 * card, depending on the caller's flag. The gateway, the mapping controller's list of known types
 * and the two card stores are injected. Exceptions raised during the lookup and update are caught
 * and written to the event log rather than rethrown.
 */
using System;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class AuthorizeAdditionalActionAfterTransactionController : IAdditionalActionAfterTransactionController
    {
        private readonly IGatewayController _gatewayController;
        private readonly IOneTimeCreditCardController _oneTimeCreditCardController;
        private readonly IBusinessPartnerCreditCardRepositoryController _businessPartnerCreditCardRepository;
        private readonly ICreditCardMappingController _creditCardMappingController;
        private readonly IEventLogController _eventLogController;

        public AuthorizeAdditionalActionAfterTransactionController(IGatewayController gatewayController, IOneTimeCreditCardController oneTimeCreditCardController, IBusinessPartnerCreditCardRepositoryController businessPartnerCreditCardRepository, ICreditCardMappingController creditCardMappingController, IEventLogController eventLogController)
        {
            _gatewayController = gatewayController;
            _oneTimeCreditCardController = oneTimeCreditCardController;
            _businessPartnerCreditCardRepository = businessPartnerCreditCardRepository;
            _creditCardMappingController = creditCardMappingController;
            _eventLogController = eventLogController;
        }

        /// <summary>
        /// transactionReference selects the gateway transaction to query.
        /// creditCardTransactionReference locates the stored card to update, and oneTimeCustomer
        /// chooses which store is searched.
        /// </summary>
        public void PerformAdditionalAction(string transactionReference, string customerProfileTransactionReference, string creditCardTransactionReference, bool oneTimeCustomer)
        {
            try
            {
                var ret = _gatewayController.GetTransactionDetails(new GatewayTransactionDetailsRequest(transactionReference));

                // A type is written only when it is non-empty and appears as a key in the
                // gateway's known-type dictionary. For example, with the Authorize list "Visa" is
                // stored, while an empty or unlisted type such as "Mastercard" leaves the card
                // untouched, because the default dictionary comparison is case-sensitive.
                if (!String.IsNullOrEmpty(ret.CardType) && _creditCardMappingController.GetGatewayCreditCardTypes().ContainsKey(ret.CardType))
                {
                    if (oneTimeCustomer)
                    {
                        // The card is read, changed in memory and written back through the same
                        // controller. A lookup that returns null fails on the assignment and lands
                        // in the catch below.
                        var oneTimeCard = _oneTimeCreditCardController.GetExistingFromCreditCardTransactionReference(creditCardTransactionReference);
                        oneTimeCard.CreditCardType = ret.CardType;
                        _oneTimeCreditCardController.UpdateDatabaseCreditCardLine(oneTimeCard);
                    }
                    else
                    {
                        // Saved business-partner cards follow the same read, modify and write-back
                        // sequence through the repository.
                        var card = _businessPartnerCreditCardRepository.GetCardFromTransactionReference(creditCardTransactionReference);
                        card.CreditCardType = ret.CardType;
                        _businessPartnerCreditCardRepository.UpdateCardInDatabase(card);
                    }
                }
                
            }
            catch (Exception e)
            {
                // The exception's full text, including its stack trace, is appended to the
                // message. Because nothing is rethrown, a failed update shows only in the event
                // log.
                _eventLogController.WriteToLog("Error during PerformAdditionalAction" + e);
            }
        }
    }
}
