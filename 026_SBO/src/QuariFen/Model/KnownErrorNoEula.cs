/*
 * Describes a known startup error for an unsigned EULA. Two fragments are listed, one English and
 * one French, so either message can identify it. A message box then tells the user to sign the
 * agreement.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorNoEula : KnownError
    {
        public KnownErrorNoEula()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "(EULA)", "signez le contrat de licence" });
            this.TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered that you have not yet signed the SAP EULA and this prevent the add-on from running. Please log on to SAP Business One and sign end user licence agreement";
            this.ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.Startup });
            Type = KnownErrorType.MessageBox;
        }
    }
}
