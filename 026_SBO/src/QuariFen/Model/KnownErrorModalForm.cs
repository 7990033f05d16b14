/*
 * Describes a known error raised while a modal form is active, from any error source. The exact
 * SDK text, including its bracketed code, is the text to look for, and a message box asks the user
 * to close modal forms.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorModalForm : KnownError
    {
        public KnownErrorModalForm()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "Form - Modal form is currently active  [66000-92]" });
            this.TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in showing one of it's windows. This due to a SAP SDK limitation when a modal form is shown (Messagebox, Prompt, etc.). Please close any modal forms and try again";
            ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.All });
            Type = KnownErrorType.MessageBox;
        }
    }
}
