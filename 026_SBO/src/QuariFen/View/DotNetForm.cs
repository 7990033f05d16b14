/*
 * Hosts a WinForms UserControl inside a Business One form by reparenting its window into the
 * form's native window. OpenForm stores the layout settings, then creates or loads the B1Form and
 * gives it a fresh GUID as its title. It hides the form and starts a background STA thread that
 * runs ShowForm. ShowForm finds the native window by that GUID title and restores the real title.
 * It then reparents and sizes the control, adds it to the static Forms registry, raises FormLoaded
 * and runs a message loop until the control is disposed. Outside code finds hosted controls in the
 * registry by form unique id, and FormClosed removes them, while WndProc and Resized keep the
 * control repainted and sized to the parent form.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Logging;
using SBO.UI;
using Application = System.Windows.Forms.Application;

#endregion

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Subclasses build their controls in InitComponents, which ShowForm calls on the hosting
    /// thread after reparenting, and can release resources in FormClosing.
    /// </summary>
    public class DotNetForm : UserControl
    {
        public delegate void FormLoadedEventHandler(DotNetForm sender, EventArgs e);

        /// <summary>
        /// Set by OpenForm. GetFormsByUniqueId dereferences it for every registered control, so it
        /// is non-null for every entry in Forms.
        /// </summary>
        public B1Form ParentB1Form;
        public object AdditionalParamatersForOnFormLoad;
        private string _formType;
        private string _formName;
        private IntPtr _parentForm;

        /// <summary>
        /// Controls are added at the end of ShowForm's first phase and removed by FormClosed or
        /// CloseSelf.
        /// </summary>
        private static readonly List<DotNetForm> Forms = new List<DotNetForm>();

        private int _width;
        private int _height;
        private BoFormBorderStyle _formBorderStyle;
        private DefaultWindowPosition _defaultWindowPosition;
        private BoFormStateEnum _formState;
        private Point _location;
        /// <summary>
        /// Stays true unless one of the OpenForm overloads taking a location and size is used.
        /// </summary>
        private bool _docked = true;
        /// <summary>
        /// Temporary form title used only so that ShowForm can find the native window.
        /// </summary>
        private string _guid;
        private Point _size;
        /// <summary>
        /// X and Y are subtracted from the parent client width and height in HandeResized. When
        /// this is null and the control is not docked, the size set in ShowForm never changes.
        /// </summary>
        private Point? _widhtFromSideAndHeightFromBottom;

        private Action<B1Form> _additionalDesign;
        /// <summary>
        /// Set just before the message loop starts, and WndProc ignores messages until then.
        /// </summary>
        private bool _formIsLoaded;
        /// <summary>
        /// Guards against nested repaints when Active's Refresh produces further paint messages.
        /// </summary>
        private bool _refreshingOnPaint;
        public bool WasLoadedFromXml;

        private IContainer components;

        public event FormLoadedEventHandler FormLoaded;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        public static DotNetForm GetFormsByUniqueId(string uniqueId)
        {
            return Forms.FirstOrDefault(dotNetForm => dotNetForm.ParentB1Form.UniqueID == uniqueId);
        }

        /// <summary>
        /// Compares exact runtime types, so instances of subclasses of baseType are not returned.
        /// </summary>
        public static List<DotNetForm> GetFromsByType(Type baseType)
        {
            return Forms.Where(dotNetForm => dotNetForm.GetType() == baseType).ToList();
        }

        /// <summary>
        /// Does nothing when no registered control has this id. Disposing the control also ends its
        /// message loop through the Disposed handler attached in ShowForm.
        /// </summary>
        public static void FormClosed(string uniqueId)
        {
            var form = GetFormsByUniqueId(uniqueId);
            if (form != null)
            {
                form.FormClosing();
                form.Dispose();
                Forms.Remove(form);
            }
        }

        /// <summary>
        /// Exceptions from cleanup are swallowed so that the error paths in ShowForm still reach
        /// Addon.ShowError.
        /// </summary>
        private void CloseSelf()
        {
            try
            {
                FormClosing();
                Dispose();
                Forms.Remove(this);
            }
            catch
            {
                
            }
        }

        public virtual void FormClosing()
        {
            
        }

        protected virtual void InitComponents()
        {
            
        }

        // Initialist a new instance of the DotNetForm class
        protected DotNetForm()
        {
            InitializeComponent();
            // Disables the WinForms check that throws when a control is touched from a thread
            // other than the one owning its handle.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Undocked variant: the control gets a fixed size and location inside the parent form.
        /// </summary>
        public B1Form OpenForm(string formType, string formName, int width, int height,
                               BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition,
                               BoFormStateEnum formState, Point location, Point size,
                              Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null,
                             bool loadFromXml = true)
        {
            _docked = false;
            _size = size;
            _location = location;

            return OpenForm(formType, formName, width, height, boFormBorderStyle, defaultWindowPosition, formState,
                            additionalDesign, additionalParamatersForOnFormLoad, loadFromXml);
        }

        /// <summary>
        /// Undocked variant whose size follows the parent, keeping the given distance from the
        /// right and bottom edges.
        /// </summary>
        public B1Form OpenForm(string formType, string formName, int width, int height,
                               BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition,
                               BoFormStateEnum formState, Point location, Point size, Point widthFromSideAndHeightFromBottom,
                              Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null,
                             bool loadFromXml = true)
        {
            _docked = false;
            _size = size;
            _widhtFromSideAndHeightFromBottom = widthFromSideAndHeightFromBottom;
            _location = location;

            return OpenForm(formType, formName, width, height, boFormBorderStyle, defaultWindowPosition, formState,
                            additionalDesign, additionalParamatersForOnFormLoad, loadFromXml);
        }

        /// <summary>
        /// Returns at once with the B1 form still hidden, because the control is attached later on
        /// the new thread. FormLoaded signals when that is done.
        /// </summary>
        public B1Form OpenForm(string formType, string formName, int width, int height,
                               BoFormBorderStyle boFormBorderStyle = BoFormBorderStyle.fbs_Sizable, DefaultWindowPosition defaultWindowPosition = DefaultWindowPosition.Centered,
                               BoFormStateEnum formState = BoFormStateEnum.fs_Restore,
                               Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null,
                               bool loadFromXml = true)
        {
            _additionalDesign = additionalDesign;
            _formState = formState;
            _defaultWindowPosition = defaultWindowPosition;
            _formBorderStyle = boFormBorderStyle;
            _formType = formType;
            _formName = formName;
            _height = height;
            _width = width;
            AdditionalParamatersForOnFormLoad = additionalParamatersForOnFormLoad;
            _guid = Guid.NewGuid().ToString();

            // Used only when a new B1Form has to be created, not when a saved XML design is found.
            var guid = B1Form.GenerateUniqueFormUid();

            if (loadFromXml)
            {
                ParentB1Form = B1Form.GetFromXml(_formType);
            }

            if (ParentB1Form == null)
            {
                ParentB1Form = new B1Form(guid, _guid, _formType, _formBorderStyle, _width, _height)
                               {SupportedModes = BoAutoFormMode.afm_Ok};
            }
            else
            {
                WasLoadedFromXml = true;
                // A form loaded from XML keeps its saved design, so only the title is replaced
                // with the GUID used for the window lookup.
                ParentB1Form.Title = _guid;
            }

            ParentB1Form.Visible = false;
            // WinForms controls and Application.Run need an STA thread. Marking it as background
            // keeps it from holding the process open.
            var thread = new Thread(ShowForm);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();

            return ParentB1Form;
        }

        public void OnFormLoaded(EventArgs e)
        {
            var handler = FormLoaded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ShowForm()
        {
            try
            {
                // A zero handle means no window with the GUID title exists. The exception then
                // leads to CloseSelf and an error message.
                _parentForm = FindSapWindows.FindWindow(_guid);

                if (_parentForm == IntPtr.Zero)
                {
                    throw new Exception("Could not find the form created");
                }

                ParentB1Form.Title = _formName;
                ParentB1Form.Visible = true;

                // Only Centered changes the position. Any other value leaves the form where
                // Business One places it.
                switch (_defaultWindowPosition)
                {
                    case DefaultWindowPosition.Centered:
                        ParentB1Form.Centrer();
                        break;
                }

                ParentB1Form.State = _formState;

                // SetParentWithoutUser32 is tried first. Only when it returns false is the user32
                // SetParent used, with the style change on the parent.
                if (!FindSapWindows.SetParentWithoutUser32(this, _parentForm))
                {
                    SetParent(Handle, _parentForm);
                    ChangeStyle(_parentForm);
                }
                InitComponents();

                if (_docked)
                {
                    Dock = DockStyle.Fill;
                }
                else
                {
                    Size = new Size(_size);
                    Location = _location;
                }

                Resized();
                Show();

                Forms.Add(this);

                // The additional design step runs only in design notification mode or for an
                // XML-loaded form. It runs frozen and is then written back with SaveToXML.
                if (ParentB1Form.CurrentlyInDesignNotificationMode || WasLoadedFromXml)
                {
                    if (_additionalDesign != null)
                    {
                        try
                        {
                            ParentB1Form.Freeze();

                            _additionalDesign(ParentB1Form);

                            ParentB1Form.SaveToXML();
                        }
                        finally
                        {
                            ParentB1Form.UnFreeze();
                        }
                    }
                }
                OnFormLoaded(new EventArgs());
            }
            catch (Exception exception)
            {
                CloseSelf();
                Addon.ShowError(exception);
            }

            try
            {
                Application.ThreadException += ApplicationThreadException;
                var applicationContext = new ApplicationContext();
                // Disposing the control ends Application.Run, which lets the hosting thread
                // finish.
                Disposed += (sender, e) => applicationContext.ExitThread();

                _formIsLoaded = true;

                Application.Run(applicationContext);
            }
            catch (Exception exception)
            {
                // Exceptions whose stack trace matches one of these three control-library frames
                // are only logged and the control stays open. Any other exception closes it and is
                // shown to the user.
                if (exception.StackTrace.Contains("DevExpress.XtraScheduler.Native.WinFormsSchedulerMouseHandler.CalculateHitInfo(Point pt)"))
                {
                    Log.WriteDefaultLogEntry(exception.ToString());
                }
                else if (exception.StackTrace.Contains("DevExpress.XtraBars.Controls.CustomLinksControl.InternalControlLinks.DestroyLinks()"))
                {
                    Log.WriteDefaultLogEntry(exception.ToString());
                }
                else if (exception.StackTrace.Contains("DevExpress.XtraBars.BarDockControl.Dispose(Boolean disposing)"))
                {
                    Log.WriteDefaultLogEntry(exception.ToString());
                }
                else
                {
                    CloseSelf();
                    Addon.ShowError(exception);
                }
            }
        }

        /// <summary>
        /// Once loaded, a WM_PAINT for either the parent window or this control triggers Active,
        /// after base processing has already handled the message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (_formIsLoaded)
            {
                if (m.HWnd == _parentForm || m.HWnd == Handle)
                {
                    switch (m.Msg)
                    {
                        case ((int) WindowsMessageIdentifier.WM_PAINT):
                            if (!_refreshingOnPaint)
                            {
                                _refreshingOnPaint = true;
                                try
                                {
                                    Active();
                                }
                                finally
                                {
                                    _refreshingOnPaint = false;
                                }
                            }
                            break;
                    }
                }
            }
        }

        private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.WriteDefaultLogEntry(String.Format("An unhandled ThreadException happened in the hosted .Net Form: {0}", e));
        }

        /// <summary>
        /// Refresh is marshalled with BeginInvoke when called from a thread other than the
        /// control's own, so the caller does not wait for it.
        /// </summary>
        public void Active()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Refresh));
            }
            else
            {
                Refresh();
            }
        }

        public void Resized()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(HandeResized));
            }
            else
            {
                HandeResized();
            }
        }

        /// <summary>
        /// Docked controls fill the parent client area. With an offset, a client area of 800x600
        /// and an offset of (20,50) gives 780x550. Undocked without an offset, only Refresh runs.
        /// </summary>
        private void HandeResized()
        {
            if (_docked)
            {
                Size = new Size(ParentB1Form.ClientWidth, ParentB1Form.ClientHeight);
            }
            else
            {
                if (_widhtFromSideAndHeightFromBottom.HasValue)
                {
                    Size = new Size(ParentB1Form.ClientWidth - _widhtFromSideAndHeightFromBottom.Value.X, ParentB1Form.ClientHeight - _widhtFromSideAndHeightFromBottom.Value.Y);
                }
            }
            Refresh();
        }

        /// <summary>
        /// Reads the value at index -16 of the given window and sets bit 0x2000000 only when it is
        /// clear, keeping all other bits unchanged.
        /// </summary>
        private void ChangeStyle(IntPtr window)
        {
            var wndStyle = GetWindowLong(window, -16);

            if ((wndStyle & 0x2000000L) == 0)
            {
                SetWindowLong(window, -16, (IntPtr) (wndStyle | 0x2000000));
            }
        }

        /// <summary>
        /// Releases the designer container before the base disposal. Disposal also raises Disposed,
        /// which stops the hosting message loop.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
