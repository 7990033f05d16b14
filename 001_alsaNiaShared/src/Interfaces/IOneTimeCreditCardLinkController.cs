/*
 * Declares add-or-update, removal, full listing, and lookup by identifier plus object type of
 * OneTimeCreditCardLinkRequest items; the repository interface has the same four signatures.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardLinkController
    {
        void AddOrUpdateRequest(OneTimeCreditCardLinkRequest add);
        void RemoveRequest(OneTimeCreditCardLinkRequest remove);
        List<OneTimeCreditCardLinkRequest> GetRequests();
        OneTimeCreditCardLinkRequest GetByIdentifierAndObjectType(string identifier, string objectType);
    }
}
