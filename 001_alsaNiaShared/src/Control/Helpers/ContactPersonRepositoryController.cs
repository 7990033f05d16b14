/*
 * Lists the contact persons whose CardCode equals the given code, read through the data-access
 * object generator. An unmatched code gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.Helpers {
    public class ContactPersonRepositoryController : IContactPersonRepositoryController {
        private readonly IDataAccessController _dataAccessController;

        public ContactPersonRepositoryController(IDataAccessController dataAccessController) {
            _dataAccessController = dataAccessController;
        }

        /// <summary>
        /// Matching is exact equality on CardCode, with no consolidation to a father card.
        /// </summary>
        public List<ContactPerson> GetContactPersons(string cardCode) {
            return _dataAccessController.Instance.ObjectGenerator<ContactPerson>()
                                        .Where(x => x.CardCode == cardCode)
                                        .ToList();
        }
    }
}
