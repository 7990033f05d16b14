namespace B1Print.View
{
    partial class CrystalViewer
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonEmail;
        internal CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewerComponent;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalViewer));
            this.crystalReportViewerComponent = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.buttonEmail = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // crystalReportViewerComponent
            // 
            this.crystalReportViewerComponent.ActiveViewIndex = -1;
            this.crystalReportViewerComponent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewerComponent.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewerComponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewerComponent.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewerComponent.Name = "crystalReportViewerComponent";
            this.crystalReportViewerComponent.ReuseParameterValuesOnRefresh = true;
            this.crystalReportViewerComponent.Size = new System.Drawing.Size(911, 478);
            this.crystalReportViewerComponent.TabIndex = 0;
            this.crystalReportViewerComponent.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // buttonEmail
            // 
            this.buttonEmail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonEmail.Image = global::B1Print.Properties.Resources.email;
            this.buttonEmail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonEmail.Location = new System.Drawing.Point(498, 4);
            this.buttonEmail.Name = "buttonEmail";
            this.buttonEmail.Size = new System.Drawing.Size(62, 23);
            this.buttonEmail.TabIndex = 1;
            this.buttonEmail.Text = "Email";
            this.buttonEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonEmail.UseVisualStyleBackColor = true;
            this.buttonEmail.Click += new System.EventHandler(this.ButtonEmailClick);
            // 
            // CrystalViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(911, 478);
            this.Controls.Add(this.buttonEmail);
            this.Controls.Add(this.crystalReportViewerComponent);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CrystalViewer";
            this.Text = "B1Print and Delivery";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CrystalViewerFormClosed);
            this.Load += new System.EventHandler(this.CrystalViewerLoad);
            this.ResumeLayout(false);
        }
    }
}
