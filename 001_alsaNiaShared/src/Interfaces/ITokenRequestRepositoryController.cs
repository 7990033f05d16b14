/*
 * Declares saving TokenRequest records, listing them by primary key and object type, and deleting
 * them.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ITokenRequestRepositoryController
    {
        void SaveTokenRequest(TokenRequest request);
        List<TokenRequest> GetTokenRequests(string primaryKey, string objectType);
        void DeleteTokenRequest(TokenRequest request);
    }
}
