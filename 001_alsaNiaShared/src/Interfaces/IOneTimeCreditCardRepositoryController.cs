/*
 * Declares storage of OneTimeCreditCardsLine rows: lookup by document, optionally including
 * deleted rows, or by transaction reference, plus listing, adding, updating and deleting rows, and
 * generating a per-document identifier.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardRepositoryController
    {
        OneTimeCreditCardsLine GetOneTimeCreditCardForDocumentAndBase(int docEntry, string objectType, bool includeDeleted = false);
        void AddOneTimeCard(OneTimeCreditCardsLine line);
        /// <summary>
        /// Deletion takes the existing row object rather than a key.
        /// </summary>
        void DeleteRecord(OneTimeCreditCardsLine existingRecord);
        string GenerateUniqueIdentifierForDocument(int docEntry, string objectType);
        OneTimeCreditCardsLine GetExistingFromCreditCardTransactionReference(string transactionReference);
        List<OneTimeCreditCardsLine> GetExistingOneTimeCreditCards();
        void UpdateDatabaseCreditCardLine(OneTimeCreditCardsLine line);
    }
}
