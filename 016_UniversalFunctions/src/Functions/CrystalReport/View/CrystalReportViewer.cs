/*
 * Windows Forms window that hosts the Crystal viewer control and turns special report hyperlinks
 * into drill-downs in the client. Page clicks reach HandleHyperLinkClick, which the internal
 * viewer also uses. When the window closes, the report document set as the viewer's source is
 * closed and disposed, and errors are only logged.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace UniversalFunctions.Functions.CrystalReport.View
{
    public class CrystalReportViewer : Form
    {
        public CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewerComponent;
        private IContainer components = null;

        public CrystalReportViewer()
        {
            InitializeComponent();
            crystalReportViewerComponent.ClickPage += HandleHyperLinkClickPrivate;
        }

        private static void HandleHyperLinkClickPrivate(object sender, CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            HandleHyperLinkClick(e);
        }

        /// <summary>
        /// http://$b1$/link?table=ORCT&amp;key=10000045
        /// </summary>
        /// <param name="e"></param>
        public static void HandleHyperLinkClick(CrystalDecisions.Windows.Forms.PageMouseEventArgs e)
        {
            var hyperLink = e.ObjectInfo.Hyperlink;

            if (hyperLink != null)
            {
                // The table group is greedy, so it runs to the last "&key=" in the link and the
                // key group takes the rest. IgnoreCase lets the prefix and parameter names match
                // in any case.
                var pattern = new Regex("http://\\$b1\\$/link\\?table=(?<table>.*)\\&key=(?<key>.*)", RegexOptions.IgnoreCase);
                var match = pattern.Match(hyperLink);
                // For a matching link, the counter is incremented and the click is marked handled
                // before the target is resolved, even if the table then turns out to be
                // unsupported.
                if (match.Success)
                {
                    Module.GoldenArrowDrillDown++;
                    e.Handled = true;
                    var tableName = match.Groups["table"].Value;
                    var sboObjectType = SBO.ID.ObjectType.GetFromTable(tableName);
                    // A table that maps to a built-in object type opens that object's form with
                    // the key. Otherwise the table name is tried as a configuration code, with the
                    // key stored in Module.CrystalGoldenArrowKey before activation. Anything else
                    // is reported on the status bar.
                    if (!string.IsNullOrEmpty(sboObjectType))
                    {
                        var objectType = (SAPbouiCOM.BoFormObjectEnum) System.Convert.ToInt32(sboObjectType);
                        var key = match.Groups["key"].Value;
                        // ReSharper disable once RedundantArgumentDefaultValue
                        SBO.UI.Connection.SboApplication.OpenForm(objectType, null, key);
                    }
                    else
                    {
                        if (UniversalFunctions.Control.ConfigurationController.GetConfiguration(tableName) != null)
                        {
                            Module.CrystalGoldenArrowKey = match.Groups["key"].Value;
                            Module.ActivateUniversalFunction(SBO.QuariFen.Addon.AddonData, SBO.UI.B1Form.ActiveForm, tableName);
                        }
                        else
                        {
                            SBO.UI.Notification.StatusbarError("Not supported crystal table link '{0}'. Please contact partner in order to get it supported", tableName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the TopMost flag that the external path sets and activates the window, so it
        /// comes to the front once without staying above all other windows.
        /// </summary>
        private void CrystalReportViewerLoad(object sender, System.EventArgs e)
        {
            // Make sure that the viewer is on top.
            TopMost = false;
            Activate();
        }

        private void CrystalReportViewerFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The source is cast to ReportDocument. Any failure while closing it is only
                // logged, so closing the window does not throw from here.
                var source = (CrystalDecisions.CrystalReports.Engine.ReportDocument)crystalReportViewerComponent.ReportSource;
                source.Close();
                source.Dispose();
            }
            catch (System.Exception ex)
            {
                SBO.Logging.Log.WriteDefaultLogEntry("Could not close Crystal Report Connection (" + ex.Message + ")", SBO.Logging.LogEntryType.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalReportViewer));
            crystalReportViewerComponent = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            SuspendLayout();
            // 
            // crystalReportViewerComponent
            // 
            crystalReportViewerComponent.ActiveViewIndex = -1;
            crystalReportViewerComponent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            crystalReportViewerComponent.Cursor = System.Windows.Forms.Cursors.Arrow;
            crystalReportViewerComponent.Dock = System.Windows.Forms.DockStyle.Fill;
            crystalReportViewerComponent.Location = new System.Drawing.Point(0, 0);
            crystalReportViewerComponent.Name = "crystalReportViewerComponent";
            crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
            crystalReportViewerComponent.Size = new System.Drawing.Size(554, 615);
            crystalReportViewerComponent.TabIndex = 0;
            crystalReportViewerComponent.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // CrystalReportViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(554, 615);
            Controls.Add(crystalReportViewerComponent);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "CrystalReportViewer";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "B1UP: Crystal Report Viewer";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosed += CrystalReportViewerFormClosed;
            Load += CrystalReportViewerLoad;
            ResumeLayout(false);

        }
        #endregion
    }
}
