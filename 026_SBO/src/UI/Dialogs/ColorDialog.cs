/*
 * Lets the caller pick a color in the Windows Forms color dialog and blocks until the user closes
 * it. Each ChooseColor overload ends up in the one that takes a configured dialog. That overload
 * hands the dialog to a private worker and runs the worker's ShowDialog on a new
 * single-threaded-apartment thread, then joins that thread. The worker raises a hidden topmost
 * form to the foreground, opens the dialog, and stores the result and the chosen color in
 * properties that the caller reads only after the join.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SBO.Logging;
using Color = System.Drawing.Color;

namespace SBO.UI.Dialogs
{
    /// <summary>
    /// Abstract with a protected constructor, so it serves only as a holder for the static
    /// ChooseColor entry points.
    /// </summary>
    public abstract class ColorDialog
    {
        public static Color ChooseColor()
        {
            return ChooseColor(new System.Windows.Forms.ColorDialog());
        }

        /// <summary>
        /// The given color is preselected, and AnyColor lets the dialog show all available colors
        /// in its set of basic colors.
        /// </summary>
        public static Color ChooseColor(Color initialColor)
        {
            return ChooseColor(new System.Windows.Forms.ColorDialog {Color = initialColor, AnyColor = true });
        }

        public static Color ChooseColor(System.Windows.Forms.ColorDialog colorDialog)
        {
            ColorDialogThread colorDialogThread = new ColorDialogThread(colorDialog);

            Thread thread = new Thread(colorDialogThread.ShowDialog);
            // Windows Forms common dialogs need an STA thread, and the calling thread may not be
            // one, so a fresh STA thread is started.
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start();
            // Join blocks the caller until the dialog closes, so the worker's properties are final
            // when they are read below.
            thread.Join();

            // If the worker threw, DialogResult keeps its default of None, so a failure returns
            // Color.Empty just as Cancel does.
            return colorDialogThread.DialogResult == DialogResult.OK
                       ? colorDialogThread.Color
                       : Color.Empty;
        }

        protected ColorDialog() { }

        /// <summary>
        /// The instance carries the dialog into the thread and the result back out, because a
        /// thread start method cannot return a value.
        /// </summary>
        private class ColorDialogThread
        {
            private readonly System.Windows.Forms.ColorDialog _colorDialog;

            public ColorDialogThread(System.Windows.Forms.ColorDialog colorDialog)
            {
                _colorDialog = colorDialog;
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

            public Color Color { get; private set; }

            public void ShowDialog()
            {
                try
                {
                    // This form is minimized, topmost and left out of the taskbar, so it is never
                    // really seen; it is only pulled to the foreground so that the dialog opened
                    // next on this thread comes up in front.
                    Form invisibleForm = new Form { TopMost = true, WindowState = FormWindowState.Minimized, Visible = true, ShowInTaskbar = false };

                    // The value is the ID of the thread that created the foreground window, not a
                    // process ID; the process-ID out-parameter is skipped by passing IntPtr.Zero.
                    uint processIdOfFormThatThrewException = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
                    uint currentThread = GetCurrentThreadId();

                    if (processIdOfFormThatThrewException != currentThread)
                    {
                        // Attaching input to the foreground window's thread lets the raise calls
                        // work while another thread holds the foreground, and the attachment is
                        // released right after. 5 is the Win32 SW_SHOW command.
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


                    invisibleForm.Activate();
                    DialogResult = _colorDialog.ShowDialog();
                    Color = _colorDialog.Color;
                    invisibleForm.Close();
                }
                catch (Exception ex)
                {
                    // The full exception is logged and only its message is shown; nothing is
                    // rethrown, so the joined caller simply sees a non-OK result.
                    const string errorMessage = "Could not show color dialog (ShowDialog): ";

                    Log.WriteDefaultLogEntry(errorMessage + ex);
                    MessageBox.Show("Error showing dialog ("+"Please try again): " + ex.Message);
                }
            }
        }
    }
}
