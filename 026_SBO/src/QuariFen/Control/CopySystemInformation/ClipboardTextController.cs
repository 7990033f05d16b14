/*
 * Copies a string to the Windows clipboard on a new thread set to single-threaded apartment mode.
 * If the copy fails, the error is logged and shown on the status bar instead of reaching the
 * caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using SBO.Logging;
using SBO.UI;

namespace SBO.QuariFen.Control.CopySystemInformation
{
    public class ClipboardTextController
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetClipboardText(string @string)
        // Need to start a separate thread due to Single-Threaded Apartment
        {
            Thread thread;
            // The caller returns as soon as Start runs and the copy finishes later. Code that
            // reads the clipboard right after this call may not see the new text yet.
            thread = new Thread(() =>
                {
                    try
                    {
                        System.Windows.Forms.Clipboard.SetText(@string);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteDefaultLogEntry("Could not copy to clipboard: " + ex);
                        Notification.StatusbarError(ex.Message);
                    }
                });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
