/*
 * Declares storage of OneTimeCreditCardLinkRequest items with the same four members as
 * IOneTimeCreditCardLinkController.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardLinkRepositoryController
    {
        void AddOrUpdateRequest(OneTimeCreditCardLinkRequest add);
        void RemoveRequest(OneTimeCreditCardLinkRequest remove);
        List<OneTimeCreditCardLinkRequest> GetRequests();
        OneTimeCreditCardLinkRequest GetByIdentifierAndObjectType(string identifier, string objectType);
    }
}
