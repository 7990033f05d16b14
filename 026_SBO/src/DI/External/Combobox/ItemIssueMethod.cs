/*
 * Offers a fixed choice of Backflush or Manual in a drop-down-only combo box, optionally preceded
 * by an "all" entry keyed by AllValue. Each entry is an InnerItem holding a one-letter key.
 * GetIssueMethod maps the selected item's key to the SAPbobsCOM BoIssueMethod value, and Fill
 * selects the first entry so SelectedItem is set once it returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
	public class ItemIssueMethod : UserControl
	{
		#region Fields + Constructor
		private ComboBox _comboBox;

		private readonly Container _components;

		public ItemIssueMethod()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_components != null)
					_components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Data Methods

		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Issue Methods -"));
			}

			_comboBox.Items.Add(new InnerItem("B", "Backflush"));
			_comboBox.Items.Add(new InnerItem("M", "Manual"));

			if (_comboBox.Items.Count > 0)
				_comboBox.SelectedIndex = 0;
		}

		public void Clear()
		{
			_comboBox.Items.Clear();
		}

		public class InnerItem
		{
			public string Key;
			public string Text;

		    public InnerItem(string key, string text)
			{
				Key = key;
				Text = text;
			}

		    public override string ToString()
			{
				return Text;
			}

			public BoIssueMethod GetIssueMethod()
			{
				// Only "B" and "M" map to an enum value. The "all" entry's key "-999" falls to the
				// default branch and throws, so compare against AllValue before calling.
				switch (Key)
				{
					case "B":
						return BoIssueMethod.im_Backflush;
					case "M":
						return BoIssueMethod.im_Manual;
                    default:
                        throw new Exception("\"- All Issue Methods -\" is not a valid entry for this method for this method");
				}
			}
		}

		public InnerItem SelectedItem
		{
			get
			{
				// Returns null when the list is empty. Otherwise the cast holds, because Fill only
				// adds InnerItem objects and DropDownList allows no typed text.
				if (_comboBox.Items.Count <= 0)
					return null;

				return (InnerItem)_comboBox.SelectedItem;
			}
		}

		public string AllValue
		{
			get { return "-999"; }
		}

		#endregion

		#region Designer
		private void InitializeComponent()
		{
			this._comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.Location = new System.Drawing.Point(0, 0);
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(120, 21);
			this._comboBox.TabIndex = 0;
			this.Controls.Add(this._comboBox);
			this.Name = "ItemType";
			this.Size = new System.Drawing.Size(120, 24);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
