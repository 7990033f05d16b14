/*
 * Handles one-time credit cards attached to a document on the Authorize gateway: reading a stored
 * card back with its billing details, creating a new card profile at the gateway, and editing an
 * existing card's billing details. Each method starts from the database line the base class finds
 * for the document's DocEntry and object type. Creation registers the card with the gateway under
 * a key generated from the document, fetches the masked number, writes a log entry and finally
 * stores a line holding both gateway references. Reading and editing use those stored references
 * to address the gateway.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    public class AuthorizeOneTimeCreditCardController : OneTimeCreditCardController
    {
        private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly IConfigurationController _configurationController;
        private readonly ILogController _logController;

        public AuthorizeOneTimeCreditCardController(IOneTimeCreditCardRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, IConfigurationController configurationController, ILogController logController) 
            : base(oneTimeCreditCardRepository, gatewayController, logController, configurationController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _configurationController = configurationController;
            _logController = logController;
        }


        /// <summary>
        /// Combines billing details from the gateway with the number, type and expiration held
        /// locally, and fills a missing expiration from the gateway on the way.
        /// </summary>
        public override OneTimeCreditCardAddModel GetExistingCreditCardDataForDocument(int docEntry, string objectType)
        {
            var dbLine = GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, false);
           
            // The gateway call takes a list of card references, so the single stored reference is
            // wrapped in one. FirstOrDefault yields null when the gateway returns no card.
            var tempKey = new List<string>{dbLine.CreditCardTransactionReference};
            var cardLine = _gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(dbLine.CustomerProfileTransactionReference, tempKey))
                .FirstOrDefault();
            if (cardLine != null){
                // getting the expiration date is an extra hit since authorize.net don't return the expireation date on the card encrypted securely
                if (cardLine.Expiration == default(DateTime))
                {
                    // The test above looks at the gateway's card, not the stored line. The date
                    // fetched here is written to the stored line through
                    // UpdateDatabaseCreditCardLine before the model is built.
                    var prediction = _gatewayController.GetCreditCardInformation(new GatewayCreditCardInformationRequest(dbLine.CustomerProfileTransactionReference, dbLine.CreditCardTransactionReference));
                    dbLine.Expiration = prediction.Expiration;
                    UpdateDatabaseCreditCardLine(dbLine);
                }
                // Name, address and email come from the gateway card. Number, type and expiry
                // month and year come from the stored line. Two fields are passed as empty
                // strings.
                return new OneTimeCreditCardAddModel(docEntry, objectType, cardLine.FirstName, cardLine.LastName, cardLine.Premise, cardLine.Street, cardLine.StreetNumber, cardLine.City, cardLine.State, cardLine.ZipCode, cardLine.Country, dbLine.CreditCardNumber, dbLine.CreditCardType, dbLine.Expiration.Month, dbLine.Expiration.Year, string.Empty, string.Empty, cardLine.Email);
            }
            // Thrown when the gateway returns no card for the stored references.
            throw new ArgumentOutOfRangeException("Could not find existing card for document: "+docEntry +" | ObjecType "+objectType);
        }
        /// <summary>
        /// The database line is written last, only after the gateway registration, the
        /// masked-number lookup and the log entry have all completed.
        /// </summary>
        public override void CreateOnTimeCreditCardForDocument(OneTimeCreditCardAddModel add)
        {
            // A document may hold at most one one-time card. An existing line stops creation
            // before anything is sent to the gateway.
            var existing = GetOneTimeCreditCardForDocumentAndBase(add.DocEntry, add.ObjectType, false);
            if (existing != null)
            {
                throw new InvalidOperationException("A one-time Card already exist for document: " + add.DocEntry + " | ObjectType: " + add.ObjectType);
            }
            // The same document-based key fills two identifier arguments of the gateway request
            // and becomes the stored line's unique key.
            var uniqueKey = GenerateUniqueIdentifierForDocument(add.DocEntry, add.ObjectType);
            // The response's customer profile reference and card reference feed every later step:
            // the lookup, the log line and the stored line.
            GatewayAddCreditCardReponse resp = _gatewayController.AddCreditCard(new GatewayAddCreditCardRequest(String.Empty, uniqueKey, uniqueKey,
                                                                                        add.FirstName,
                                                                                        add.LastName,
                                                                                        add.Premise,
                                                                                        add.Street,
                                                                                        string.Empty,
                                                                                        add.CityTown,
                                                                                        add.StateCounty,
                                                                                        add.ZipCode,
                                                                                        add.Country,
                                                                                        add.CardNumber,
                                                                                        add.CardType,
                                                                                        add.ExpiryDateMonth,
                                                                                        add.ExpiryDateYear,
                                                                                        add.SecurityCode,
                                                                                        add.Currency,
                                                                                        string.Empty,
                                                                                        add.Email
                                                                            ));
            var keys = new List<string>{resp.CreditCardTransactionReference};
            // The masked card number can ONLY be returned through this iPN Method. We need it for documentation.
            var lines = _gatewayController.GetCreditCardsFromIdentifier(new GatewayGetCreditCardsForCustomerRequest(resp.CustomerProfileTransactionReference, keys));
            string cardNumber;
            // Fallback. Saving the masked data is better than no information at all
            if (lines.Count > 0){
                // The gateway's masked number is used whenever the lookup returns at least one
                // card.
                cardNumber = lines.First().CreditCardNumber;
            }
            else {
                // Otherwise only the last four characters are kept behind "XXXX", so
                // 1234567890123456 becomes XXXX3456. A number shorter than four characters makes
                // Substring throw at this point.
                cardNumber = "XXXX" + add.CardNumber.Substring(add.CardNumber.Length-4);
            }
            

            // The pre-filled log line receives the document, both gateway references, the masked
            // number, the card type and the one-time flag.
            var logLine = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardSap);
            logLine.DocEntry = add.DocEntry;
            logLine.ObjectType = add.ObjectType;

            logLine.TransactionReference = resp.CreditCardTransactionReference;
            logLine.CustomerProfileTransactionReference = resp.CustomerProfileTransactionReference;
            
            logLine.CardNumber = cardNumber;
            logLine.CardType = add.CardType;
            logLine.OnTimeCreditCard = true;
            _logController.SaveToLog(logLine);

            // Expiration is stored as day 1 of the given month and year, so month 7 becomes the
            // first day of month 7. A month outside 1–12 makes the DateTime constructor throw, in
            // which case no line is stored. The configured gateway is saved with the line.
            _oneTimeCreditCardRepository.AddOneTimeCard(new OneTimeCreditCardsLine(add.DocEntry, add.ObjectType, uniqueKey, resp.CustomerProfileTransactionReference, resp.CreditCardTransactionReference, DateTime.Now, new DateTime(add.ExpiryDateYear, add.ExpiryDateMonth, 1), add.CardType, cardNumber, _configurationController.GetConfiguration().Gateway, false));
        }

        /// <summary>
        /// Only billing details and currency are sent. The card is addressed by the references
        /// stored on the document's line, and the local line itself is not changed here.
        /// </summary>
        public override void EditOneTimeCreditCardForDocument(OneTimeCreditCardEditModel edit)
        {

            var dbLine = GetOneTimeCreditCardForDocumentAndBase(edit.DocEntry, edit.ObjectType, false);
            _gatewayController.EditCreditCard(new GatewayEditCreditCardRequest(
                   edit.FirstName,
                   edit.LastName,
                   edit.Email,
                   edit.Premise,
                   edit.Street,
                   string.Empty,
                   edit.CityTown,
                   edit.StateCounty,
                   edit.ZipCode,
                   edit.Country,
                   edit.Currency,
                   dbLine.CreditCardTransactionReference,
                   dbLine.CustomerProfileTransactionReference,
                   string.Empty
               ));
        }
    }
}
