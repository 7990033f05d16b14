/*
 * Shows a modal dialog listing every universal function configuration in a searchable DevExpress
 * grid and returns the one the user picks. On load it builds one view model per configuration from
 * ConfigurationController, turns the numeric Function into a translated type label, binds the list
 * and focuses the row whose Code matches the current target. The OK button uses the first selected
 * row, and a double-click uses the row under the cursor. Both paths end in SelectRow, which stores
 * SelectedUniversalFunction and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SBO.QuariFen;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.View
{
    public class ChooseUniversalFunctionForm : Form
    {
        /// <summary>
        /// Code of the configuration to focus initially; if no row has it, the grid keeps its
        /// default focus.
        /// </summary>
        private readonly string _currentTarget;

        private System.ComponentModel.IContainer components;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonOk;
        private GridControl gridControl;
        private GridView gridView;

        public ChooseUniversalFunctionForm(string currentTarget)
        {
            _currentTarget = currentTarget;
            InitializeComponent();
            simpleButtonCancel.Text = SBO.QuariFen.LRF.SboTranslation.Cancel;
            if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }
        }

        /// <summary>
        /// Null unless a row is confirmed, or when the chosen row is not a
        /// UniversalFunctionViewModel.
        /// </summary>
        public UniversalFunctionViewModel SelectedUniversalFunction { get; set; }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so only the first entry of the selection matters; an empty
            // selection shows a message and keeps the dialog open.
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                MessageBox.Show(IXVONIX.Translation.PleaseMakeASelection);
                return;
            }
            SelectRow(selectedRows[0]);
        }

        private void SelectRow(int selectedRow)
        {
            // The as cast gives null, rather than throwing, when the row object has a different
            // type.
            UniversalFunctionViewModel model = gridView.GetRow(selectedRow) as UniversalFunctionViewModel;
            SelectedUniversalFunction = model;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ChooseUniversalFunctionForm_Load(object sender, EventArgs e)
        {
            Text = IXVONIX.Translation.ChooseUniversalFunction;
            gridView.OptionsFind.AlwaysVisible = true;
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsSelection.MultiSelect = false;
            gridView.DoubleClick += gridView_DoubleClick;

            List<UniversalFunctionViewModel> list = new List<UniversalFunctionViewModel>();
            foreach (Configuration configuration in ConfigurationController.GetConfigurations().Values)
            {
                string functionType = GetUniversalFunctionType(configuration);
                list.Add(new UniversalFunctionViewModel(configuration.Code, configuration.Name, functionType));
            }
            gridControl.DataSource = list;
            // "Code" must match the view model's property name. LocateByValue returns int.MinValue
            // when no row matches, and then focus is left unchanged.
            int rowFoundAt = gridView.LocateByValue("Code", _currentTarget);
            if (rowFoundAt != int.MinValue)
            {
                gridView.FocusedRowHandle = rowFoundAt;
            }
        }

        private void gridView_DoubleClick(object sender, EventArgs e)
        {
            GridView view = (GridView)sender;
            // The DoubleClick event carries no coordinates, so the current mouse position is
            // converted to grid client coordinates for hit testing.
            System.Drawing.Point pt = view.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition);
            DoRowDoubleClick(view, pt);
        }

        private void DoRowDoubleClick(GridView view, System.Drawing.Point pt)
        {
            GridHitInfo info = view.CalcHitInfo(pt);
            // Only clicks on a data row or its cells select; clicks on headers, the find panel or
            // empty space are ignored.
            if (info.InRow || info.InRowCell)
            {
                SelectRow(info.RowHandle);
            }
        }

        /// <summary>
        /// Maps the Function text through Convert.ToInt32 to a translated label, so "3" shows the
        /// SqlReport label. Codes 0, 13 and any unlisted number show the raw Function text, and a
        /// null Function converts to 0, which returns null.
        /// </summary>
        private static string GetUniversalFunctionType(Configuration configuration)
        {
            switch (Convert.ToInt32(configuration.Function))
            {
                case 4:
                    return IXVONIX.Translation.ContentCreator;
                case 5:
                    return IXVONIX.Translation.ExternalLauncher;
                case 6:
                    return IXVONIX.Translation.Macro;
                case 2:
                    return IXVONIX.Translation.Message;
                case 1:
                    return IXVONIX.Translation.MustHaveSpecificValue;
                case 3:
                    return IXVONIX.Translation.SqlReport;
                case 7:
                    return IXVONIX.Translation.CrystalReport;
                case 9:
                    return IXVONIX.Translation.LineLoop;
                case 8:
                    return IXVONIX.Translation.DynamicCode;
                case 10:
                    return IXVONIX.Translation.FileExporter;
                case 11:
                    return IXVONIX.Translation.FileImporter;
                case 12:
                    return IXVONIX.Translation.Dashboard;
                case 0:
                case 13:
                    return configuration.Function;
                default:
                    return configuration.Function;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseUniversalFunctionForm));
            simpleButtonCancel = new SimpleButton();
            simpleButtonOk = new SimpleButton();
            gridControl = new GridControl();
            gridView = new GridView();
            ((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
            SuspendLayout();
            // 
            // simpleButtonCancel
            // 
            simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonCancel.DialogResult = DialogResult.Cancel;
            simpleButtonCancel.Location = new System.Drawing.Point(93, 396);
            simpleButtonCancel.Name = "simpleButtonCancel";
            simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            simpleButtonCancel.TabIndex = 2;
            simpleButtonCancel.Text = "Cancel";
            simpleButtonCancel.Click += simpleButtonCancel_Click;
            // 
            // simpleButtonOk
            // 
            simpleButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButtonOk.Location = new System.Drawing.Point(12, 396);
            simpleButtonOk.Name = "simpleButtonOk";
            simpleButtonOk.Size = new System.Drawing.Size(75, 23);
            simpleButtonOk.TabIndex = 1;
            simpleButtonOk.Text = "OK";
            simpleButtonOk.Click += simpleButtonOk_Click;
            // 
            // gridControl
            // 
            gridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridControl.Location = new System.Drawing.Point(12, 12);
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.Size = new System.Drawing.Size(438, 378);
            gridControl.TabIndex = 0;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // gridView
            // 
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsView.ShowGroupPanel = false;
            // 
            // ChooseUniversalFunctionForm
            // 
            AcceptButton = simpleButtonOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = simpleButtonCancel;
            ClientSize = new System.Drawing.Size(462, 431);
            Controls.Add(gridControl);
            Controls.Add(simpleButtonCancel);
            Controls.Add(simpleButtonOk);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "ChooseUniversalFunctionForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Choose Universal Function";
            Load += ChooseUniversalFunctionForm_Load;
            ((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
            ResumeLayout(false);
        }
    }
}
