namespace B1Dashboard.View
{
    partial class AddNewWidgetFormUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlWidgets = new DevExpress.XtraGrid.GridControl();
            this.tileView = new DevExpress.XtraGrid.Views.Tile.TileView();
            this.labelControlWidgetSelection = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlWidgets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileView)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlWidgets
            // 
            this.gridControlWidgets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlWidgets.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridControlWidgets.Location = new System.Drawing.Point(0, 35);
            this.gridControlWidgets.MainView = this.tileView;
            this.gridControlWidgets.Name = "gridControlWidgets";
            this.gridControlWidgets.Size = new System.Drawing.Size(808, 498);
            this.gridControlWidgets.TabIndex = 6;
            this.gridControlWidgets.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.tileView});
            // 
            // tileView
            // 
            this.tileView.GridControl = this.gridControlWidgets;
            this.tileView.Name = "tileView";
            // 
            // labelControlWidgetSelection
            // 
            this.labelControlWidgetSelection.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControlWidgetSelection.Location = new System.Drawing.Point(9, 11);
            this.labelControlWidgetSelection.Name = "labelControlWidgetSelection";
            this.labelControlWidgetSelection.Size = new System.Drawing.Size(316, 16);
            this.labelControlWidgetSelection.TabIndex = 7;
            this.labelControlWidgetSelection.Text = "Select a widget to add to the current dashboard";
            // 
            // AddNewWidgetFormUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlWidgetSelection);
            this.Controls.Add(this.gridControlWidgets);
            this.Name = "AddNewWidgetFormUserControl";
            this.Size = new System.Drawing.Size(808, 530);
            this.Load += new System.EventHandler(this.AddWidgetControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlWidgets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private DevExpress.XtraGrid.GridControl gridControlWidgets;
        private DevExpress.XtraGrid.Views.Tile.TileView tileView;
        private DevExpress.XtraEditors.LabelControl labelControlWidgetSelection;
    }
}
