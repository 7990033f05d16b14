/*
 * Defines a startup-only prompt that groups several license-service and DI configuration failures
 * under one message; the Yes path opens a help page through SolutionAction, and the No path is
 * meant to show the detailed error.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    internal class KnownErrorSapLicenseError : KnownError
    {
        public KnownErrorSapLicenseError()
        {
            // The list mixes error codes (-131, 100000003, -126) with naming-service and
            // unknown-user messages in several languages, so one entry covers localised clients;
            // '-131 - ' keeps its trailing dash and space.
            ErrorToLookFor = new List<string> { "-131 - ", "TAO NT Naming parou", "TAO NT Naming Service", "TAO NT naamservice", "100000003 - Unknown user", "100000003 - Onbekende gebruiker", "-126 - Invalid license server address; make sure the DI configuration file (b1-local-machine.xml) exists and is valid" };
            TextToDisplay = "Startup detected that it was unable to start add-on '" + Addon.AddonData.AddonHumanName + "' (#EXCEPTION_MESSAGE#)." +
                            System.Environment.NewLine + System.Environment.NewLine +
                            "This is due to a known SDK upgrade bug where there are incorrect information in the file 'b1-local-machine.xml' in DI API Directory. " +
                            System.Environment.NewLine + System.Environment.NewLine +
                            "Alternative if the b1-local-machine.xml file seem OK it can be caused by Firewalls and/or Antivirus programs not allowing the program to contact the license server. " + System.Environment.NewLine +
                            "Please Press the 'Yes' button to get more information on how to fix this issue. " + System.Environment.NewLine +
                            "If you already tried the fix from the yes button please press the 'No' button and contact your SAP Partner with the shown error. ";
            // Reacts only to the Startup source, so the same texts raised from other sources are
            // not handled by this entry.
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.Prompt;
        }

        public override bool SolutionAction()
        {
            // Opens the help page and returns true; the guidance on when to press No instead lives
            // in the text above.
            ExternalLauncher.Run("http://www.addon-vendor.example/Link/131TAO");
            return true;
        }
    }
}
