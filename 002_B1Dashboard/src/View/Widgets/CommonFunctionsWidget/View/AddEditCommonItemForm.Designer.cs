namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.View
{
    partial class AddEditCommonItemForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditCommonItemForm));
            this.labelControlCaption = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.textEditCaption = new DevExpress.XtraEditors.TextEdit();
            this.imageComboBoxEditIcon = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.simpleButtonSelectTarget = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlType = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEditTarget = new DevExpress.XtraEditors.TextEdit();
            this.labelControlTarget = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCaption.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxEditIcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTarget.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlCaption
            // 
            this.labelControlCaption.Location = new System.Drawing.Point(12, 67);
            this.labelControlCaption.Name = "labelControlCaption";
            this.labelControlCaption.Size = new System.Drawing.Size(37, 13);
            this.labelControlCaption.TabIndex = 5;
            this.labelControlCaption.Text = "Caption";
            // 
            // simpleButtonOk
            // 
            this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonOk.Location = new System.Drawing.Point(12, 101);
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOk.TabIndex = 8;
            this.simpleButtonOk.Text = "OK";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(93, 101);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 9;
            this.simpleButtonCancel.Text = "Cancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // textEditCaption
            // 
            this.textEditCaption.Location = new System.Drawing.Point(131, 64);
            this.textEditCaption.Name = "textEditCaption";
            this.textEditCaption.Size = new System.Drawing.Size(215, 20);
            this.textEditCaption.TabIndex = 7;
            // 
            // imageComboBoxEditIcon
            // 
            this.imageComboBoxEditIcon.Location = new System.Drawing.Point(93, 64);
            this.imageComboBoxEditIcon.Name = "imageComboBoxEditIcon";
            this.imageComboBoxEditIcon.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.imageComboBoxEditIcon.Size = new System.Drawing.Size(37, 20);
            this.imageComboBoxEditIcon.TabIndex = 6;
            // 
            // simpleButtonSelectTarget
            // 
            this.simpleButtonSelectTarget.Location = new System.Drawing.Point(257, 37);
            this.simpleButtonSelectTarget.Name = "simpleButtonSelectTarget";
            this.simpleButtonSelectTarget.Size = new System.Drawing.Size(89, 21);
            this.simpleButtonSelectTarget.TabIndex = 4;
            this.simpleButtonSelectTarget.Text = "Select target";
            this.simpleButtonSelectTarget.Click += new System.EventHandler(this.simpleButtonSelectTarget_Click);
            // 
            // labelControlType
            // 
            this.labelControlType.Location = new System.Drawing.Point(12, 12);
            this.labelControlType.Name = "labelControlType";
            this.labelControlType.Size = new System.Drawing.Size(24, 13);
            this.labelControlType.TabIndex = 0;
            this.labelControlType.Text = "Type";
            // 
            // comboBoxEditType
            // 
            this.comboBoxEditType.Location = new System.Drawing.Point(93, 12);
            this.comboBoxEditType.Name = "comboBoxEditType";
            this.comboBoxEditType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEditType.Size = new System.Drawing.Size(253, 20);
            this.comboBoxEditType.TabIndex = 1;
            this.comboBoxEditType.SelectedValueChanged += new System.EventHandler(this.comboBoxEditType_SelectedValueChanged);
            // 
            // textEditTarget
            // 
            this.textEditTarget.Location = new System.Drawing.Point(93, 38);
            this.textEditTarget.Name = "textEditTarget";
            this.textEditTarget.Size = new System.Drawing.Size(158, 20);
            this.textEditTarget.TabIndex = 3;
            // 
            // labelControlTarget
            // 
            this.labelControlTarget.Location = new System.Drawing.Point(12, 41);
            this.labelControlTarget.Name = "labelControlTarget";
            this.labelControlTarget.Size = new System.Drawing.Size(32, 13);
            this.labelControlTarget.TabIndex = 2;
            this.labelControlTarget.Text = "Target";
            // 
            // AddEditCommonItemForm
            // 
            this.AcceptButton = this.simpleButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(358, 136);
            this.Controls.Add(this.labelControlTarget);
            this.Controls.Add(this.textEditTarget);
            this.Controls.Add(this.comboBoxEditType);
            this.Controls.Add(this.simpleButtonSelectTarget);
            this.Controls.Add(this.imageComboBoxEditIcon);
            this.Controls.Add(this.textEditCaption);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.labelControlType);
            this.Controls.Add(this.labelControlCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AddEditCommonItemForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.AddEditCommonItemForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditCaption.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageComboBoxEditIcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTarget.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl labelControlCaption;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.TextEdit textEditCaption;
        private DevExpress.XtraEditors.ImageComboBoxEdit imageComboBoxEditIcon;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSelectTarget;
        private DevExpress.XtraEditors.LabelControl labelControlType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditType;
        private DevExpress.XtraEditors.TextEdit textEditTarget;
        private DevExpress.XtraEditors.LabelControl labelControlTarget;
    }
}
