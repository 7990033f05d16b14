/*
 * Logs an unhandled exception with its full text, then shows that same text to the user in a
 * message box.
 */
using System;
using System.Windows.Forms;
using SBO.Logging;

namespace B1Dashboard.Control
{
    public static class UnhandledExceptionController
    {
        public static void HandleException(Exception exception)
        {
            Log.WriteDefaultLogEntry("B1 Dashboard - Unhandled exception: " + exception);

            MessageBox.Show(exception.ToString(), "Unknown error in B1 Dashboard!");
        }
    }
}
