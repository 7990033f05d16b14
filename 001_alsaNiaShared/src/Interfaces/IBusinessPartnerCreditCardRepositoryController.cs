/*
 * Declares database storage of credit-card rows for a card code. It covers saving, inserting,
 * updating and deleting rows, reading all rows, reading by expiry window or by transaction
 * reference, and producing the next card name.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IBusinessPartnerCreditCardRepositoryController
    {
        /// <summary>
        /// This member takes a CreditCardLine plus a cardCode, whereas insert and update take a
        /// CreditCardDatabaseLine.
        /// </summary>
        void SaveCardToDatabase(string cardCode, CreditCardLine card);
        void DeleteCard(string cardCode, string transactionReference);
        List<CreditCardDatabaseLine> GetExpirationData(System.DateTime @from, System.DateTime to, string cardCode);
        List<CreditCardDatabaseLine> GetCreditCardsFromDatabase(string cardCode);
        void InsertSingleCardToTheStore(CreditCardDatabaseLine card);
        void UpdateCardInDatabase(CreditCardDatabaseLine card);
        CreditCardDatabaseLine GetCardFromTransactionReference(string transactionReference);
        string GetNextCardName(string cardCode);
    }
}
