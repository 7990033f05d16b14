/*
 * Persists token requests in a user table through the data access layer. Saving adds a record
 * using the if-not-exists option. Lookup returns every request matching both the primary key and
 * the object type. Deletion removes the record passed in.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Control.CreditCards
{
    public class TokenRequestRepositoryController : ITokenRequestRepositoryController
    {
        private readonly IDataAccessController _dataAccessController;

        public TokenRequestRepositoryController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        public void SaveTokenRequest(TokenRequest request)
        {
            _dataAccessController.Instance.UserTable.AddRecord(request, UserTableAddOption.uta_IfNotExits);
        }

        public List<TokenRequest> GetTokenRequests(string primaryKey, string objectType)
        {
            // The cast throws InvalidCastException if the object generator returns something other
            // than a SqlRepository. An empty list is returned when nothing matches.
            return ((SqlRepository<TokenRequest>)_dataAccessController.Instance.ObjectGenerator<TokenRequest>()).Where(
                x => x.PrimaryKey == primaryKey && x.ObjectType == objectType).ToList<TokenRequest>();
        }

        public void DeleteTokenRequest(TokenRequest request)
        {
            _dataAccessController.Instance.UserTable.RemoveRecord(request);
        }
    }
}
