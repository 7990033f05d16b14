/*
 * Opens the Windows Forms open-file dialog on a dedicated STA thread and returns the chosen path
 * or paths. The ChooseFile overloads call the matching ChooseFiles overload and take the first
 * entry of its array. ChooseFiles waits for a private worker to show the dialog, copy its result
 * and file names, and finish. When the result is not OK, the array holds one empty string, so
 * ChooseFile returns "" and index 0 always exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SBO.Logging;

namespace SBO.UI.Dialogs
{
    /// <summary>
    /// Abstract with a protected constructor, so it serves only as a holder for the static choose
    /// methods.
    /// </summary>
    public abstract class OpenFileDialog
    {
        public static string ChooseFile()
        {
            // ChooseFiles() allows multiple selection, so if the user picks several files, only
            // the first one in FileNames is returned here.
            return ChooseFiles()[0];
        }

        public static string ChooseFile(CommonDialogFilterTypes filterType)
        {
            return ChooseFiles(filterType)[0];
        }

        public static string ChooseFile(System.Windows.Forms.OpenFileDialog openFileDialog)
        {
            // The caller's dialog settings are used unchanged, including whether multiple
            // selection is allowed.
            return ChooseFiles(openFileDialog)[0];
        }

        public static string[] ChooseFiles()
        {
            // RestoreDirectory makes the dialog put the process's current directory back after it
            // closes, so browsing does not change relative-path resolution elsewhere.
            return ChooseFiles(new System.Windows.Forms.OpenFileDialog {RestoreDirectory = true, Multiselect = true});
        }

        public static string[] ChooseFiles(CommonDialogFilterTypes filterType)
        {
            return ChooseFiles(new System.Windows.Forms.OpenFileDialog
                                    {
                                        RestoreDirectory = true,
                                        Multiselect = true,
                                        Filter = CommonDialogFunctions.GetFilter(filterType)
                                    });
        }

        public static string[] ChooseFiles(System.Windows.Forms.OpenFileDialog openFileDialog)
        {
            // This is the default for Cancel and for a failed worker. For example, if the user
            // cancels, the result is { "" } and ChooseFile then returns "".
            string[] files = new[] { string.Empty };
            OpenFileDialogThread openFileDialogThread = new OpenFileDialogThread(openFileDialog);

            Thread thread = new Thread(openFileDialogThread.ShowDialog);
            // The file dialog needs an STA thread, and the calling thread may not be one.
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start();
            // Join blocks until the worker thread finishes, so Filenames is written before it is
            // read below.
            thread.Join();

            if(openFileDialogThread.DialogResult == DialogResult.OK)
                files = openFileDialogThread.Filenames;

            return files;
        }

        protected OpenFileDialog() { }

        /// <summary>
        /// Carries the dialog into the worker thread and brings the result and file names back to
        /// ChooseFiles.
        /// </summary>
        private class OpenFileDialogThread
        {
            private readonly System.Windows.Forms.OpenFileDialog _openFileDialog;

            public OpenFileDialogThread(System.Windows.Forms.OpenFileDialog openFileDialog)
            {
                _openFileDialog = openFileDialog;
            }

            #region Show dialog on top

            [DllImport("user32.dll")]
            private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

            [DllImport("kernel32.dll")]
            private static extern uint GetCurrentThreadId();

            [DllImport("user32.dll")]
            private static extern IntPtr GetForegroundWindow();

            [DllImport("user32.dll")]
            private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool BringWindowToTop(IntPtr hWnd);

            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool BringWindowToTop(HandleRef hWnd);

            [DllImport("user32.dll")]
            private static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

            #endregion

            public DialogResult DialogResult { get; private set; }

            /// <summary>
            /// This property is not initialized by the constructor; ChooseFiles reads it only after
            /// an OK result, which is assigned together with it.
            /// </summary>
            public string[] Filenames { get; private set; }

            public void ShowDialog()
            {
                try
                {
                    // This form stays invisible (minimized, not in the taskbar) but is topmost; it
                    // is raised and activated so the file dialog opened next on this thread shows
                    // in front.
                    Form invisibleForm = new Form { TopMost = true, WindowState = FormWindowState.Minimized, Visible = true, ShowInTaskbar = false };

                    // user32 is Windows' own: elsewhere (Mono) the dialog shows without being raised.
                    try
                    {
                        // The thread that owns the foreground window; when it differs from this
                        // thread, this thread's form can only be raised after attaching input to
                        // it.
                        uint processIdOfFormThatThrewException = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                        uint currentThread = GetCurrentThreadId();

                        if (processIdOfFormThatThrewException != currentThread)
                        {
                            // Input is attached only for the two raise calls and released straight
                            // after. The 5 passed to ShowWindow is the Win32 SW_SHOW command.
                            AttachThreadInput(processIdOfFormThatThrewException, currentThread, true);
                            BringWindowToTop(invisibleForm.Handle);
                            ShowWindow(invisibleForm.Handle, 5);
                            AttachThreadInput(processIdOfFormThatThrewException, currentThread, false);
                        }
                        else
                        {
                            BringWindowToTop(invisibleForm.Handle);
                            ShowWindow(invisibleForm.Handle, 5);
                        }
                    }
                    catch (TypeLoadException)
                    {
                    }

                    invisibleForm.Activate();
                    // This call blocks the worker thread until the user closes the dialog.
                    DialogResult = _openFileDialog.ShowDialog();
                    Filenames = _openFileDialog.FileNames;
                    invisibleForm.Close();
                }
                catch (Exception ex)
                {
                    // A failure is logged with its stack and shown as a message box; DialogResult
                    // stays None, so ChooseFiles returns { "" }.
                    const string errorMessage = "Could not show files dialog (ShowDialog): ";

                    Log.WriteDefaultLogEntry(errorMessage + ex);
                    MessageBox.Show("Error showing dialog (Please try again): " + ex.Message);
                }
            }
        }
    }
}
