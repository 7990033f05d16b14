/*
 * Defines a startup-only prompt for the SBO.DI.Connection initializer failing with an inner
 * COMException, which the text ties to a missing DI-API registration; pressing Yes opens a help
 * page.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    internal class KnownErrorTheTypeInitializerThrewAnExceptionComException : KnownError
    {
        public KnownErrorTheTypeInitializerThrewAnExceptionComException()
        {
            // Exception.ToString joins an outer and an inner exception with ' ---> ', so this
            // string only matches text that includes the inner COMException, not the outer message
            // alone.
            ErrorToLookFor = new List<string> { "The type initializer for 'SBO.DI.Connection' threw an exception. ---> System.Runtime.InteropServices.COMException" };
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running " +
                            "(The type initializer for 'SBO.DI.Connection' threw an exception (COM Exception)). This is likely due to a missing DI-API registration. Press yes to read more or no for a more detailed error message?";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.Prompt;
        }

        public override bool SolutionAction()
        {
            // Opens the same page as the plain type-initializer entry's SolutionUrl, then reports
            // success.
            ExternalLauncher.Run("http://www.addon-vendor.example/Link/TheTypeInitializerError");
            return true;
        }
    }
}
