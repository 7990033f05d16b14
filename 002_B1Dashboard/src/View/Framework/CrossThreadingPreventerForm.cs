using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace B1Dashboard.View.Framework
{
    /// <summary>
    /// A hidden, off-screen, zero-opacity window whose handle serves as the target for marshalling
    /// UI updates onto the GUI thread.
    /// </summary>
    public class CrossThreadingPreventerForm : Form
    {
        private IContainer components;

        /// <summary>
        /// To prevent Cross-threading. the Forms that is created acts as the invocator of our GUI update, creating GUI on the actual GUI thread.
        /// </summary>
        internal CrossThreadingPreventerForm()
        {
            Visible = false;
            Location = new Point(-2000, -2000);
            Size = new Size(1,1);

            InitializeComponent();
            
            this.Hide();

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Opacity = 0; 
        }

        /// <summary>
        /// Visibility is forced off again at load, because showing the form would otherwise make it
        /// visible.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            Visible = false;
            ShowInTaskbar = false;
            base.OnLoad(e);
        }

        /// <summary>
        /// WS_EX_TOOLWINDOW keeps the window out of the taskbar and the Alt+Tab list.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                const int WS_EX_TOOLWINDOW = 0x00000080;
                cp.ExStyle |= WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CrossThreadingPreventerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(189, 132);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CrossThreadingPreventerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);
        }


        #endregion
    }
}
