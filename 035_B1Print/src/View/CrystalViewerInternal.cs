/*
 * Hosts a report-preview window for an already open ReportDocument and ties it back to the form it
 * was opened from. OpenForm builds a Shared.View.CrystalViewer, shows it under FormType and
 * subscribes two static handlers. Page clicks go to the viewer's hyperlink handling, and the email
 * button re-runs the email report event on the parent form. EventItem forwards resize, activate
 * and close events of FormType forms to the matching DotNetForm, found by the form's unique id.
 * The parent form is held only by its uid, so it may already be closed when the email button is
 * pressed.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using Shared.View;
using System.Reflection;
using System.Windows.Forms;

namespace B1Print.View
{
    using B1Print.Control;
    using B1Print.Control.UI;
    using B1Print.IXVONIX;
    using B1Print.Model;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Windows.Forms;

    /// <summary>
    /// The window the contains the crystal viewer content
    /// 
    /// It is internal because it requires a ReportDocument to be open, and that might cause issue in
    /// the middle of B1, which is why we call it "internal" - since it shouldn't be possible to open
    /// the window without being inside of the B1Print addon (or without calling the "open method =
    /// OpenForm").
    /// 
    /// </summary>
    public class CrystalViewerInternal : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_CVCFORM";

        public CrystalViewerInternal(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// When the DotNetForm lookup returns null, resize and activate are ignored. Close is
        /// passed to DotNetForm.FormClosed by uid without any lookup.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
                {
                    var form = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (form != null)
                    {
                        form.Resized();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_ACTIVATE)
                {
                    var form = DotNetForm.GetFormsByUniqueId(eventForm.UniqueID);
                    if (form != null)
                    {
                        form.Active();
                    }
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE)
                {
                    DotNetForm.FormClosed(eventForm.UniqueID);
                }
            }
        }

        /// <summary>
        /// The parent uid and the configuration are packed into EmailEventArgs here and come back
        /// to CrystalViewerEmail, where the configuration arrives as e.Parameter. A null
        /// configuration selects the ReactToEvent overload that takes none.
        /// </summary>
        public static void OpenForm(ReportDocument reportDocument, string parentFormUid, ReportConfiguration overriddenConfigurationToUse)
        {
            var crystalViewer = new Shared.View.CrystalViewer(
                reportDocument,
                parentFormUid,
                new Shared.View.EmailEventArgs(parentFormUid, overriddenConfigurationToUse));
            crystalViewer.OpenForm(
                FormType,
                Translation.B1PrintAndDelivery,
                width: 1000,
                height: 900);
            crystalViewer.ClickPage += CrystalViewerClickPage;

            crystalViewer.Email += CrystalViewerEmail;
        }

        private static void CrystalViewerEmail(Shared.View.EmailEventArgs e)
        {
            B1Form parentForm;
            // IsFormOpen yields parentForm only when the uid still names an open form. Otherwise
            // the email cannot run and only an error is shown.
            if (B1Form.IsFormOpen(e.ParentFormUid, false, out parentForm))
            {
                var reportConfiguration = e.Parameter as ReportConfiguration;

                ExecutionResult executionResult;
                if (reportConfiguration != null)
                {
                    executionResult = new UiReportExecutionController()
                        .ReactToEvent(parentForm, ReportEvent.EmailButton, reportConfiguration, true, ExecutionSource.Window);
                }
                else
                {
                    executionResult = new UiReportExecutionController()
                        .ReactToEvent(parentForm, ReportEvent.EmailButton, true, ExecutionSource.Window);
                }

                // Block notifications are checked only when FinalizeExecution returns true. The
                // success or error status message below depends solely on
                // executionResult.Executed.
                if (Module.FinalizeExecution(parentForm, executionResult))
                {
                    Module.CheckForBlockNotifications(executionResult);
                }

                if (!executionResult.Executed)
                {
                    Notification.StatusbarError(Translation.ErrorDuringEmailPleaseCheckErrorWindow);
                }
                else
                {
                    Notification.StatusbarSuccess(Translation.EmailCompleted);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.OriginalWindowWasClosedSoUnableToEmail);
            }
        }

        private static void CrystalViewerClickPage(PageMouseEventArgs e)
        {
            CrystalViewer.HandleHyperLinkClick(e);
        }
    }
}
