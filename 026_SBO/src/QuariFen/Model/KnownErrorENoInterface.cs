/*
 * Defines a known error matched on the E_NOINTERFACE HRESULT text for all error sources and shown
 * as a plain message box; it overrides no solution action, so any action comes from KnownError.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    public class KnownErrorENoInterface : KnownError
    {
        public KnownErrorENoInterface()
        {
            ErrorToLookFor = new List<string>{"HRESULT: 0x80004002 (E_NOINTERFACE)"};
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running " +
                            "(HRESULT: 0x80004002 (E_NOINTERFACE)). This is most likely due to the DI-API is not installed or currupt. Please try to install/reinstall DI-API and try again";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            Type = KnownErrorType.MessageBox;
        }
    }
}
