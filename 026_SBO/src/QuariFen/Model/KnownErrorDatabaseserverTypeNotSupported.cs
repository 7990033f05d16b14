/*
 * Describes a known startup error. Any error containing the database-server-type text maps to a
 * fixed message-box text, which tells the user that the add-on will close and must be restarted
 * manually.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorDatabaseserverTypeNotSupported : KnownError
    {
        public KnownErrorDatabaseserverTypeNotSupported()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "Database server type not supported" });
            this.TextToDisplay = "SAP is currently unable to accept new add-on connections. The add-on will now close. " +
                                 "Please start the add-on again manually. [Error: Database server type not supported]";
            ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.Startup });
            Type = KnownErrorType.MessageBox;
        }
    }
}
