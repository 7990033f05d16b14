/*
 * Defines a startup-only message box for the SBO.DI.Connection initializer failing with an inner
 * FileNotFoundException, advising a DI-API reinstall; it overrides no solution action.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    internal class KnownErrorTheTypeInitializerThrewAnExceptionNotFound : KnownError
    {
        public KnownErrorTheTypeInitializerThrewAnExceptionNotFound()
        {
            // Like the COM variant, this relies on the ' ---> ' inner-exception separator of
            // Exception.ToString, so it only matches text that includes the inner exception.
            ErrorToLookFor = new List<string> { "The type initializer for 'SBO.DI.Connection' threw an exception. ---> System.IO.FileNotFoundException" };
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running " +
                            "(The type initializer for 'SBO.DI.Connection' threw an exception (FileNotFoundException)). This is most likely due to the DI-API is not installed or currupt. Please try to install/reinstall DI-API and try again?";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.MessageBox;
        }
    }
}
