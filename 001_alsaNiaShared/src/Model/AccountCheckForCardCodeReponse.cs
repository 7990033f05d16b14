/*
 * Groups the account checks run for one card code and reports overall success, which LINQ All
 * makes true only when every check succeeded, and also when Checks is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace alsaNia.Shared.Model
{
    public class AccountCheckForCardCodeReponse
    {
        public bool Success
        {
            get { return Checks.All(x => x.Success); } 
        }
        public string CardCode { get; private set; }
        public List<AccountCheckResponse> Checks { get; private set; }

        public AccountCheckForCardCodeReponse(string cardCode, List<AccountCheckResponse> checks)
        {
            CardCode = cardCode;
            Checks = checks;
        }
    }
}
