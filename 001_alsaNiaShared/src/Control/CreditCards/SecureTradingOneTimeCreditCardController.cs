/*
 * Stores and reads back one-time Secure Trading credit cards that belong to a single sales
 * document. To create a card, the code first asks the inherited lookup whether the document
 * already has one. It then registers the card at the gateway under a generated identifier, logs
 * the addition with a masked number, and writes a repository line. To read a card back, it
 * combines the stored record (number, type, expiry) with the holder and address data the gateway
 * returns. Editing always throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class SecureTradingOneTimeCreditCardController : OneTimeCreditCardController
    {
        /// <summary>
        /// The base class receives the same dependencies; this class also keeps its own references
        /// for use in the overrides below.
        /// </summary>
        private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;

        public SecureTradingOneTimeCreditCardController(IOneTimeCreditCardRepositoryController oneTimeCreditCardRepository,
            IGatewayController gatewayController, IConfigurationController configurationController,
            ILogController logController)
            : base(oneTimeCreditCardRepository, gatewayController, logController, configurationController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }

        public override OneTimeCreditCardAddModel GetExistingCreditCardDataForDocument(int docEntry, string objectType)
        {
            var existingRecord = GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false);

            // The gateway is searched under the stored customer profile reference, with the stored
            // card transaction reference as the only search parameter.
            var searchParameters = new List<string> { existingRecord.CreditCardTransactionReference };

            var availableCreditCards = _gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(existingRecord.CustomerProfileTransactionReference,
                  searchParameters));

            // SingleOrDefault throws InvalidOperationException if more than one returned card
            // carries the stored reference.
            var existingCard = availableCreditCards.SingleOrDefault(x => x.TransactionReference == existingRecord.CreditCardTransactionReference);

            // Either an exact match or a single returned card is accepted. For example, if the
            // gateway returns one card with a different reference, that card is used. If it
            // returns zero cards, or two cards with no match, the else branch throws.
            if ((existingCard != null) || availableCreditCards.Count == 1)
            {
                if ((existingCard == null) && availableCreditCards.Count == 1)
                {
                    existingCard = availableCreditCards.First();
                }

                // Holder name, address and email come from the gateway card, while number, type
                // and expiry come from the stored record. Security code and currency are always
                // returned empty.
                return new OneTimeCreditCardAddModel(
                    docEntry: docEntry,
                    objectType: objectType,
                    firstName: existingCard.FirstName,
                    lastName: existingCard.LastName,
                    premise: existingCard.Premise,
                    street: existingCard.Street,
                    streetNumber: existingCard.StreetNumber,
                    cityTown: existingCard.City,
                    stateCounty: existingCard.County,
                    zipCode: existingCard.ZipCode,
                    country: existingCard.Country,
                    cardNumber: existingRecord.CreditCardNumber,
                    cardType: existingRecord.CreditCardType,
                    expiryDateMonth: existingRecord.Expiration.Month,
                    expiryDateYear: existingRecord.Expiration.Year,
                    securityCode: string.Empty, //We never return a security code
                    currency: string.Empty,
                    email: existingCard.Email);
            }
            else
            {
                throw new ArgumentOutOfRangeException("Could not find existing card for document: " + docEntry + " | ObjecType " + objectType);
            }
        }

        /// <summary>
        /// The duplicate check runs before the gateway call, so no gateway card is created for a
        /// document that already has a one-time card.
        /// </summary>
        public override void CreateOnTimeCreditCardForDocument(OneTimeCreditCardAddModel add)
        {
              ///This could also happen if the document's customer is not a one time customer. In theory this should be disabled
            //everywhere else
            var existingRecordForDocument = GetOneTimeCreditCardForDocumentAndBase(add.DocEntry, add.ObjectType, false);

            if (existingRecordForDocument != null)
            {
                throw new InvalidOperationException("A one-time Card already exist for document: " + add.DocEntry + " | ObjectType: " + add.ObjectType);
            }

            // This one identifier is sent as the customer profile reference, the linked-type
            // identifier and the card identifier. The street number is always sent empty.
            var uniqueIdentifier = GenerateUniqueIdentifierForDocument(add.DocEntry, add.ObjectType);

            //We always just ad the card, we do not use a customer profile for one time credit card
            var response = _gatewayController.AddCreditCard(new GatewayAddCreditCardRequest(
                           customerProfileTransactionReference: uniqueIdentifier,
                           uniqueIdentifierForLinkedType: uniqueIdentifier,
                           identifier: uniqueIdentifier,
                           firstName: add.FirstName,
                           lastName: add.LastName,
                           premise: add.Premise,
                           street: add.Street,
                           streetNumber: string.Empty,
                           city: add.CityTown,
                           state: add.StateCounty,
                           zipCode: add.ZipCode,
                           country: add.Country,
                           cardNumber: add.CardNumber,
                           cardType: add.CardType,
                           expiryDateMonth: add.ExpiryDateMonth,
                           expiryDateYear: add.ExpiryDateYear,
                           securityCode: add.SecurityCode,
                           currencyCode: add.Currency,
                           cardnameForInformation: string.Empty,
                           email: add.Email
                           ));

            // Only the last four digits are kept: "4111111111111111" becomes "XXXX1111". A number
            // shorter than four characters makes Substring throw ArgumentOutOfRangeException.
            var cardNumber = "XXXX" + add.CardNumber.Substring(add.CardNumber.Length - 4);

            //Log the addition of the card
            var log = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardSap);
            // The pre-filled log line is given the document keys, the gateway card reference, the
            // masked number, and the one-time flag.
            log.DocEntry = add.DocEntry;
            log.ObjectType = add.ObjectType;
            log.TransactionReference = response.CreditCardTransactionReference;
            log.CustomerProfileTransactionReference = uniqueIdentifier;
            log.CardNumber = cardNumber;
            log.CardType = add.CardType;
            log.OnTimeCreditCard = true;

            // The log is saved before the repository write, so a failure while adding the line
            // leaves a log entry for a card that has no stored record.
            _logController.SaveToLog(log);

            // The response's profile reference is overwritten with the generated identifier, so
            // the stored line carries that identifier in both identifier positions.
            response.CustomerProfileTransactionReference = uniqueIdentifier;
            // Expiry is stored as the first day of the month (year 2027, month 3 gives 1 March
            // 2027); a month outside 1–12 makes the DateTime constructor throw. The gateway name
            // is read from the current configuration at save time.
            _oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardsLine(
                add.DocEntry, add.ObjectType,
                uniqueIdentifier,
                response.CustomerProfileTransactionReference,
                response.CreditCardTransactionReference, DateTime.Now,
                new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1), add.CardType, cardNumber,
                _configurationController.GetConfiguration().Gateway, false));
        }

        public override void EditOneTimeCreditCardForDocument(OneTimeCreditCardEditModel edit)
        {
            // Every call throws; one-time document cards can only be created or read here.
            throw new NotImplementedException("Secure Trading does not allow us to edit the information for the transaction");
        }
    }
}
