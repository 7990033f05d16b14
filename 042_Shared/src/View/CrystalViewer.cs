/*
 * Hosts a Crystal Reports viewer for a given ReportDocument in a .NET form, raising Email when its
 * email button is clicked and forwarding the viewer's page clicks through ClickPage. A null parent
 * form UID hides the email button, and disposal closes and disposes the report.
 */
using System;
using System.Windows.Forms;
using SBO.QuariFen.View;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using SBO.Logging;
using Shared.Properties;

namespace Shared.View
{
    public partial class CrystalViewer : DotNetForm
    {
        private readonly string _parentFormUid;
        /// <summary>
        /// Passed unchanged to every Email handler; it is null when the constructor gets no value
        /// for it.
        /// </summary>
        private readonly EmailEventArgs _emailEventArgs;

        public event EmailDelegate Email;

        public delegate void EmailDelegate(EmailEventArgs e);

        public void InvokeEmail()
        {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot cause a null reference.
            var email = Email;
            if (email != null) email(_emailEventArgs);
        }

        public event ClickPageDelegate ClickPage;

        public delegate void ClickPageDelegate(PageMouseEventArgs e);

        private ReportDocument Report { get; set; }

        public CrystalViewer(ReportDocument rep, string parentFormUid, EmailEventArgs emailEventArgs = null)
        {
            _parentFormUid = parentFormUid;
            _emailEventArgs = emailEventArgs;
            Report = rep;
        }

        protected override void InitComponents()
        {
            InitializeComponent();

            // A null parent form UID hides the email button, so Email cannot then be raised from
            // the form.
            if (_parentFormUid == null)
                buttonEmailDoc.Visible = false;

            // Assign the report source.
            crystalReportViewerComponent.ReportSource = Report;
            crystalReportViewerComponent.ClickPage += HandleClickPage;
        }

        private void HandleClickPage(object sender, PageMouseEventArgs e)
        {
            OnClickPage(e);
        }

        private void OnClickPage(PageMouseEventArgs pageMouseEventArgs)
        {
            var clickPage = ClickPage;
            if (clickPage != null)
                clickPage(pageMouseEventArgs);
        }

        protected override void Dispose(bool disposing)
        {
            // Errors while closing the report are logged and swallowed so the components and the
            // base class are still disposed.
            try
            {
                Report.Close();
                Report.Dispose();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error in CrystalViewer (Internal) when closing: {0}", ex));
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void ButtonEmailDocClick(object sender, EventArgs e)
        {
            InvokeEmail();
        }
    }
}
