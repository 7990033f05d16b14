/*
 * Lets the user pick a save path in a Windows Forms save dialog run on a separate STA thread, and
 * returns that path or an empty string. Both convenience overloads lead to the overload taking a
 * dialog, which starts the thread, joins it and reads what SaveFileDialogThread.ShowDialog stored.
 * That method raises a hidden topmost helper form to the foreground before opening the dialog, so
 * the dialog is not buried behind other windows.
 */
namespace SBO.UI.Dialogs
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using SBO.Logging;

    public abstract class SaveFileDialog
    {
        /// <summary>
        /// RestoreDirectory makes the dialog put back the process's current directory after it
        /// closes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ChooseFile() =>
            ChooseFile(new System.Windows.Forms.SaveFileDialog
            {
                RestoreDirectory = true
            });

        /// <summary>
        /// Works like the parameterless overload, but adds the filter string that
        /// CommonDialogFunctions supplies for the given type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ChooseFile(CommonDialogFilterTypes filterType) =>
            ChooseFile(new System.Windows.Forms.SaveFileDialog
            {
                RestoreDirectory = true,
                Filter = CommonDialogFunctions.GetFilter(filterType)
            });

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ChooseFile(System.Windows.Forms.SaveFileDialog saveFileDialog)
        {
            var saveFileDialogThread =
                new SaveFileDialogThread(saveFileDialog);
            // The dialog runs on its own STA thread, as common dialogs require. Join blocks the
            // caller until the dialog closes.
            var thread = new Thread(saveFileDialogThread.ShowDialog);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Cancel gives string.Empty, and so does the default None left when showing the dialog
            // failed. Callers should test for an empty string, not null.
            return saveFileDialogThread.DialogResult != DialogResult.OK
                       ? string.Empty
                       : saveFileDialogThread.FileName;
        }

        private class SaveFileDialogThread
        {
            private readonly System.Windows.Forms.SaveFileDialog _saveFileDialog;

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

            [MethodImpl(MethodImplOptions.NoInlining)]
            public SaveFileDialogThread(System.Windows.Forms.SaveFileDialog saveFileDialog)
            {
                _saveFileDialog = saveFileDialog;
            }

            public DialogResult DialogResult { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            public string FileName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ShowDialog()
            {
                try
                {
                    // Raising and activating this minimized, taskbar-less helper form gives the
                    // thread a foreground window, so the dialog opened next appears in front.
                    var tmp = new Form
                                  {
                                      TopMost = true,
                                      WindowState = FormWindowState.Minimized,
                                      Visible = true,
                                      ShowInTaskbar = false
                                  };
                    // user32 is Windows' own: elsewhere (Mono) the dialog shows without being raised.
                    try
                    {
                        // DllNotFoundException and EntryPointNotFoundException both derive from
                        // TypeLoadException, so a missing library or entry point skips only the
                        // raising step. Any other exception goes to the outer handler.
                        var foregroundThreadId =
                            GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                        var currentThreadId = GetCurrentThreadId();
                        // Windows limits which threads may take the foreground. Attaching this
                        // thread's input to the foreground thread briefly lets the helper form be
                        // raised, and the threads are detached again right afterwards.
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
                    }
                    catch (TypeLoadException)
                    {
                    }
                    tmp.Activate();
                    DialogResult = _saveFileDialog.ShowDialog();
                    // The file name is copied whatever the result was, but ChooseFile ignores it
                    // unless the result was OK.
                    FileName = _saveFileDialog.FileName;
                    tmp.Close();
                }
                catch (Exception ex)
                {
                    // Failures are logged and shown rather than rethrown, so ChooseFile on the
                    // waiting thread simply finds the result unset.
                    Log.WriteDefaultLogEntry(
                        "Could not show save file dialog (ShowDialog): " +
                        ex);
                    MessageBox.Show(
                        "Error showing dialog (Please try again): " +
                        ex.Message);
                }
            }
        }
    }
}
