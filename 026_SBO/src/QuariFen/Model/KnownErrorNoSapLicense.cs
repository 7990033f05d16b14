/*
 * Describes a known startup error recognised by the bracketed code listed in ErrorToLookFor. It
 * maps to a message box telling the user to check for a valid SAP Business One license and a
 * running license server.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorNoSapLicense : KnownError
    {
        public KnownErrorNoSapLicense()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "[66000-84]" });
            this.TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running (Connection string is not valid). " +
                                 "Please verify that you have a valid SAP Business One License installed and that the SAP License Server is running.";
            ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.Startup });
            Type = KnownErrorType.MessageBox;
        }
    }
}
