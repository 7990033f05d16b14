/*
 * Declares one AuthorizeLevel2Data lookup whose arguments come object type first, then document
 * entry.
 */
using alsaNia.Gateway.Authorize.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IAuthorizeLevel2DataController
    {
        AuthorizeLevel2Data GetLevel2Data(string objectType, int docEntry);
    }
}
