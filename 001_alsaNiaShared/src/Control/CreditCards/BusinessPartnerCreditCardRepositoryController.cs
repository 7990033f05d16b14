/*
 * Stores, reads and removes per-business-partner credit card rows in a user table through the data
 * layer instance taken from the injected data access controller. Every read goes through
 * GetFromDatabase. It turns the SQL minimum expiration back into DateTime.MinValue and drops rows
 * whose transaction reference the deleted-card controller lists. Writes that start from
 * DateTime.MinValue store the SQL minimum instead. Card lists for a partner are limited to the
 * gateway in the current configuration, and the partner's default card is flagged from business
 * partner data. Deleting records the reference as deleted before removing the row.
 */
using Elderix.Utilities.ADO;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alsaNia.Shared.Control.CreditCards
{
    public class BusinessPartnerCreditCardRepositoryController : IBusinessPartnerCreditCardRepositoryController
    {
        private readonly DataLayerInstance _dataAccessController;
        private readonly IBusinessPartnerController _businessPartnerController;
        private readonly ICreditCardDatabaseDeletedController _creditCardDatabaseDeletedController;
        private readonly IConfigurationController _configurationController;

        public BusinessPartnerCreditCardRepositoryController(IDataAccessController dataAccessController, IBusinessPartnerController businessPartnerController, IConfigurationController configurationController, ICreditCardDatabaseDeletedController creditCardDatabaseDeletedController)
        {
            _dataAccessController = dataAccessController.Instance;
            _businessPartnerController = businessPartnerController;
            _configurationController = configurationController;
            _creditCardDatabaseDeletedController = creditCardDatabaseDeletedController;
        }

        public void UpdateCardInDatabase(CreditCardDatabaseLine card)
        {
            // DateTime.MinValue lies below the range SQL datetime accepts, so the caller's object
            // is changed to the SQL minimum before saving; GetFromDatabase reverses this on read.
            if (card.Expiration == DateTime.MinValue)
            {   
                // Smallest possible Expiration date without any weirdness (-infinity)
                card.Expiration = Extensions.AsDateTime(System.Data.SqlTypes.SqlDateTime.MinValue);
            }

            _dataAccessController.UserTable.UpdateRecord(card);
        }

        public CreditCardDatabaseLine GetCardFromTransactionReference(string transactionReference)
        {
            // Unlike GetExpirationData and GetCreditCardsFromDatabase, this lookup ignores the
            // gateway; a reference already marked deleted yields null.
            var queryable = _dataAccessController.ObjectGenerator<CreditCardDatabaseLine>().Where(x => x.TransactionReference == transactionReference).AsQueryable();
            List<CreditCardDatabaseLine> cards = GetFromDatabase(queryable);
            return cards.FirstOrDefault();
        }

        public void DeleteCard(string cardCode, string transactionReference)
        {
            // Searches only the partner's cards for the current gateway that are not already
            // marked deleted.
            List<CreditCardDatabaseLine> cardsFromDatabase = GetCreditCardsFromDatabase(cardCode);

            CreditCardDatabaseLine cardToDelete = cardsFromDatabase.FirstOrDefault(x => x.TransactionReference == transactionReference);
            // The reference is marked deleted even when no matching row was found, so later reads
            // hide it either way.
            _creditCardDatabaseDeletedController.AddDeletedCreditCard(transactionReference);

            if (cardToDelete != null)
            {
                // Removes the card
                _dataAccessController.UserTable.RemoveRecord(cardToDelete);
            }
        }

        public void InsertSingleCardToTheStore(CreditCardDatabaseLine card)
        {
            // Replaces any gateway the card carried with the configured one; Expiration is saved
            // as given, without the minimum-date conversion.
            card.Gateway = _configurationController.GetConfiguration().Gateway;
            // No update, settings code manually
            _dataAccessController.UserTable.AddRecord(card, SBO.DataAccess.UserTableAddOption.SaveCodeAndName);
        }

        public void SaveCardToDatabase(string cardCode, CreditCardLine card)
        {
            // Computed before the add, so the new row is not counted; a partner with two existing
            // rows gets "Card 3".
            string nextCardName = GetNextCardName(cardCode);

            DateTime expiration = card.Expiration;
            if (expiration == DateTime.MinValue)
            {
                // Smallest possible Expiration date without any weirdness (-infinity)
                expiration = Extensions.AsDateTime(System.Data.SqlTypes.SqlDateTime.MinValue);
            }

            // No update, settings code manually
            _dataAccessController.UserTable.AddRecord(new CreditCardDatabaseLine
            {
                CardCode = cardCode,
                CreditCardName = nextCardName,
                TransactionReference = card.TransactionReference,
                Expiration = expiration,
                CreditCardType = card.CreditCardType,
                CreditCardNumber = card.CreditCardNumber,
                Gateway = _configurationController.GetConfiguration().Gateway,
                EncryptionVersion = EncryptionVersion.Version0,

                FirstName = card.FirstName,
                LastName = card.LastName,
                Premise = card.Premise,
                Street = card.Street,
                City = card.City,
                State = card.State,
                County = card.County,
                ZipCode = card.ZipCode,
                Country = card.Country,
                Email = card.Email,
                AvsStatus = card.AvsStatus,
                CvvStatus = card.CvvStatus
            }, SBO.DataAccess.UserTableAddOption.SaveCodeAndName);
        }

        /// <summary>
        /// Bounds are compared against the first day of their month, so a "to" value in month M
        /// admits only expirations up to the first of M; later days of M are excluded.
        /// </summary>
        public List<CreditCardDatabaseLine> GetExpirationData(DateTime from, DateTime to, string cardCode)
        {
            var currentGateway = _configurationController.GetConfiguration().Gateway;
            var queryable = _dataAccessController.ObjectGenerator<CreditCardDatabaseLine>().Where(x => x.Gateway == currentGateway).AsQueryable();
            if (from != DateTime.MinValue) // -infinity, skip the where clause
            {
                queryable = queryable.Where(x => x.Expiration >= new DateTime(from.Year, from.Month, 1));
            }

            if (to != DateTime.MinValue) // +infinity, skip the where clause
            {
                queryable = queryable.Where(x => x.Expiration <= new DateTime(to.Year, to.Month, 1));
            }

            // A null or empty cardCode returns matching cards of every partner.
            if (!string.IsNullOrEmpty(cardCode))
            {
                queryable = queryable.Where(x => x.CardCode == cardCode);
            }

            return GetFromDatabase(queryable);
        }

        public List<CreditCardDatabaseLine> GetCreditCardsFromDatabase(string cardCode)
        {
            var currentGateway = _configurationController.GetConfiguration().Gateway;
            var queryable = _dataAccessController.ObjectGenerator<CreditCardDatabaseLine>().Where(x => x.CardCode == cardCode && x.Gateway == currentGateway).AsQueryable();
            List<CreditCardDatabaseLine> cards = GetFromDatabase(queryable);

            SetDefaultCard(cardCode, ref cards);

            return cards;
        }

        /// <summary>
        /// Marks at most one card, the first whose reference equals the partner's default
        /// reference; the other cards keep the Default value they were read with.
        /// </summary>
        private void SetDefaultCard(string cardCode, ref List<CreditCardDatabaseLine> cards)
        {
            var businessPartner = _businessPartnerController.GetBusinessPartnerInformation(cardCode, false);

            string defaultCard = businessPartner.DefaultCreditCardTransactionReference;

            var card = cards.FirstOrDefault(x => x.TransactionReference == defaultCard);
            if (card != null)
            {
                card.Default = true;
            }
        }

        /// <summary>
        /// Materialises the query first, so the expiration mapping and deleted-card filter run in
        /// memory.
        /// </summary>
        private List<CreditCardDatabaseLine> GetFromDatabase(IQueryable<CreditCardDatabaseLine> queryable)
        {
            var cards = queryable.ToList();

            for (int i = 0; i < cards.Count; i++)
            {
                // Expiration cant be -Infinity
                if (cards[i].Expiration == Extensions.AsDateTime(System.Data.SqlTypes.SqlDateTime.MinValue))
                {
                    // Gives callers back DateTime.MinValue, the same "no expiration" value the
                    // write paths convert from.
                    cards[i].Expiration = new DateTime(1, 1, 1);
                }
            }

            // The deleted-card controller loads this list once and then serves it from memory.
            var deletedCards = _creditCardDatabaseDeletedController.GetDeletedCreditCards();
            // All over an empty list is true, so every card is kept when nothing has been deleted.
            return cards.Where(x => deletedCards.All(y => y != x.TransactionReference)).ToList();
        }

        /// <summary>
        /// Counts every row of the partner, across all gateways and including references marked
        /// deleted; three rows give "Card 4".
        /// </summary>
        public string GetNextCardName(string cardCode)
        {
            // Get the count
            var queryable = _dataAccessController
                .ObjectGenerator<CreditCardDatabaseLine>()
                .Where(x => x.CardCode == cardCode).ToList();

            int count = queryable.Count;

            // Increase the count
            string tempCard = "Card " + (count + 1);

            // Return
            return tempCard;
        }
    }
}
