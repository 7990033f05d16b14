namespace Shared.UserControls
{
	partial class CodeEditorUserControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Editor = new ScintillaNET.Scintilla();
            this.SuspendLayout();
            // 
            // Editor
            // 
            this.Editor.AutoCAutoHide = false;
            this.Editor.AutoCIgnoreCase = true;
            this.Editor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Editor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Editor.Lexer = ScintillaNET.Lexer.Cpp;
            this.Editor.Location = new System.Drawing.Point(0, 0);
            this.Editor.Name = "Editor";
            this.Editor.ScrollWidth = 1;
            this.Editor.Size = new System.Drawing.Size(1024, 637);
            this.Editor.TabIndex = 4;
            this.Editor.TextChanged += new System.EventHandler(this.Editor_TextChanged);
            this.Editor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);
            // 
            // CodeEditorUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Editor);
            this.Name = "CodeEditorUserControl";
            this.Size = new System.Drawing.Size(1024, 637);
            this.ResumeLayout(false);

		}

		#endregion

        private ScintillaNET.Scintilla Editor;
	}
}
