/*
 * Embeds a Windows Forms control inside an existing host window that is found by a GUID, by making
 * the host window its parent. LoadForm must run first: it stores the owning B1Form and the found
 * window handle, and the resize handler later reads the form's client size. Activated, Resized and
 * Closed can be called from any thread, and each one queues its work onto the control's UI thread
 * with BeginInvoke when that is needed. Closing runs the FormClosing hook and then disposes the
 * control. Subclasses supply InitializeForm and can override FormLoaded, FormClosing and Resized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SBO.QuariFen.Control;

namespace SBO.UI.HostedForm.View
{
    public abstract class AbstractHosterForm : UserControl
    {
        /// <summary>
        /// Set by LoadForm. HandelResized reads its client size, so LoadForm must run before any
        /// resize.
        /// </summary>
        public B1Form ParentB1Form;

        private string _windowGuid;
        private IntPtr _parentFormIntPtr;
        /// <summary>
        /// The lock is static, so it is shared by every instance: only one LoadForm at a time,
        /// across all hosted controls, does the lookup and the reparenting.
        /// </summary>
        private static readonly object Locker = new object();
        private IContainer components;

        public abstract void InitializeForm();


        private string WindowGuid { get { return _windowGuid; } set { _windowGuid = value; } }

        public IntPtr ParentFormIntPtr { get { return _parentFormIntPtr; } private set { _parentFormIntPtr = value; } }

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// If the helper's own reparenting reports failure, the code falls back to Win32 SetParent
        /// on this control's Handle. It then adds the clip-children style to the parent window.
        /// </summary>
        public void LoadForm(B1Form parentB1Form, string windowGuid)
        {
            lock (Locker)
            {
                ParentB1Form = parentB1Form;
                WindowGuid = windowGuid;
                ParentFormIntPtr = FindSapWindows.FindWindow(WindowGuid);

                // A zero handle means no window matched the GUID. The exception is thrown after
                // ParentB1Form and WindowGuid have already been assigned.
                if (ParentFormIntPtr == IntPtr.Zero)
                {
                    throw new Exception("Could not find the form created");
                }
                if (!FindSapWindows.SetParentWithoutUser32(this, ParentFormIntPtr))
                {
                    SetParent(Handle, ParentFormIntPtr);
                    ChangeStyle(ParentFormIntPtr);
                }
            }
        }

        /// <summary>
        /// FreePlacementHosterForm.InitializeForm calls this first, so the components container
        /// exists before Dispose looks at it.
        /// </summary>
        public void CallInitializeComponents()
        {
            InitializeComponent();
        }

        public virtual void FormClosing()
        {
            //Default do nothing
        }

        public virtual void FormLoaded()
        {

        }

        /// <summary>
        /// Fills the whole parent client area: a client area of 800 by 600 gives a control of 800
        /// by 600.
        /// </summary>
        private void HandelResized()
        {
            Size = new Size(ParentB1Form.ClientWidth, ParentB1Form.ClientHeight);
        }

        public void Activated()
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the repaint and returns at once, so the calling thread does
                // not wait for it.
                BeginInvoke(new MethodInvoker(Refresh));
            }
            else
            {
                Refresh();
            }
        }

        public virtual void Resized()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(HandelResized));
            }
            else
            {
                HandelResized();
            }
        }

        public void Closed()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DoClose));
            }
            else
            {
                DoClose();
            }
        }

        /// <summary>
        /// Runs on the UI thread. FormClosing runs before Dispose, so overrides can still reach
        /// child controls. Exceptions from either call go no further than this method.
        /// </summary>
        private void DoClose()
        {
            try
            {
                FormClosing();
                Dispose();
                GC.Collect();
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Reads the style through GWL_STYLE (-16). If WS_CLIPCHILDREN is already set, nothing is
        /// written. Otherwise the bit is ORed in, for example 0x00CF0000 becomes 0x02CF0000.
        /// </summary>
        private void ChangeStyle(IntPtr window)
        {
            const int gwlStyle = (-16);
            const int wsClipChildren = 0x02000000;
            uint nStyle;

            nStyle = GetWindowLong(window, gwlStyle);
            if ((nStyle & wsClipChildren) != 0)
            { // the style is already applied, then do nothing
                return;
            }

            SetWindowLong(window, gwlStyle, (IntPtr)(nStyle | (uint)wsClipChildren));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
