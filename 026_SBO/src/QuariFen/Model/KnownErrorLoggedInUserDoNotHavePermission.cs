/*
 * Describes a known permission error that can come from any error source. The SAP message saying
 * the logged-on user may not use an object maps to a message box that asks the user to log in as a
 * super-user and retry.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorLoggedInUserDoNotHavePermission : KnownError
    {
        public KnownErrorLoggedInUserDoNotHavePermission()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "The logged-on user does not have permission to use this object" });
            this.TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem because you user do not have the needed permissions to excute the operation. " +
                                 "Please log in with a super-user and try again";
            ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.All });
            Type = KnownErrorType.MessageBox;
        }
    }
}
