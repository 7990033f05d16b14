/*
 * Extension methods that embed WinForms UserControls into B1 form windows and keep them sized and
 * visible. LoadForm finds the native window by the form's UniqueID and reparents the control into
 * it, falling back to Win32 SetParent. After that, the Handle* methods route show, hide, refresh
 * and resize work onto the control's owning thread: show, hide and refresh are posted
 * asynchronously, while resize waits for completion. GetParentB1Form maps a control back to its
 * module form.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.Logging;
using SBO.UI.HostedForm.View;

namespace SBO.UI.HostedForm.Control
{
    public static class UserControlHosterExtensions
    {
        #region Helper Methods

        /// <summary>
        /// A single static lock serializes every LoadForm call, so window lookup and reparenting
        /// never interleave.
        /// </summary>
        static readonly object Locker = new object();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ModuleFormAdapterEx GetParentB1Form(this UserControl userControl)
        {
            // Returns the Form of the first module form whose DotNetUserControls contain an entry
            // equal to this control, or null if none matches.
            foreach (ModuleFormAdapterExWrapper moduleForm in ModuleFormAdapterExFormController.ModuleForms)
            {
                if (moduleForm.Form.DotNetUserControls.Controls.Any(x => x.Control.Equals(userControl)))
                {
                    return moduleForm.Form;
                }
            }

            return null;
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleShow(this UserControl userControl)
        {
            // Invoke methods if required.
            if (userControl.InvokeRequired)
            {
                // BeginInvoke posts the call to the control's thread and returns without waiting.
                // On the owning thread, the call runs directly instead.
                userControl.BeginInvoke(new MethodInvoker(userControl.DoShow));
                return;
            }
            userControl.DoShow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleHide(this UserControl userControl)
        {
            // Invoke methods if required.
            if (userControl.InvokeRequired)
            {
                // This is posted asynchronously, like HandleShow.
                userControl.BeginInvoke(new MethodInvoker(userControl.DoHide));
                return;
            }
            userControl.DoHide();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DoShow(this UserControl userControl)
        {
            userControl.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DoHide(this UserControl userControl)
        {
            userControl.Hide();
        }

        #region WindowsAPI - Loading control

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadForm(this UserControl userControl, B1Form parentB1Form)
        {
            lock (Locker)
            {
                // The native window is located by the B1 form's UniqueID, so the form must already
                // exist when this is called.
                var windowHandle = FindSapWindows.FindWindow(parentB1Form.UniqueID);

                if (windowHandle == IntPtr.Zero)
                {
                    // A zero handle means no matching window was found. Loading stops here rather
                    // than reparenting into nothing.
                    throw new Exception("Could not find the form created");
                }

                // FindSapWindows is tried first. The Win32 calls below run only when it returns
                // false.
                if (!FindSapWindows.SetParentWithoutUser32(userControl, windowHandle))
                {
                    // Reading userControl.Handle creates the control's handle if needed before it
                    // is reparented into the B1 window.
                    SetParent(userControl.Handle, windowHandle);
                    // The clip-children style is set only on the fallback path.
                    ChangeStyle(windowHandle);
                }
            }


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ChangeStyle(IntPtr window)
        {
            const int GWL_STYLE = -16;
            uint style = GetWindowLong(window, GWL_STYLE);
            const int WS_CLIPCHILDREN = 0x02000000;
            // If the bit is already set, the window is left untouched.
            if ((style & WS_CLIPCHILDREN) != 0)
                return;

            // This ORs the bit into the current style. For example, 0x10000000 becomes 0x12000000.
            SetWindowLong(window, GWL_STYLE, (IntPtr)(long)(style | WS_CLIPCHILDREN));
        }
        #endregion WindowsAPI - Loading control

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CallMethod(this UserControl userControl, Action action)
        {
            // A null action is silently skipped. Otherwise, the action runs synchronously on the
            // control's thread.
            if (action != null)
                userControl.Invoke(new MethodInvoker(action));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleResize(this UserControl userControl, DotNetUserControlPlacement placement, ModuleFormAdapterEx form)
        {
            // Resizing is skipped until the control has a handle, which only exists once it has
            // been created.
            if (!userControl.IsHandleCreated)
                return;

            if (userControl.InvokeRequired)
            {
                // Unlike show and hide, this uses synchronous Invoke, so the new size is applied
                // before the method returns.
                userControl.Invoke(new MethodInvoker(() => DoResize(userControl, placement, form)));
                return;
            }

            DoResize(userControl, placement, form);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DoResize(this UserControl userControl, DotNetUserControlPlacement placement, ModuleFormAdapterEx form)
        {
            switch (placement.PlacementType)
            {
                case DotNetUserControlPlacementType.Docked:
                    // A docked control fills the whole client area of the module form.
                    userControl.Size = new System.Drawing.Size(form.ClientWidth, form.ClientHeight);
                    break;
                case DotNetUserControlPlacementType.FreePlacement:
                    // This cast assumes every FreePlacement-typed placement is a FreePlacement
                    // instance.
                    var freePlacement = (FreePlacement)placement;
                    userControl.Location = new System.Drawing.Point(freePlacement.Left, freePlacement.Top);
                    // The four values act as margins. With an 800×600 client area and Left 10, Top
                    // 20, Right 30, Bottom 40, the control sits at (10, 20) with size 760×540.
                    var width = form.ClientWidth - freePlacement.Left - freePlacement.Right;
                    var height = form.ClientHeight - freePlacement.Top - freePlacement.Bottom;

                    userControl.Size = new System.Drawing.Size(width, height);
                    break;
                default:
                    // Any placement type other than the two handled ones throws here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion Helper Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleActivated(this UserControl userControl)
        {
            if (userControl.InvokeRequired)
            {
                // The refresh is posted asynchronously when called from another thread.
                userControl.BeginInvoke(new MethodInvoker(userControl.Refresh));
                return;
            }

            userControl.Refresh();
        }
    }
}
