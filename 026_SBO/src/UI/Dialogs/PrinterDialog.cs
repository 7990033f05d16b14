/*
 * Shows a Windows Forms print dialog on a separate STA thread and returns the chosen printer
 * settings to the caller, which waits meanwhile. ChoosePrinter starts the thread, joins it, and
 * then reads the result properties that PrinterDialogThread.ShowDialog filled in. Before the
 * dialog opens, a small topmost helper form is pushed to the foreground through Win32 calls, so
 * the dialog appears in front of other windows.
 */
namespace SBO.UI.Dialogs
{
    using System;
    using System.Drawing.Printing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using SBO.Logging;

    public class PrinterDialog
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PrinterSettings ChoosePrinter() =>
            ChoosePrinter(new PrintDialog());

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PrinterSettings ChoosePrinter(PrintDialog printDialog)
        {
            var printerDialogThread =
                new PrinterDialogThread(printDialog);
            // Common dialogs need an STA thread. Join blocks the calling thread until the dialog
            // closes, so the result properties are complete when they are read below.
            var thread = new Thread(printerDialogThread.ShowDialog);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Any result other than OK gives null. This includes the default None that stays in
            // place when ShowDialog fails before the dialog returns.
            return printerDialogThread.DialogResult != DialogResult.OK
                       ? null
                       : printerDialogThread.Printer;
        }

        private class PrinterDialogThread
        {
            private readonly PrintDialog _printerDialog;

            [DllImport("user32.dll")]
            private static extern uint GetWindowThreadProcessId(IntPtr hWnd,
                IntPtr ProcessId);

            [DllImport("kernel32.dll")]
            private static extern uint GetCurrentThreadId();

            [DllImport("user32.dll")]
            private static extern IntPtr GetForegroundWindow();

            [DllImport("user32.dll")]
            private static extern bool AttachThreadInput(uint idAttach,
                uint idAttachTo, bool fAttach);

            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool BringWindowToTop(IntPtr hWnd);

            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool BringWindowToTop(
                System.Runtime.InteropServices.HandleRef hWnd);

            [DllImport("user32.dll")]
            private static extern bool ShowWindow(IntPtr hWnd,
                uint nCmdShow);

            public PrinterSettings Printer { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            public DialogResult DialogResult { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PrinterDialogThread(PrintDialog printerDialog)
            {
                _printerDialog = printerDialog;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowDialog()
            {
                try
                {
                    // The helper form is visible but minimized and kept out of the taskbar.
                    // Raising and activating it gives this thread a foreground window, so the
                    // dialog opened next comes up in front.
                    var tmp = new Form
                                  {
                                      TopMost = true,
                                      WindowState = FormWindowState.Minimized,
                                      Visible = true,
                                      ShowInTaskbar = false
                                  };
                    var foregroundThreadId =
                        GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                    var currentThreadId = GetCurrentThreadId();
                    // Windows limits which threads may move a window to the foreground. Attaching
                    // this thread's input to the foreground window's thread lets the helper form
                    // be raised, and the two threads are detached right afterwards.
                    if (foregroundThreadId != currentThreadId)
                    {
                        AttachThreadInput(foregroundThreadId, currentThreadId, true);
                        BringWindowToTop(tmp.Handle);
                        ShowWindow(tmp.Handle, 5);
                        AttachThreadInput(foregroundThreadId, currentThreadId, false);
                    }
                    else
                    {
                        BringWindowToTop(tmp.Handle);
                        ShowWindow(tmp.Handle, 5);
                    }
                    tmp.Activate();
                    DialogResult = _printerDialog.ShowDialog();
                    // The settings are copied whatever the result was, but ChoosePrinter discards
                    // them unless the result was OK.
                    Printer = _printerDialog.PrinterSettings;
                    tmp.Close();
                }
                catch (Exception ex)
                {
                    // Errors are logged and shown to the user rather than rethrown. The waiting
                    // caller therefore sees only result properties that may not have been set.
                    Log.WriteDefaultLogEntry(
                        "Could not show printer dialog (ShowDialog): " +
                        ex);
                    MessageBox.Show(
                        "Error showing dialog (Please try again): " +
                        ex.Message);
                }
            }
        }
    }
}
