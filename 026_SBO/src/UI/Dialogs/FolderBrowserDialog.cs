/*
 * Lets the caller pick a folder with the Windows Forms folder browser and blocks until the user
 * closes it. Every ChooseFolder overload ends up in the one that takes a configured dialog. That
 * overload runs a private worker's ShowDialog on a new STA thread and joins it. The worker brings
 * a hidden topmost form forward, shows the dialog, and stores the result and the selected path for
 * the caller to read after the join. Cancel or a failure inside the worker returns string.Empty,
 * never null.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SBO.Logging;

namespace SBO.UI.Dialogs
{
    /// <summary>
    /// Abstract with a protected constructor, so it serves only as a holder for the static
    /// ChooseFolder methods.
    /// </summary>
    public abstract class FolderBrowserDialog
    {
        public static string ChooseFolder()
        {
            return ChooseFolder(new System.Windows.Forms.FolderBrowserDialog());
        }

        public static string ChooseFolder(string description)
        {
            // The description is the text the folder browser shows above its tree.
            return ChooseFolder(new System.Windows.Forms.FolderBrowserDialog {Description = description});
        }

        public static string ChooseFolder(System.Windows.Forms.FolderBrowserDialog folderBrowserDialog)
        {
            FolderBrowserDialogThread folderBrowserDialogThread = new FolderBrowserDialogThread(folderBrowserDialog);

            Thread thread = new Thread(folderBrowserDialogThread.ShowDialog);
            // The folder browser is a COM-based common dialog and needs an STA thread; the
            // caller's own thread may not be one.
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start();
            // Join keeps the caller waiting until the worker thread ends, which makes DialogResult
            // and SelectedPath readable without further synchronization.
            thread.Join();

            // DialogResult stays None when the worker threw, so errors fall into the string.Empty
            // branch in the same way as Cancel.
            return folderBrowserDialogThread.DialogResult == DialogResult.OK 
                ? folderBrowserDialogThread.SelectedPath
                : string.Empty;
        }

        protected FolderBrowserDialog() { }

        /// <summary>
        /// Carries the dialog into the worker thread and carries the outcome back, because a thread
        /// start delegate has no return value.
        /// </summary>
        private class FolderBrowserDialogThread
        {
            private readonly System.Windows.Forms.FolderBrowserDialog _folderBrowserDialog;

            public FolderBrowserDialogThread(System.Windows.Forms.FolderBrowserDialog folderBrowserDialog)
            {
                _folderBrowserDialog = folderBrowserDialog;
                // Starts empty so that the property is never null, even when ShowDialog fails
                // before it assigns a path.
                SelectedPath = string.Empty;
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

            public string SelectedPath { get; private set; }

            public void ShowDialog()
            {
                try
                {
                    // This form is never really visible (minimized, not in the taskbar); being
                    // topmost and active, it helps the folder browser opened right after on this
                    // thread appear in front of other windows.
                    Form invisibleForm = new Form { TopMost = true, WindowState = FormWindowState.Minimized, Visible = true, ShowInTaskbar = false};

                    // user32 is Windows' own: elsewhere (Mono) the dialog shows without being raised.
                    try
                    {
                        // The result is the ID of the thread that owns the foreground window; it
                        // is compared with this thread's ID to decide whether input must be
                        // attached first.
                        uint processIdOfFormThatThrewException = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                        uint currentThread = GetCurrentThreadId();

                        if(processIdOfFormThatThrewException != currentThread)
                        {
                            // Attaching to the foreground thread's input lets BringWindowToTop and
                            // ShowWindow (5 is SW_SHOW) work on this thread's form. The attachment
                            // is removed again at once so that the two threads do not stay linked.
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
                    // This call blocks the worker thread until the user closes the folder browser.
                    DialogResult = _folderBrowserDialog.ShowDialog();
                    SelectedPath = _folderBrowserDialog.SelectedPath;
                    invisibleForm.Close();
                }
                catch (Exception ex)
                {
                    // Errors are logged in full and reported to the user with a message box, but
                    // they are not rethrown, so ChooseFolder returns string.Empty.
                    const string errorMessage = "Could not show folder dialog (ShowDialog): ";

                    Log.WriteDefaultLogEntry(errorMessage + ex);
                    MessageBox.Show("Error showing dialog (Please try again): " + ex.Message);
                }
            }
        }
    }
}
