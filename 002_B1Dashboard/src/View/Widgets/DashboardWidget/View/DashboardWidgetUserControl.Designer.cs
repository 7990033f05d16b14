namespace B1Dashboard.View.Widgets.DashboardWidget.View
{
    partial class DashboardWidgetUserControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.DashboardWin.DashboardViewer dashboardViewer;
        private System.Windows.Forms.Label labelYouDoNotHavePermission;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dashboardViewer = new DevExpress.DashboardWin.DashboardViewer(this.components);
            this.labelYouDoNotHavePermission = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dashboardViewer)).BeginInit();
            this.SuspendLayout();
            // 
            // dashboardViewer
            // 
            this.dashboardViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashboardViewer.Location = new System.Drawing.Point(0, 0);
            this.dashboardViewer.Name = "dashboardViewer";
            this.dashboardViewer.Size = new System.Drawing.Size(755, 486);
            this.dashboardViewer.TabIndex = 0;
            // 
            // labelYouDoNotHavePermission
            // 
            this.labelYouDoNotHavePermission.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelYouDoNotHavePermission.Location = new System.Drawing.Point(0, 0);
            this.labelYouDoNotHavePermission.Name = "labelYouDoNotHavePermission";
            this.labelYouDoNotHavePermission.Size = new System.Drawing.Size(755, 486);
            this.labelYouDoNotHavePermission.TabIndex = 1;
            this.labelYouDoNotHavePermission.Text = "You do not have permission to access this dashboard.";
            this.labelYouDoNotHavePermission.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelYouDoNotHavePermission.Visible = false;
            // 
            // DashboardWidgetUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelYouDoNotHavePermission);
            this.Controls.Add(this.dashboardViewer);
            this.Name = "DashboardWidgetUserControl";
            this.Size = new System.Drawing.Size(755, 486);
            ((System.ComponentModel.ISupportInitialize)(this.dashboardViewer)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
