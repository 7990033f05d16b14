/*
 * Describes a known startup error for an expired password. Besides the message text, it lists the
 * DI connection's Connect method as a stack-trace fragment to look for. The result is a fixed
 * message box that advises renewing the password.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorPasswordExpired : KnownError
    {
        public KnownErrorPasswordExpired()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "Password has expired" });
            this.TextToDisplay = "SAP reported that your password has expired. If you are using windows domain login please have your administrator renew or change your SAP Business One password. [Error: -8025 - Password has expired]";
            this.StackTraceToLookFor = new List<string>(new string[] { "SBO.DI.Connection.Connect" });
            ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.Startup });
            Type = KnownErrorType.MessageBox;
        }
    }
}
