/*
 * Defines a startup-only message box for the permission error whose text ends in '(0 - )',
 * advising a B1 client restart; it overrides no solution action, so nothing is launched or fixed
 * automatically.
 */
#region using directives

using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
using SAP = SAPbobsCOM;

#endregion

namespace SBO.QuariFen.Model
{
    internal class KnownErrorUnableToSetPermission : KnownError
    {
        public KnownErrorUnableToSetPermission()
        {
            // The literal '(0 - )' is part of the match, so permission messages carrying any other
            // text in that spot fall outside this entry.
            ErrorToLookFor = new List<string> { "Unable to set permission (0 - )" };
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running " +
                            "(Unable to set permission). This error is known to happen in rare situations during initial installation. Normally after a B1 Client restart the error goes away. " +
                            "Please contact you SAP partner if you see the again and again on the same system";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.MessageBox;
        }
    }
}
