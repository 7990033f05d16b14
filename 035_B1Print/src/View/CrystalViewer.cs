/*
 * Shows a Crystal report in a Windows Forms window and links it back to SAP Business One. When a
 * page is clicked, a hyperlink that matches the B1 link pattern opens either the matching B1 form
 * or a Universal Functions configuration. The Email button runs the email report event again
 * against the B1 form whose UID was passed to the constructor, using the overriding report
 * configuration when one was given. Closing the window and disposing it both close and dispose the
 * ReportDocument held as ReportSource, and any failure is logged rather than thrown.
 */
using System;
using System.Windows.Forms;

using SAPbouiCOM;

using SBO.ID;
using SBO.Logging;
using SBO.UI;
using B1Print.Control;

using CrystalDecisions.CrystalReports.Engine;
using SBO.UI.Events;
using System.Text.RegularExpressions;
using UniversalFunctions;
using B1Print.Control.UI;
using B1Print.Model;
using SBO.QuariFen;

namespace B1Print.View
{
    public partial class CrystalViewer : System.Windows.Forms.Form
    {
        /// <summary>
        /// UID of the B1 form this report belongs to; ButtonEmailClick looks the form up again by
        /// this value, and null hides the Email button.
        /// </summary>
        private readonly string _parentFormUid;
        /// <summary>
        /// When not null, this configuration goes to the ReactToEvent overload that takes one; null
        /// selects the overload without it.
        /// </summary>
        private readonly ReportConfiguration _overriddenConfigurationToUse;

        public CrystalViewer(string parentFormUid, ReportConfiguration overriddenConfigurationToUse)
        {
            InitializeComponent();
            _parentFormUid = parentFormUid;
            _overriddenConfigurationToUse = overriddenConfigurationToUse;

            // With no source form there is nothing to email against, so the button is hidden
            // instead of failing on click.
            if (parentFormUid == null)
            {
                buttonEmail.Visible = false;
            }

            // Every click on a report page goes through the hyperlink check below.
            crystalReportViewerComponent.ClickPage += HandleHyperLinkClick;
        }

        /// <summary>
        /// Adapter that matches the ClickPage delegate signature and forwards only the event data.
        /// </summary>
        private static void HandleHyperLinkClick(object sender, CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            HandleHyperLinkClick(e);
        }

        public static void HandleHyperLinkClick(CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            // Get that object information
            string link = e.ObjectInfo.Hyperlink;

            if (link != null)
            {
                Regex regex = new Regex(@"http://\$b1\$/link\?table=(?<table>.*)\&key=(?<key>.*)",
                                        RegexOptions.IgnoreCase);

                Match results = regex.Match(link);

                if (results.Success)
                {
                    // Counts each recognised drill-down link in the module feedback data.
                    Module.Feedback.GoldenArrowDrillDown += 1;

                    // Set for every matching link, including tables that turn out to be
                    // unsupported, so the viewer does not act on the link itself.
                    e.Handled = true;

                    string table = results.Groups["table"].Value;

                    string objectType = ObjectType.GetFromTable(table);

                    // An empty or null object type means the table maps to no B1 object, and the
                    // table name is then tried as a Universal Functions configuration.
                    if (!string.IsNullOrEmpty(objectType))
                    {
                        // The object type string has to be numeric; Convert.ToInt32 throws on
                        // anything else, and the result is used directly as the form object enum.
                        var formType = (BoFormObjectEnum)Convert.ToInt32(objectType);

                        string key = results.Groups["key"].Value;

                        SBO.UI.Connection.SboApplication.OpenForm(formType, null, key);
                    }
                    else // is UF configuration?
                    {
                        if (UniversalFunctions.Control.ConfigurationController.GetConfiguration(table) != null)
                        {
                            // The clicked key is handed over through this static value, which is
                            // set before the universal function is activated.
                            UniversalFunctions.Module.CrystalGoldenArrowKey = results.Groups["key"].Value;

                            UniversalFunctions.Module.ActivateUniversalFunction(Addon.AddonData, B1Form.ActiveForm, table);
                        }
                        else
                        {
                            Notification.StatusbarError(
                                "Not supported crystal table link '{0}'. Please contact partner in order to get it supported",
                                table);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the report once the window closes. If ReportSource is null or is not a
        /// ReportDocument, the exception is caught and only logged.
        /// </summary>
        private void CrystalViewerFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var reportDocument = (ReportDocument)crystalReportViewerComponent.ReportSource;
                reportDocument.Close();
                reportDocument.Dispose();
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Could not close Crystal Report Connection (" + exception.Message + ")",
                                         LogEntryType.Error);
            }
        }

        private void CrystalViewerLoad(object sender, EventArgs e)
        {
            // Clears TopMost so the viewer does not stay above other windows, then activates it
            // once.
            TopMost = false;
            Activate();
        }

        private void ButtonEmailClick(object sender, EventArgs e)
        {
            B1Form eventForm;

            // The email run needs the source B1 form to still be open; if it is gone, only the
            // error at the end is shown.
            if (B1Form.IsFormOpen(_parentFormUid, false, out eventForm, 0))
            {
                ExecutionResult result;

                if (_overriddenConfigurationToUse != null)
                {
                    result = new UiReportExecutionController().ReactToEvent(eventForm, ReportEvent.EmailButton, _overriddenConfigurationToUse, true, ExecutionSource.Window);

                }
                else
                {
                    result = new UiReportExecutionController().ReactToEvent(eventForm, ReportEvent.EmailButton, true, ExecutionSource.Window);
                }

                // Block notifications are checked only when FinalizeExecution returns true.
                if (Module.FinalizeExecution(eventForm, result))
                {
                    Module.CheckForBlockNotifications(result);
                }

                // Executed reports whether the email run actually took place; both outcomes return
                // here, so the closed-window message below only follows a failed lookup.
                if (!result.Executed)
                {
                    Notification.StatusbarError(LRF.Translation.ErrorDuringEmailPleaseCheckErrorWindow);
                    return;
                }

                Notification.StatusbarSuccess(LRF.Translation.EmailCompleted);
                return;
            }

            Notification.StatusbarError(LRF.Translation.OriginalWindowWasClosedSoUnableToEmail);
        }

        /// <summary>
        /// Closes the report document again with the same logging, then disposes the designer
        /// components and the base form; this runs even when FormClosed already closed it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                var reportDocument = (ReportDocument)crystalReportViewerComponent.ReportSource;
                reportDocument.Close();
                reportDocument.Dispose();
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Could not close Crystal Report Connection (" + exception.Message + ")",
                                         LogEntryType.Error);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
