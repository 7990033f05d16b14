/*
 * Stores link requests in a user table, with at most one record for each identifier and object
 * type pair when written through AddOrUpdateRequest. Reads and writes go through the data access
 * instance on each call.
 */
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.CreditCards
{
    public class OneTimeCreditCardLinkRepositoryController : IOneTimeCreditCardLinkRepositoryController
    {
        private readonly IDataAccessController _dataAccessController;

        public OneTimeCreditCardLinkRepositoryController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        public void AddOrUpdateRequest(OneTimeCreditCardLinkRequest add)
        {
            // An add for an existing pair removes the old record first, so it replaces instead of
            // duplicating. The removal and the insert are separate calls.
            var existing = _dataAccessController.Instance.ObjectGenerator<OneTimeCreditCardLinkRequest>().FirstOrDefault(x => x.Identifier == add.Identifier && add.ObjectType == x.ObjectType);

            if (existing != null)
            {
                RemoveRequest(existing);
            }

            _dataAccessController.Instance.UserTable.AddRecord(add);
        }

        public void RemoveRequest(OneTimeCreditCardLinkRequest remove)
        {
            _dataAccessController.Instance.UserTable.RemoveRecord(remove);
        }

        public List<OneTimeCreditCardLinkRequest> GetRequests()
        {
            return _dataAccessController.Instance.ObjectGenerator<OneTimeCreditCardLinkRequest>().GetRecords();
        }

        public OneTimeCreditCardLinkRequest GetByIdentifierAndObjectType(string identifier, string objectType)
        {
            // Both identifier and object type must match. Null is returned when none does.
            return _dataAccessController.Instance.ObjectGenerator<OneTimeCreditCardLinkRequest>()
                .FirstOrDefault(x => x.Identifier == identifier && objectType == x.ObjectType);
        }
    }
}
