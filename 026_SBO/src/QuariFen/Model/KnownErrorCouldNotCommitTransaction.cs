/*
 * Defines a known error matched on the code -1116 for every error source, shown as a prompt and
 * limited to the MsSql database source; its solution action opens a help page.
 */
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    public class KnownErrorCouldNotCommitTransaction : KnownError
    {
        public KnownErrorCouldNotCommitTransaction()
        {
            ErrorToLookFor = new List<string> { "-1116" };
            // The text keeps the #EXCEPTION_MESSAGE# token as written, and its Yes and No wording
            // fits the Prompt type set below.
            TextToDisplay = "The Add-on '" + Addon.AddonData.AddonHumanName + "' detected a known issue (#EXCEPTION_MESSAGE#)." + System.Environment.NewLine +
                            "This error is most likely due to an incorrect usage of the SAP SBO_SP_TransactionNotification Stored Procedure. " + System.Environment.NewLine +
                            "Press the 'Yes' button to get more information on this issue, or press 'No' to get the detailed error and contact your SAP Partner with the shown error. ";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            Type = KnownErrorType.Prompt;
            DatabaseSourceToReactTo = DatabaseSourceToReactTo.MsSql;
        }

        public override bool SolutionAction()
        {
            // Yes path: opens the help page, then reports success with true.
            ExternalLauncher.Run("http://www.addon-vendor.example/Link/SboSpTransactionNotificationProblem");
            return true;
        }
    }
}
