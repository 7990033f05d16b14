/*
 * Shows a login user control in a fixed-size dialog and turns the control's OK and Cancel events
 * into the dialog result before closing. A non-empty connection name preselects that favorite and
 * becomes the control's default store-as name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SBO.DI.External.Model;

namespace SBO.DI.External
{
	public class LoginForm : Form
	{
		private readonly IContainer _components;

		private UserControlLogin _login;

		public LoginForm(string connectionName = null)
		{
			InitializeComponent();
			// Set after InitializeComponent, which creates _login; Enter and Escape then press the
			// control's own buttons.
			AcceptButton = _login.buttonOK;
			CancelButton = _login.buttonCancel;
			if (!string.IsNullOrEmpty(connectionName))
			{
				_login.DefaultStoreAsThisName = connectionName;
				_login.SelectFavorite(connectionName);
			}
		}

		private void LoginLoginCancel(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void LoginLoginOk(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void LoginSwitchedMode(object sender, ModeEventArgs e)
		{
			Width += e.ChangeInWidth;
		}

		private void FormLoginLoad(object sender, EventArgs e)
		{
			CenterToParent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (_components != null))
			{
				_components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
			this._login = new UserControlLogin();
			this.SuspendLayout();
			// 
			// _login
			// 
			this._login.DefaultStoreAsThisName = null;
			this._login.Dock = DockStyle.Fill;
			this._login.Location = new System.Drawing.Point(0, 0);
			this._login.Name = "_login";
			this._login.Size = new System.Drawing.Size(539, 196);
			this._login.TabIndex = 0;
			this._login.LoginCancel += new UserControlLogin.LoginCancelDelegate(this.LoginLoginCancel);
			this._login.LoginOk += new UserControlLogin.LoginOkDelegate(this.LoginLoginOk);
			// 
			// LoginForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(539, 196);
			this.Controls.Add(this._login);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "SAP Business One Login";
			this.Load += new System.EventHandler(this.FormLoginLoad);
			this.ResumeLayout(false);
		}
	}
}
