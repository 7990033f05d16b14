/*
 * Declares the lifecycle of one-time credit cards tied to documents: creating, editing, reading,
 * removing and updating card rows, generating a per-document identifier, and adding cards entered
 * on the web. Lookups work either by document entry and object type or by the card's transaction
 * reference.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;
using SBO.DataAccess;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardController
    {
        void CreateOnTimeCreditCardForDocument(OneTimeCreditCardAddModel add);
        /// <summary>
        /// When called through this interface, includeDeleted defaults to false whatever default
        /// the implementing class declares.
        /// </summary>
        OneTimeCreditCardsLine GetOneTimeCreditCardForDocumentAndBase(int docEntry, string objectType, bool includeDeleted = false);
        OneTimeCreditCardAddModel GetExistingCreditCardDataForDocument(int docEntry, string objectType);
        void RemoveOneTimeCard(string creditCardTransactionReference, bool deleteDbEntry = true);
        /// <summary>
        /// Calls through this interface default deleteDbEntry to true, as in the reference-based
        /// overload.
        /// </summary>
        void RemoveOneTimeCard(int docEntry, string objectType, bool deleteDbEntry = true);
        OneTimeCreditCardsLine GetExistingFromCreditCardTransactionReference(string transactionReference);
        void UpdateDatabaseCreditCardLine(OneTimeCreditCardsLine card);
        string GenerateUniqueIdentifierForDocument(int docEntry, string objectType);
        List<OneTimeCreditCardsLine> GetExistingOneTimeCreditCards();
        void AddWebOneTimeCreditCard(OneTimeCreditCardsLine add);
        void EditOneTimeCreditCardForDocument(OneTimeCreditCardEditModel oneTimeCreditCardEditModel);
    }
}
