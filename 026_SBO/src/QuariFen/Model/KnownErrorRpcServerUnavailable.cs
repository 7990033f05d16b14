/*
 * Defines a known error matched on the text 'The RPC server is unavailable' for all error sources,
 * shown as a plain message box advising a B1 client restart; it overrides no solution action.
 */
#region using directives

using System.Collections.Generic;
using SBO.Businesslogic;

#endregion

namespace SBO.QuariFen.Model
{
        public class KnownErrorRpcServerUnavailable : KnownError
        {
            public KnownErrorRpcServerUnavailable()
            {
                // A single English phrase is matched, so no localised wording is covered.
                ErrorToLookFor = new List<string> { "The RPC server is unavailable" };
                TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem with the RPC Server connection " +
                                "(The RPC server is unavailable). This can happen in rare cases and normally " +
                                "a restart of the B1 Client fixes this.";
                ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
                Type = KnownErrorType.MessageBox;
            }
    }
}
