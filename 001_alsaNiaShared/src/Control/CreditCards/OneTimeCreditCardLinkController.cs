/*
 * Exposes link requests, keyed by identifier and object type, by passing each call straight to the
 * link repository. It has no state of its own and adds no checks, so the behaviour on duplicates
 * and missing records is the repository's.
 */
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.CreditCards
{
    public class OneTimeCreditCardLinkController : IOneTimeCreditCardLinkController
    {
        private readonly IOneTimeCreditCardLinkRepositoryController _oneTimeCreditCardLinkRepository;

        public OneTimeCreditCardLinkController(IOneTimeCreditCardLinkRepositoryController oneTimeCreditCardLinkRepository)
        {
            _oneTimeCreditCardLinkRepository = oneTimeCreditCardLinkRepository;
        }

        public void AddOrUpdateRequest(OneTimeCreditCardLinkRequest add)
        {
            _oneTimeCreditCardLinkRepository.AddOrUpdateRequest(add);
        }

        public void RemoveRequest(OneTimeCreditCardLinkRequest remove)
        {
            _oneTimeCreditCardLinkRepository.RemoveRequest(remove);
        }

        public List<OneTimeCreditCardLinkRequest> GetRequests()
        {
            return _oneTimeCreditCardLinkRepository.GetRequests();
        }

        /// <summary>
        /// The shown repository returns null when no request matches both values.
        /// </summary>
        public OneTimeCreditCardLinkRequest GetByIdentifierAndObjectType(string identifier, string objectType)
        {
            return _oneTimeCreditCardLinkRepository.GetByIdentifierAndObjectType(identifier, objectType);
        }
    }
}
