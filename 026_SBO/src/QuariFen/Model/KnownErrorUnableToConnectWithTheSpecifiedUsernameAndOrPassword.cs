/*
 * Describes a known connection error from any error source, for the username-or-password message.
 * It is shown as a message box that suggests restarting the client and, if that fails, contacting
 * the partner.
 */
using System;
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    internal class KnownErrorUnableToConnectWithTheSpecifiedUsernameAndOrPassword : KnownError
    {
        #region Constructors

        public KnownErrorUnableToConnectWithTheSpecifiedUsernameAndOrPassword()
        {
            ErrorToLookFor = new List<string>(new[] { "Unable to connect with the specified username and or password" });
            // Builds the text in steps: the product name, then the quoted SAP message on its own
            // line, then an empty line before the advice.
            TextToDisplay = Addon.AddonData.AddonHumanName + " encountered a connection issue " + Environment.NewLine + "(Unable to connect with the specified username and or password). " + Environment.NewLine;
            TextToDisplay += Environment.NewLine;
            TextToDisplay += "This normally happens if you create a brand new database and just after creation install/start the add-on. Please try to restart the B1 Client. If this does not help then please contact you SAP Partner";

            ErrorSourcesToReactTo = new List<ErrorSource>(new[] { ErrorSource.All });
            Type = KnownErrorType.MessageBox;
        }

        #endregion
    }
}
