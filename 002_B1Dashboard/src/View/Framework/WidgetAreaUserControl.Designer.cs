using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace B1Dashboard.View.Framework
{
    partial class WidgetAreaUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Panel panelWorkarea;
        private BarDockControl barDockControl3;
        private BarDockControl barDockControl4;
        private BarDockControl barDockControl2;
        private BarDockControl barDockControl1;
        public BarManager barManager;
        internal Bar barTopMenu;
        private Label labelDebugHelpText;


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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WidgetAreaUserControl));
            this.panelWorkarea = new Panel();
            this.labelDebugHelpText = new Label();
            this.barManager = new BarManager(this.components);
            this.barTopMenu = new Bar();
            this.barDockControl1 = new BarDockControl();
            this.barDockControl2 = new BarDockControl();
            this.barDockControl3 = new BarDockControl();
            this.barDockControl4 = new BarDockControl();
            this.panelWorkarea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // panelWorkarea
            // 
            this.panelWorkarea.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.panelWorkarea.Controls.Add(this.labelDebugHelpText);
            this.panelWorkarea.Location = new System.Drawing.Point(0, 26);
            this.panelWorkarea.Name = "panelWorkarea";
            this.panelWorkarea.Size = new System.Drawing.Size(335, 129);
            this.panelWorkarea.TabIndex = 6;
            // 
            // labelDebugHelpText
            // 
            this.labelDebugHelpText.AutoSize = true;
            this.labelDebugHelpText.BackColor = System.Drawing.Color.Red;
            this.labelDebugHelpText.BorderStyle = BorderStyle.FixedSingle;
            this.labelDebugHelpText.CausesValidation = false;
            this.labelDebugHelpText.ForeColor = System.Drawing.Color.White;
            this.labelDebugHelpText.Location = new System.Drawing.Point(15, 27);
            this.labelDebugHelpText.Name = "labelDebugHelpText";
            this.labelDebugHelpText.Size = new System.Drawing.Size(300, 67);
            this.labelDebugHelpText.TabIndex = 24;
            this.labelDebugHelpText.Text = resources.GetString("labelDebugHelpText.Text");
            this.labelDebugHelpText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelDebugHelpText.Visible = false;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.Bars.AddRange(new Bar[] {
            this.barTopMenu});
            this.barManager.DockControls.Add(this.barDockControl1);
            this.barManager.DockControls.Add(this.barDockControl2);
            this.barManager.DockControls.Add(this.barDockControl3);
            this.barManager.DockControls.Add(this.barDockControl4);
            this.barManager.Form = this;
            this.barManager.MainMenu = this.barTopMenu;
            this.barManager.MaxItemId = 3;
            // 
            // barTopMenu
            // 
            this.barTopMenu.BarName = "Main menu";
            this.barTopMenu.DockCol = 0;
            this.barTopMenu.DockRow = 0;
            this.barTopMenu.DockStyle = BarDockStyle.Top;
            this.barTopMenu.OptionsBar.AllowQuickCustomization = false;
            this.barTopMenu.OptionsBar.DrawBorder = false;
            this.barTopMenu.OptionsBar.DrawDragBorder = false;
            this.barTopMenu.OptionsBar.UseWholeRow = true;
            this.barTopMenu.Text = "Main menu";

            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(335, 20);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 155);
            this.barDockControl2.Size = new System.Drawing.Size(335, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 20);
            this.barDockControl3.Size = new System.Drawing.Size(0, 135);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(335, 20);
            this.barDockControl4.Size = new System.Drawing.Size(0, 135);

            // 
            // WidgetAreaUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelWorkarea);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = "WidgetAreaUserControl";
            this.Size = new System.Drawing.Size(335, 155);
            this.Load += new System.EventHandler(this.WidgetAreaUserControlLoad);
            this.panelWorkarea.ResumeLayout(false);
            this.panelWorkarea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
