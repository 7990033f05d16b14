/*
 * A hidden WinForms form that owns every hosted .NET control and marshals their creation onto its
 * own thread. CreateHostedWindow and InitiateDotNetUserControl lock a static object and Invoke
 * onto this form's thread. There they load a control into a B1 form, temporarily swapping the
 * form's title to an identifier during loading. Loaded hoster forms are kept in _forms. Close
 * removes them, resize and activate events are forwarded to them by UniqueID, and a one-second
 * timer repeatedly calls Activated on those whose B1 form is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Logging;
using SBO.UI.HostedForm.Control;
using SBO.UI.HostedForm.View;
using Colors = System.Drawing.Color;
using Columns = SAPbouiCOM.Columns;
using Grid = SAPbouiCOM.Grid;
using Point = System.Drawing.Point;
using Timer = System.Threading.Timer;

namespace SBO.UI.HostedForm.View
{
    internal class MainHosterForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// These are the loaded hoster forms. Add, remove and the timer snapshot take this list's
        /// lock.
        /// </summary>
        private readonly List<AbstractHosterForm> _forms = new List<AbstractHosterForm>();
        /// <summary>
        /// This static lock serializes window creation and control initiation across the Invoke
        /// calls.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// The timer is created on the first successful CreateHostedWindow and then reused.
        /// </summary>
        private Timer _timerReloadWindow;
        private IContainer components;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B1Form CreateHostedWindow(B1Form existingForm, HostedB1Form hostedB1Form)
        {
            lock (Lock)
            {
                // Invoke blocks until the work has run on this form's thread, then returns the
                // B1Form, or null if creation failed.
                return (B1Form)Invoke(new Func<B1Form>(() =>
                    DoCreateNewDashBoard(existingForm, hostedB1Form)
                ));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private B1Form DoCreateNewDashBoard(B1Form existingForm, HostedB1Form hostedB1Form)
        {
            try
            {
                // When no existing form is passed, the definition's DesignForm is used, and
                // FormLoaded is called only in that case.
                bool existing = true;

                if (existingForm == null)
                {
                    existing = false;
                    existingForm = hostedB1Form.DesignForm;
                }

                string oldFormTitle = existingForm.Title;

                string uniqueFormId = Guid.NewGuid().ToString();

                // A fresh GUID is set as the title and passed to LoadForm alongside it. The
                // original title is restored after loading.
                existingForm.Title = uniqueFormId;
                
                var formHosterForm = hostedB1Form.HostedUserControl;
                formHosterForm.LoadForm(existingForm, uniqueFormId);


                // Design notification is ended before the form is maximized, its title restored
                // and it is selected.
                existingForm.EndDesignNotification();
                existingForm.State = BoFormStateEnum.fs_Maximized;
                existingForm.Title = oldFormTitle;
                existingForm.Select();

                lock (_forms)
                {
                    // The form is added before it is initialized and shown, so lookups by UniqueID
                    // can already find it.
                    _forms.Add(formHosterForm);
                }

                formHosterForm.InitializeForm();
                formHosterForm.Show();
                formHosterForm.Resized();

                if (!existing)
                {
                    hostedB1Form.FormLoaded(existingForm);
                }

                if (_timerReloadWindow == null)
                {
                    // With a zero due time the timer fires immediately and then every second, on
                    // thread-pool threads rather than this form's thread.
                    _timerReloadWindow = new Timer(RefreshWindowCallback, null, TimeSpan.Zero, new TimeSpan(0, 0, 1));
                }

                return existingForm;
            }
            catch (Exception exception)
            {
                // Any failure is shown to the user, and null is returned to the caller of
                // CreateHostedWindow.
                Addon.ShowError(exception);
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsUserControlAlreadyLoaded(string uniqueId)
        {
            // A hoster form matches when its parent B1 form has this UniqueID.
            return _forms.Any(x => x.ParentB1Form.UniqueID == uniqueId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void HandleResize(string uniqueId)
        {
            var formByUniqueId = GetFormByUniqueId(uniqueId);
            if (formByUniqueId != null)
            {
                formByUniqueId.Resized();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void HandleClose(string uniqueId)
        {
            AbstractHosterForm formByUniqueId = GetFormByUniqueId(uniqueId);
            if (formByUniqueId != null)
            {
                lock (_forms)
                {
                    // The form is removed from the list before Closed is called, so the refresh
                    // timer stops touching it.
                    _forms.Remove(formByUniqueId);
                }
                formByUniqueId.Closed();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void HandleActivate(string uniqueId)
        {
            AbstractHosterForm formByUniqueId = GetFormByUniqueId(uniqueId);
            if (formByUniqueId != null)
            {
                formByUniqueId.Activated();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AbstractHosterForm GetFormByUniqueId(string uniqueId)
        {
            // Returns the first match, or null. HandleResize, HandleClose and HandleActivate then
            // do nothing.
            return _forms.FirstOrDefault(dotNetForm => dotNetForm.ParentB1Form.UniqueID == uniqueId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetNumberOfOpenForms(string formType)
        {
            // Forms are counted by the parent B1 form's TypeEx.
            return _forms.Count(x => x.ParentB1Form.TypeEx == formType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<AbstractHosterForm> GetFormsByFormType(string formType)
        {
            return _forms.Where(x => x.ParentB1Form.TypeEx == formType).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshWindowCallback(object state)
        {
            // A copy is taken under the lock, so Activated can run while forms are added or
            // removed.
            var forms = new List<AbstractHosterForm>();
            lock (_forms)
            {
                forms.AddRange(_forms);
            }
            
            foreach (AbstractHosterForm hosterForm in forms)
            {
                try
                {
                    // Hidden B1 forms are skipped, and an exception on one form is logged without
                    // stopping the others.
                    if (hosterForm.ParentB1Form.Visible)
                    {
                        hosterForm.Activated();
                    }
                }
                catch (Exception exception)
                {
                    Log.WriteDefaultLogEntry("Exception reloading Hosted Windows: " + exception);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MainHosterForm()
        {
            // Negative coordinates, a 1×1 size and zero opacity keep the form from appearing, even
            // though it is shown and run.
            Visible = false;
            Location = new Point(-2000, -2000);
            Size = new Size(1, 1);
            InitializeComponent();
            Hide();
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Opacity = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnLoad(EventArgs e)
        {
            // Application.Run makes the form visible, so Visible is reset here before loading
            // continues.
            Visible = false;
            ShowInTaskbar = false;
            base.OnLoad(e);
        }

        protected override CreateParams CreateParams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                CreateParams @params = base.CreateParams;
                // This adds an extended window style flag to what the base form uses.
                @params.ExStyle |= 0x80;
                return @params;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InitiateDotNetUserControl(ModuleFormAdapterEx form, DotNetUserControl dotNetUserControl)
        {
            lock (Lock)
            {
                Invoke(new Action(() =>
                {
                    string formTitle = form.Title;
                    // The title is swapped to the form's UniqueID, the same identifier LoadForm
                    // passes to FindSapWindows.FindWindow, and restored at the end.
                    form.Title = form.UniqueID;
                    // This already runs on this form's thread, so the nested Invoke in
                    // CreateUsercontrolInstance executes the factory directly.
                    UserControl usercontrolInstance = CreateUsercontrolInstance(dotNetUserControl.Control);
                    dotNetUserControl.CreatedUserControl = usercontrolInstance;
                    usercontrolInstance.LoadForm(form);
                    usercontrolInstance.HandleResize(dotNetUserControl.Placement, form);


                    // A FromPane or ToPane of 0 means the control shows on every pane. Otherwise
                    // it shows only within the range: with FromPane 2 and ToPane 3, it is hidden
                    // on pane 1 and shown on pane 3.
                    if (dotNetUserControl.Placement.FromPane == 0
                        || dotNetUserControl.Placement.ToPane == 0
                        || (form.PaneLevel >= dotNetUserControl.Placement.FromPane && form.PaneLevel <= dotNetUserControl.Placement.ToPane))
                    {
                        usercontrolInstance.Show();
                    }
                    else
                    {
                        usercontrolInstance.Hide();
                    }

                    form.Title = formTitle;
                }));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal UserControl CreateUsercontrolInstance(Func<UserControl> createUserControl)
        {
            // The factory runs on this form's thread, so the new control's handle belongs to it.
            return (UserControl)Invoke(createUserControl);
        }

        #region Begin

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when disposing explicitly.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This sets the form's initial layout and keeps it minimized and out of the taskbar before
        /// the constructor's own overrides.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(254, 195);
            FormBorderStyle = FormBorderStyle.None;
            Name = "HosterForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            WindowState = FormWindowState.Minimized;

            ResumeLayout(false);
        }
        #endregion End
    }
}
