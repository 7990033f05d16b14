/*
 * Offers the two SAPbobsCOM management methods, on every transaction ("A") and on release only
 * ("R"), as InnerItem entries in a drop-down-only combo box. An "all" entry keyed by AllValue can
 * head the list. GetBoManageMethod turns the chosen entry's key into a BoManageMethod, and Fill
 * selects the first entry so SelectedItem is set as soon as it returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
	public class ItemManagementMethod : UserControl
	{
		#region Fields + Constructor
		private ComboBox _comboBox;

		private readonly Container _components;

		public ItemManagementMethod()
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

		/// <summary>
		/// Appends to any existing items, so a second Fill without Clear doubles the list.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Item Management Methods -"));
			}

			_comboBox.Items.Add(new InnerItem("A", "On Every Transaction"));
			_comboBox.Items.Add(new InnerItem("R", "On Release Only"));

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

			public BoManageMethod GetBoManageMethod()
			{
				// Keys must match exactly and are case-sensitive. "a" or the "all" key "-999"
				// reaches the default branch and throws.
				switch (Key)
				{
					case "A":
						return BoManageMethod.bomm_OnEveryTransaction;
					case "R":
						return BoManageMethod.bomm_OnRelease;
                    default:
                        throw new Exception("\"- All Item Management Method -\" is not a valid entry for this method");
				}
			}
		}

		public InnerItem SelectedItem
		{
			get
			{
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
		/// <summary>
		/// DropDownList limits the user to the listed entries, so the selection is always one of
		/// the InnerItem objects that Fill or the constructor calls added.
		/// </summary>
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
			this.Name = "ItemManagementMethod";
			this.Size = new System.Drawing.Size(120, 24);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
