using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    /// <summary>
    /// Responsible for doing the interface between the UI and the autheroization controller
    /// </summary>
    public interface IAuthorizationController
    {
        bool DoesDocumentNeedAuthorization(int docEntry, string objectType);
        /// <summary>
        /// Returns the security check errors; authorization runs only when the document needs it
        /// and it is enabled.
        /// </summary>
        List<SecurityCheckErrorResponse> DoAutomaticAuthorizationIfNeededAndEnabled(int docEntry, string objectType);
    }
}
