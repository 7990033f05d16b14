// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the native window of a client form.
// The client gives each form a window carrying the form's title, and the add-on parents its hosted
// Windows Forms controls into it. Here it is a Windows Forms window (under Xvfb), made on the thread
// that creates the form, with the form's title, place, size and visibility, and closed with it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAPbouiCOM
{
    public partial class Form
    {
        private string _title = "";
        private int _left;
        private int _top;
        private int _width = 400;
        private int _height = 300;

        /// <summary>The form's window (null without a display): hosted controls are its child controls.</summary>
        public System.Windows.Forms.Form Window { get; }

        private System.Windows.Forms.Form CreateWindow()
        {
            System.Windows.Forms.Form window;
            try
            {
                window = new System.Windows.Forms.Form { ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
            }
            catch (Exception)
            {
                // No display to open windows on.
                return null;
            }

            // Shown once, so that it is among the process's open windows while the form is hidden too.
            window.Show();
            window.Hide();
            return window;
        }

        /// <summary>The title at once (the add-on looks the window up by it right after setting it); place and size on the window's thread.</summary>
        private void PlaceWindow()
        {
            if (Window == null || Window.IsDisposed) return;
            Window.Text = _title;
            OnWindowThread(() =>
            {
                Window.Location = new Point(_left, _top);
                Window.ClientSize = new Size(Math.Max(ClientWidth, 1), Math.Max(ClientHeight, 1));
            });
        }

        private void ShowWindow(bool visible)
        {
            OnWindowThread(() => Window.Visible = visible);
        }

        private void CloseWindow()
        {
            if (Window != null) Window.Dispose();
        }

        /// <summary>
        /// Runs on the thread that made the window (showing a window from another thread waits for
        /// that thread's messages): at once there, else once that thread handles its messages.
        /// </summary>
        private void OnWindowThread(Action action)
        {
            if (Window == null || Window.IsDisposed) return;
            if (!Window.InvokeRequired)
            {
                action();
                return;
            }

            Window.BeginInvoke(new MethodInvoker(() =>
            {
                if (!Window.IsDisposed) action();
            }));
        }
    }
}
