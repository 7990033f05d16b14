using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// Finds the native window of a client form by its title. The hosting code sets the form's
    /// title to a unique value (a GUID or the form's unique ID) before it looks the window up.
    /// </summary>
    public static class FindSapWindows
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr parent, EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        /// <summary>
        /// False once a lookup found no native window system (no user32, as on a host without
        /// one); the client's windows are then Windows Forms windows of this process.
        /// </summary>
        public static bool NativeWindowsAvailable { get; private set; } = true;

        /// <summary>
        /// Returns the first top-level or child window whose title equals the given text, or
        /// IntPtr.Zero when there is none.
        /// </summary>
        public static IntPtr FindWindow(string title)
        {
            var found = IntPtr.Zero;
            EnumWindowsProc check = null;
            check = (hWnd, lParam) =>
            {
                var text = new StringBuilder(256);
                GetWindowText(hWnd, text, text.Capacity);
                if (text.ToString() == title)
                {
                    found = hWnd;
                    return false;
                }

                EnumChildWindows(hWnd, check, IntPtr.Zero);
                return found == IntPtr.Zero;
            };
            try
            {
                EnumWindows(check, IntPtr.Zero);
            }
            catch (EntryPointNotFoundException)
            {
                NativeWindowsAvailable = false;
            }
            catch (DllNotFoundException)
            {
                NativeWindowsAvailable = false;
            }

            if (!NativeWindowsAvailable)
            {
                found = FindOpenForm(title);
            }
            return found;
        }

        /// <summary>
        /// Without user32: the process's open Windows Forms window with the given title.
        /// </summary>
        private static IntPtr FindOpenForm(string title)
        {
            System.Windows.Forms.Form[] forms;
            lock (System.Windows.Forms.Application.OpenForms)
            {
                forms = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray();
            }

            var form = forms.FirstOrDefault(x => !x.IsDisposed && x.Text == title);
            return form == null ? IntPtr.Zero : form.Handle;
        }

        /// <summary>
        /// Without user32, parents the control into a window FindWindow found (a Windows Forms
        /// window of this process) and returns true; with user32 returns false, the caller
        /// parenting it through user32.
        /// </summary>
        public static bool SetParentWithoutUser32(System.Windows.Forms.Control child, IntPtr parent)
        {
            if (NativeWindowsAvailable)
            {
                return false;
            }

            System.Windows.Forms.Control.FromHandle(parent).Controls.Add(child);
            return true;
        }
    }

    /// <summary>
    /// Window message numbers the hosted forms react to.
    /// </summary>
    public enum WindowsMessageIdentifier
    {
        WM_PAINT = 0x000F,
    }
}
