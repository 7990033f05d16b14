/*
 * Manages one-time cards tied to a document, identified by its DocEntry and object type. Card
 * lines live in the repository, while address and contact data stay at the gateway and are fetched
 * by the line's two references. Removal always logs first, then deletes the card at the gateway,
 * and only then hard-deletes or soft-deletes the line. Derived classes supply creation and
 * editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control.CreditCards
{
    /// <summary>
    /// Reads go straight to the repository. Only GetExistingCreditCardDataForDocument combines
    /// repository and gateway data.
    /// </summary>
    public abstract class OneTimeCreditCardController : IOneTimeCreditCardController
    {
        private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepository;
        private readonly IGatewayController _gatewayController;
        private readonly ILogController _logController;
        private readonly IConfigurationController _configurationController;

        protected OneTimeCreditCardController(IOneTimeCreditCardRepositoryController oneTimeCreditCardRepository, IGatewayController gatewayController, ILogController logController, IConfigurationController configurationController)
        {
            _oneTimeCreditCardRepository = oneTimeCreditCardRepository;
            _gatewayController = gatewayController;
            _logController = logController;
            _configurationController = configurationController;
        }

        public OneTimeCreditCardsLine GetExistingFromCreditCardTransactionReference(string transactionReference)
        {
            return _oneTimeCreditCardRepository.GetExistingFromCreditCardTransactionReference(transactionReference);
        }

        public void UpdateDatabaseCreditCardLine(OneTimeCreditCardsLine card)
        {
            _oneTimeCreditCardRepository.UpdateDatabaseCreditCardLine(card);
        }

        /// <summary>
        /// The line is logged and then stored as a new line, with the current time as its creation
        /// time and the gateway taken from configuration. Fields not copied from the incoming line
        /// are not stored.
        /// </summary>
        public void AddWebOneTimeCreditCard(OneTimeCreditCardsLine add)
        {
            var logEntry = _logController.GetPreFilledLine(LogActionType.AddOneTimeCardWeb);
            logEntry.DocEntry = add.DocEntry;
            logEntry.ObjectType = add.ObjectType;
            logEntry.TransactionReference = add.CreditCardTransactionReference;
            logEntry.CustomerProfileTransactionReference = add.CustomerProfileTransactionReference;
            logEntry.CardNumber = add.CreditCardNumber;
            logEntry.CardType = add.CreditCardType;
            logEntry.OnTimeCreditCard = true;

            _logController.SaveToLog(logEntry);

            _oneTimeCreditCardRepository.AddOneTimeCard(
                new OneTimeCreditCardsLine(add.DocEntry, add.ObjectType, add.SapUniqueIdentifier,
                add.CustomerProfileTransactionReference,
                add.CreditCardTransactionReference, DateTime.Now, add.Expiration , add.CreditCardType,
    add.CreditCardNumber, _configurationController.GetConfiguration().Gateway, false));
        }

        public List<OneTimeCreditCardsLine> GetExistingOneTimeCreditCards()
        {
            return _oneTimeCreditCardRepository.GetExistingOneTimeCreditCards();
        }

        public OneTimeCreditCardsLine GetOneTimeCreditCardForDocumentAndBase(int docEntry, string objectType, bool includeDeleted = false)
        {
            return _oneTimeCreditCardRepository.GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType, includeDeleted);
        }

        /// <summary>
        /// The stored line supplies number, type and expiry, and the gateway supplies name, address
        /// and email. The two fields passed as empty strings are not filled from either source.
        /// </summary>
        public virtual OneTimeCreditCardAddModel GetExistingCreditCardDataForDocument(int docEntry, string objectType)
        {
            // The lookup skips soft-deleted lines and falls back to base documents, so the card
            // found may belong to a base document.
            var existingCard = GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType);

            var request = new GatewayGetCreditCardsForCustomerRequest(existingCard.CustomerProfileTransactionReference, new List<string> { existingCard.CreditCardTransactionReference });

            var gatewayInfo = _gatewayController.GetCreditCardsFromIdentifier(request);

            // Only the first gateway result is used. An empty result throws
            // ArgumentOutOfRangeException naming the document.
            var firstCard = gatewayInfo.FirstOrDefault();
            if (firstCard != null)
            {
                return new OneTimeCreditCardAddModel(docEntry, objectType, firstCard.FirstName, firstCard.LastName, firstCard.Premise, firstCard.Street, firstCard.StreetNumber, firstCard.City, firstCard.State, firstCard.ZipCode,
                    firstCard.Country, existingCard.CreditCardNumber, existingCard.CreditCardType, existingCard.Expiration.Month,
                    existingCard.Expiration.Year, string.Empty, string.Empty,
                    firstCard.Email);
            }
            else
                throw new ArgumentOutOfRangeException("Could not find existing card for document: " + docEntry + " | ObjecType " + objectType);
        }

        /// <summary>
        /// Derived classes decide how cards are created and edited at their gateway.
        /// </summary>
        public abstract void CreateOnTimeCreditCardForDocument(OneTimeCreditCardAddModel add);
        public abstract void EditOneTimeCreditCardForDocument(OneTimeCreditCardEditModel edit);

        /// <summary>
        /// Looked up through GetExistingFromCreditCardTransactionReference, which returns null for
        /// soft-deleted lines.
        /// </summary>
        public void RemoveOneTimeCard(string creditCardTransactionReference, bool deleteDbEntry = true)
        {
            var existingRecord = GetExistingFromCreditCardTransactionReference(creditCardTransactionReference);

            DeleteExistingRecordInternal(existingRecord, deleteDbEntry);
        }

        /// <summary>
        /// This overload uses the default lookup, so soft-deleted lines are not found, and a card
        /// on a base document can be the one removed.
        /// </summary>
        public void RemoveOneTimeCard(int docEntry, string objectType, bool deleteDbEntry = true)
        {
            var existingRecord = GetOneTimeCreditCardForDocumentAndBase(docEntry, objectType);

            DeleteExistingRecordInternal(existingRecord, deleteDbEntry);
        }

        /// <summary>
        /// The log entry is written before the gateway call. If the gateway delete throws, the
        /// repository line is left unchanged.
        /// </summary>
        private void DeleteExistingRecordInternal(OneTimeCreditCardsLine existingRecord, bool deleteDbEntry)
        {

            var logEntry = _logController.GetPreFilledLine(LogActionType.DeleteOneTimeCardSap);
            logEntry.DocEntry = existingRecord.DocEntry;
            logEntry.ObjectType = existingRecord.ObjectType;
            logEntry.CustomerProfileTransactionReference = existingRecord.CustomerProfileTransactionReference;
            logEntry.TransactionReference = existingRecord.CreditCardTransactionReference;
            // Both reference fields on the log entry get the card reference.
            logEntry.CreditCardTransactionReference = existingRecord.CreditCardTransactionReference;

            _logController.SaveToLog(logEntry);

            _gatewayController.DeleteCreditCard(new GatewayDeleteCreditCardRequest(existingRecord.CustomerProfileTransactionReference, existingRecord.CreditCardTransactionReference));

            // A hard delete removes the line. Otherwise Deleted is set and the line is updated,
            // which keeps it reachable only through lookups with includeDeleted set.
            if (deleteDbEntry)
            {
                _oneTimeCreditCardRepository.DeleteRecord(existingRecord);
            }
            else
            {
                existingRecord.Deleted = true;
                _oneTimeCreditCardRepository.UpdateDatabaseCreditCardLine(existingRecord);
            }
        }

        //When changes are made to this function, we must also change the middle bit apps version and the payment adapter version. 
        //This because we use this identifier to new the server know which SAP docuemnt to use for the values we send
        public string GenerateUniqueIdentifierForDocument(int docEntry, string objectType)
        {
            // The format and length limits are enforced by the repository.
            return _oneTimeCreditCardRepository.GenerateUniqueIdentifierForDocument(docEntry, objectType);
        }
    }
}
