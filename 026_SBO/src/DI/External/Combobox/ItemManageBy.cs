/*
 * Shows a drop-down-only list of how an item is managed, with integer keys: 0 for None, 1 for
 * Serial Numbers and 2 for Batches. An "all" entry keyed -999 can precede them. SelectedItem
 * returns the chosen InnerItem, and comparing its Key with AllValue tells the "all" choice apart
 * from a real one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
	public class ItemManageBy : UserControl
	{
		#region Fields + Constructor
		private ComboBox _comboBox;
		private readonly Container _components;
	    /// <summary>
		/// Constructor
		/// </summary>
		public ItemManageBy()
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
                {
                    _components.Dispose();
                }
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Data Methods

		/// <summary>
		/// Fill appends without clearing. With includeAllOption the list holds four entries and
		/// index 0 is the "all" entry; without it there are three, with "None" first.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem( AllValue , "- All Manage Item By -"));
			}

			_comboBox.Items.Add(new InnerItem( 0, "None"));
			_comboBox.Items.Add(new InnerItem( 1, "Serial Numbers"));
			_comboBox.Items.Add(new InnerItem( 2, "Batches"));

			if (_comboBox.Items.Count > 0)
				_comboBox.SelectedIndex = 0;
		}

		public void Clear()
		{
			_comboBox.Items.Clear();
		}

		public class InnerItem
		{
			public int Key;
			public string Text;

		    public InnerItem(int key, string text)
			{
				Key = key;
				Text = text;
			}

		    public override string ToString()
			{
				return Text;
			}
		}

		public InnerItem SelectedItem
		{
			get
			{
				// An empty list, as after Clear, gives null rather than a failed cast.
				if (_comboBox.Items.Count <= 0)
					return null;

				return (InnerItem)_comboBox.SelectedItem;
			}
		}

		

		public int AllValue
		{
			get { return -999; }
		}

		#endregion

		#region Designer
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this._comboBox.Size = new System.Drawing.Size(118, 21);
			this._comboBox.TabIndex = 0;
			this.Controls.Add(this._comboBox);
			this.Name = "ItemGLMethod";
			this.Size = new System.Drawing.Size(120, 24);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
