/*
 * A Windows Forms control that shows a "Progress:" caption and a count label above a progress bar.
 * Callers set Maximum and then call Increment repeatedly. Each call restarts the bar from zero if
 * it is already full, advances it, writes "value/maximum" into the label and repaints. Reset
 * clears the label and the value.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SBO.DI.External
{
    /// <summary>
    /// Summary description for Progressbar.
    /// </summary>
    public class Progressbar : UserControl
    {
        private readonly Container _components;

        private Label _labelProgerss;
        private Label _labelProgressTitle;
        private ProgressBar _progressBaren;

        public Progressbar()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Passes straight through to the inner bar, so the label text changes only on the next
        /// Increment.
        /// </summary>
        public int Maximum
        {
            get { return _progressBaren.Maximum; }
            set { _progressBaren.Maximum = value; }
        }

        public int Value
        {
            get { return _progressBaren.Value; }
            set { _progressBaren.Value = value; }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                {
                    _components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public void Increment(int increment)
        {
            // With Maximum 10 and Value 10, Increment(1) restarts at 0 and the label shows "1/10".
            if (Value == Maximum)
            {
                Value = 0;
            }
            // ProgressBar.Increment clamps at Maximum, so a step that overshoots stops at the top.
            _progressBaren.Increment(increment);
            _labelProgerss.Text = _progressBaren.Value + "/" + _progressBaren.Maximum;
            // Repaints at once, so the progress shows even while the caller keeps the UI thread
            // busy.
            Refresh();
        }


        public void Reset()
        {
            _labelProgerss.Text = string.Empty;
            Value = 0;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _labelProgressTitle = new Label();
            _labelProgerss = new Label();
            _progressBaren = new ProgressBar();
            SuspendLayout();
            // 
            // _labelProgressTitle
            // 
            _labelProgressTitle.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            _labelProgressTitle.ImeMode = ImeMode.NoControl;
            _labelProgressTitle.Location = new Point(0, 0);
            _labelProgressTitle.Name = "_labelProgressTitle";
            _labelProgressTitle.Size = new Size(56, 16);
            _labelProgressTitle.TabIndex = 78;
            _labelProgressTitle.Text = "Progress:";
            // 
            // _labelProgerss
            // 
            _labelProgerss.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            _labelProgerss.ImeMode = ImeMode.NoControl;
            _labelProgerss.Location = new Point(56, 0);
            _labelProgerss.Name = "_labelProgerss";
            _labelProgerss.Size = new Size(136, 16);
            _labelProgerss.TabIndex = 77;
            // 
            // _progressBaren
            // 
            _progressBaren.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            _progressBaren.ImeMode = ImeMode.NoControl;
            _progressBaren.Location = new Point(0, 16);
            _progressBaren.Name = "_progressBaren";
            _progressBaren.Size = new Size(192, 16);
            _progressBaren.TabIndex = 76;
            // 
            // Progressbar
            // 
            Controls.Add(_labelProgressTitle);
            Controls.Add(_labelProgerss);
            Controls.Add(_progressBaren);
            Name = "Progressbar";
            Size = new Size(192, 32);
            ResumeLayout(false);
        }

        #endregion
    }
}
