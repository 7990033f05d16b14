/*
 * Records deleted credit card transaction references as user table rows and serves them as a list.
 * The list is read from the table on first request and then kept in memory, with later additions
 * appended to it.
 */
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using System.Collections.Generic;
using System.Linq;

namespace alsaNia.Shared.Control.CreditCards
{
    public class CreditCardDatabaseDeletedController : ICreditCardDatabaseDeletedController
    {
        private readonly IDataAccessController _dataAccessController;
        /// <summary>
        /// Stays null until GetDeletedCreditCards first loads it.
        /// </summary>
        private List<string> _cached;

        public CreditCardDatabaseDeletedController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        public void AddDeletedCreditCard(string transferRef)
        {
            _dataAccessController.Instance.UserTable.AddRecord(new CreditCardsDeletedLine
            {
                TransactionReference = transferRef
            }, SBO.DataAccess.UserTableAddOption.SaveCodeAndName);

            // Before the first load the cache is null and nothing is appended; the later load
            // reads the new row from the table.
            _cached?.Add(transferRef);
        }

        public List<string> GetDeletedCreditCards()
        {
            if (_cached == null)
            {
                _cached = _dataAccessController.Instance.ObjectGenerator<CreditCardsDeletedLine>().GetRecords().Select(x => x.TransactionReference).ToList();
            }

            // The cached list itself is returned, so changes callers make to it alter the cache.
            return _cached;
        }
    }
}
