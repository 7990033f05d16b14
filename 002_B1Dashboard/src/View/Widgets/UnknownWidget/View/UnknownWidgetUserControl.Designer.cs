using System.ComponentModel;
using System.Windows.Forms;
using B1Dashboard.Model;
using DevExpress.XtraBars.Docking2010.Views.Widget;

namespace B1Dashboard.View.Widgets.UnknownWidget.View
{
    public class UnknownWidgetUserControl : UserControl, IWidget
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelUnknown;

        public UnknownWidgetUserControl()
        {
            InitializeComponent();
        }

        #region Implementation of IWidget

        public UserControl GetUserControl { get { return this; } }
        public string WidgetIdentifier { get; set; }
        public WidgetType WidgetType { get { return WidgetType.Unknown; } }

        public WidgetAdditionalData GetPersistentModel()
        {
            return new WidgetAdditionalData();
        }

        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {

        }

        public void RefreshData()
        {

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelUnknown = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelUnknown
            // 
            this.labelUnknown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelUnknown.Location = new System.Drawing.Point(0, 0);
            this.labelUnknown.Name = "labelUnknown";
            this.labelUnknown.Size = new System.Drawing.Size(244, 161);
            this.labelUnknown.TabIndex = 0;
            this.labelUnknown.Text = "Unknown widget. \r\nYou widget has been deleted or you do not have permission to it.";
            this.labelUnknown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UnknownWidgetUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelUnknown);
            this.Name = "UnknownWidgetUserControl";
            this.Size = new System.Drawing.Size(244, 161);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
