/*
 * Describes a known error from any error source, identified by the hex code listed in
 * ErrorToLookFor. It is shown as a message box that advises restarting the client because of
 * memory or system resources.
 */
using System;
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class KnownErrorNoMoreThreads : KnownError
    {
        public KnownErrorNoMoreThreads()
        {
            this.ErrorToLookFor = new List<string>(new string[] { "0x800700A4" });
            this.TextToDisplay = Addon.AddonData.AddonHumanName + " detected an issue with your SAP Client (No More Threads)." + Environment.NewLine +
                                  "This is most likely caused by the SAP Client running out of memory (using higher than 2 GB) or the general windows system not having enough resources. " +
                                  "Please restart the SAP Business One Client." + Environment.NewLine;
            // Appends the #EXCEPTION_MESSAGE# token in parentheses on a line of its own, because
            // the preceding string already ends with a newline.
            this.TextToDisplay += "(#EXCEPTION_MESSAGE#)";

            ErrorSourcesToReactTo = new List<ErrorSource>(new ErrorSource[] { ErrorSource.All });
            Type = KnownErrorType.MessageBox;
        }
    }
}
