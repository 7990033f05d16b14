/*
 * Shows a Crystal report in a window filled by a CrystalReportViewer. When the window closes, the
 * report document is closed and disposed. Any error from that is logged instead of thrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using SBO.Logging;

namespace B1Budget.View
{
	public class CrystalViewer : Form
	{
		private System.ComponentModel.IContainer components;
		internal CrystalReportViewer crystalReportViewerComponent;

		public CrystalViewer()
		{
			this.InitializeComponent();
		}

		private void CrystalViewerFormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// A ReportSource that is not a ReportDocument throws here, and the error is logged
				// in the catch below.
				ReportDocument reportDocument = (ReportDocument) this.crystalReportViewerComponent.ReportSource;
				reportDocument.Close();
				reportDocument.Dispose();
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Could not close Crystal Report Connection (" + ex.Message + ")", LogEntryType.Error);
			}
		}

		private void CrystalViewerLoad(object sender, EventArgs e)
		{
			// Clearing TopMost keeps the window from staying above other windows, and Activate
			// then brings it to the front once.
			this.TopMost = false;
			this.Activate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	    private void InitializeComponent()
		{
	        var resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalViewer));
	        this.crystalReportViewerComponent = new CrystalReportViewer();
	        this.SuspendLayout();
	        // 
	        // crystalReportViewerComponent
	        // 
	        this.crystalReportViewerComponent.ActiveViewIndex = -1;
	        this.crystalReportViewerComponent.BorderStyle = BorderStyle.FixedSingle;
	        this.crystalReportViewerComponent.Cursor = Cursors.Arrow;
	        this.crystalReportViewerComponent.Dock = DockStyle.Fill;
	        this.crystalReportViewerComponent.Location = new Point(0, 0);
	        this.crystalReportViewerComponent.Name = "crystalReportViewerComponent";
	        this.crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
	        this.crystalReportViewerComponent.Size = new Size(911, 478);
	        this.crystalReportViewerComponent.TabIndex = 0;
	        this.crystalReportViewerComponent.ToolPanelView = ToolPanelViewType.None;
	        // 
	        // CrystalViewer
	        // 
	        this.AutoScaleDimensions = new SizeF(6F, 13F);
	        this.AutoScaleMode = AutoScaleMode.Font;
	        this.ClientSize = new Size(911, 478);
	        this.Controls.Add(this.crystalReportViewerComponent);
	        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
	        this.Name = "CrystalViewer";
	        this.Text = "B1 Budget";
	        this.FormClosed += new FormClosedEventHandler(this.CrystalViewerFormClosed);
	        this.Load += new System.EventHandler(this.CrystalViewerLoad);
	        this.ResumeLayout(false);
		}
	}
}
