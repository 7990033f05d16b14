/*
 * Handles a one-time credit card tied to a single document, where the document is identified by
 * its entry number and object type. Creating the card registers it with the gateway, reads back
 * the gateway's masked number, writes a log line and then stores a repository line holding the
 * gateway's references. Reading and editing look that stored line up again and pass its
 * customer-profile and card references back to the gateway. No street number or email is sent to
 * the gateway on add or edit, and the read model leaves its last three fields empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class EwayOneTimeCreditCardController : OneTimeCreditCardController
    {
        private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;

        public EwayOneTimeCreditCardController(IOneTimeCreditCardRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, IConfigurationController configurationController, ILogController logController) : base(oneTimeCreditCardRepository, gatewayController, logController, configurationController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }

        /// <summary>
        /// Builds a display model for the document's stored card. Name and address come from the
        /// gateway's record of that card, while number, type and expiry come from the stored line.
        /// If the gateway returns no card for the stored references, the method throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override OneTimeCreditCardAddModel GetExistingCreditCardDataForDocument(int docEntry, string objectType)
        {
            var card = GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false);

            var transactionReferences = new List<string>() {card.CreditCardTransactionReference};
            var gatewayCreditCards = _gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(card.CustomerProfileTransactionReference, transactionReferences));

            var gatewayCard = gatewayCreditCards.FirstOrDefault();

            if (gatewayCard != null)
            {
                // A stored line whose expiry was never set still holds DateTime.MinValue, which
                // would show as month 1 of year 1. In that case the expiry is fetched from the
                // gateway and written back to the line, so later reads skip this extra call.
                if (card.Expiration == DateTime.MinValue)
                {
                    var info = _gatewayController.GetCreditCardInformation(new GatewayCreditCardInformationRequest(card.CustomerProfileTransactionReference, card.CreditCardTransactionReference));

                    card.Expiration = info.Expiration;

                    UpdateDatabaseCreditCardLine(card);
                }

                return new OneTimeCreditCardAddModel(
                    docEntry,
                    objectType,
                    gatewayCard.FirstName,
                    gatewayCard.LastName,
                    gatewayCard.Premise,
                    gatewayCard.Street,
                    gatewayCard.StreetNumber,
                    gatewayCard.City,
                    gatewayCard.State,
                    gatewayCard.ZipCode,
                    gatewayCard.Country,
                    card.CreditCardNumber,
                    card.CreditCardType,
                    card.Expiration.Month,
                    card.Expiration.Year,
                    string.Empty,
                    string.Empty,
                    string.Empty);
            }

            throw new ArgumentOutOfRangeException("Could not find existing card for document: " + docEntry + " | ObjecType " + objectType);
        }

        /// <summary>
        /// Creates a one-time card using the gateway controller
        /// </summary>
        /// <param name="add">The add model - with values from the user</param>
        public override void CreateOnTimeCreditCardForDocument(OneTimeCreditCardAddModel add)
        {
            // Creation continues only when the base lookup returns null, so this check keeps at
            // most one one-time card line per document.
            var existingLineFromUserRequest = GetOneTimeCreditCardForDocumentAndBase(add.DocEntry, add.ObjectType, false);

            if (existingLineFromUserRequest != null)
            {
                throw new InvalidOperationException("A one-time Card already exist for document: " + add.DocEntry + " | ObjectType: " + add.ObjectType);
            }

            // The generated identifier fills two positions of the add request and is also stored
            // on the repository line, which ties the gateway record to this document.
            var uniqueIdentifier = GenerateUniqueIdentifierForDocument(add.DocEntry, add.ObjectType);

            var request = new GatewayAddCreditCardRequest(string.Empty, uniqueIdentifier, uniqueIdentifier, add.FirstName, add.LastName, add.Premise, add.Street, string.Empty, add.CityTown, add.StateCounty, add.ZipCode, add.Country, add.CardNumber, add.CardType, add.ExpiryDateMonth, add.ExpiryDateYear, add.SecurityCode, add.Currency, string.Empty, string.Empty);

            var response = _gatewayController.AddCreditCard(request);

            //fill out return line
            var ctr = response.CreditCardTransactionReference;
            var created = DateTime.Now;
            // The day is fixed to 1, so month 7 is stored as the first of July of the given year.
            // A month outside 1 to 12 throws from the DateTime constructor, and that happens after
            // the gateway has already accepted the card.
            var expiration = new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1); //Use 1th - just so an actual date is used

            var transactionReferences = new List<string>() {response.CreditCardTransactionReference};
            var gatewayCreditCards = _gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(response.CustomerProfileTransactionReference, transactionReferences));
            string cardNumber;
            // The masked number reported by the gateway is preferred. A mask is built locally only
            // when the lookup returns no card: a number ending 3456 becomes XXXX3456. An input
            // shorter than four characters makes Substring throw.
            if (gatewayCreditCards.Count > 0)
            {
                cardNumber = gatewayCreditCards.First().CreditCardNumber;
            }
            else
            {
                cardNumber = "XXXX" + add.CardNumber.Substring(add.CardNumber.Length - 4);
            }

            // The configured gateway type is stored on the line to record which gateway issued its
            // references.
            var gatewayType = _configurationController.GetConfiguration().Gateway;

            var logLine = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardSap);

            logLine.DocEntry = add.DocEntry;
            logLine.ObjectType = add.ObjectType;
            logLine.TransactionReference = response.CreditCardTransactionReference;
            logLine.CustomerProfileTransactionReference = response.CustomerProfileTransactionReference;
            logLine.CardNumber = cardNumber;
            logLine.CardType = add.CardType;
            logLine.OnTimeCreditCard = true;

            //8) Log things! - and hope that SAP does not fail.
            _logController.SaveToLog(logLine);

            // The card reference fills two columns of the line. This step runs after the log save,
            // so a repository failure still leaves the log entry in place.
            _oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardsLine(add.DocEntry, add.ObjectType, uniqueIdentifier, ctr, ctr, created, expiration, add.CardType, cardNumber, gatewayType, false));
        }

        public override void EditOneTimeCreditCardForDocument(OneTimeCreditCardEditModel edit)
        {
            // Only name, email, address and currency go to the gateway, with an empty street
            // number. Card number and expiry cannot be changed through this path.
            var card = GetOneTimeCreditCardForDocumentAndBase(edit.DocEntry, edit.ObjectType, false);

            var request = new GatewayEditCreditCardRequest(edit.FirstName, edit.LastName, edit.Email, edit.Premise, edit.Street, string.Empty, edit.CityTown, edit.StateCounty, edit.ZipCode, edit.Country, edit.Currency, card.CreditCardTransactionReference, card.CustomerProfileTransactionReference, string.Empty);

            _gatewayController.EditCreditCard(request);
        }
    }
}
