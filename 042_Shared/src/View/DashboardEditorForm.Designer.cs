namespace Shared.View
{
    partial class DashboardEditorForm
    {
        private readonly Shared.Model.DashboardEditorModel _editModel;
        private readonly System.Action<Shared.Model.DashboardEditorModel> _saveAction;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.DashboardWin.DashboardDesigner dashboardDesigner;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.BarButtonItem fileSaveBarItem1;
        private DevExpress.XtraBars.BarButtonItem fileSaveAsBarItem1;
        private DevExpress.XtraBars.BarButtonItem newDataSourceBarItem1;
        private DevExpress.XtraBars.BarButtonItem editSqlConnectionBarItem1;
        private DevExpress.XtraBars.BarButtonItem renameDataSourceBarItem1;
        private DevExpress.XtraBars.BarButtonItem deleteDataSourceBarItem1;
        private DevExpress.XtraBars.BarButtonItem serverModeBarItem1;
        private DevExpress.XtraBars.BarButtonItem dashboardAutomaticUpdatesBarItem1;
        private DevExpress.XtraBars.BarButtonItem updateDataBarItem1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dashboardDesigner = new DevExpress.DashboardWin.DashboardDesigner();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.fileSaveBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.fileSaveAsBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.newDataSourceBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.editSqlConnectionBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.renameDataSourceBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.deleteDataSourceBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.serverModeBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.dashboardAutomaticUpdatesBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.updateDataBarItem1 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.dashboardDesigner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // bar items
            // 
            this.fileSaveBarItem1.Caption = "Save";
            this.fileSaveBarItem1.Name = "fileSaveBarItem1";
            this.fileSaveAsBarItem1.Caption = "Save As";
            this.fileSaveAsBarItem1.Name = "fileSaveAsBarItem1";
            this.newDataSourceBarItem1.Caption = "New Data Source";
            this.newDataSourceBarItem1.Name = "newDataSourceBarItem1";
            this.editSqlConnectionBarItem1.Caption = "Edit Connection";
            this.editSqlConnectionBarItem1.Name = "editSqlConnectionBarItem1";
            this.renameDataSourceBarItem1.Caption = "Rename";
            this.renameDataSourceBarItem1.Name = "renameDataSourceBarItem1";
            this.deleteDataSourceBarItem1.Caption = "Delete";
            this.deleteDataSourceBarItem1.Name = "deleteDataSourceBarItem1";
            this.serverModeBarItem1.Caption = "Server Mode";
            this.serverModeBarItem1.Name = "serverModeBarItem1";
            this.dashboardAutomaticUpdatesBarItem1.Caption = "Automatic Updates";
            this.dashboardAutomaticUpdatesBarItem1.Name = "dashboardAutomaticUpdatesBarItem1";
            this.updateDataBarItem1.Caption = "Update";
            this.updateDataBarItem1.Name = "updateDataBarItem1";
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.QuickToolbarItemLinks.Add(this.fileSaveBarItem1);
            this.ribbonControl1.Size = new System.Drawing.Size(1184, 24);
            // 
            // dashboardDesigner
            // 
            this.dashboardDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashboardDesigner.Location = new System.Drawing.Point(0, 24);
            this.dashboardDesigner.Name = "dashboardDesigner";
            this.dashboardDesigner.Size = new System.Drawing.Size(1184, 737);
            this.dashboardDesigner.TabIndex = 0;
            this.dashboardDesigner.DashboardSaving += new DevExpress.DashboardWin.DashboardSavingEventHandler(this.dashboardDesigner_DashboardSaving);
            // 
            // DashboardEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.dashboardDesigner);
            this.Controls.Add(this.ribbonControl1);
            this.Icon = global::Shared.Properties.Resources.DashboardEditor;
            this.Name = "DashboardEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = global::Shared.LRF.Translation.DashboardEditor;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.DashboardEditorWinForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dashboardDesigner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
