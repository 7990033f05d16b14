/*
 * Wraps a drop-down-only combo box that lists customs groups read from a recordset, each as an
 * InnerItem pairing an integer code with its display name. Fill can first add an "all" entry keyed
 * by AllValue, then appends one entry per row and selects the first entry. Add appends single
 * entries and Clear empties the list. Every InnerItem also records its key and text in a static
 * table that GetTextFromKey reads, so a lookup works for any key any instance has ever created.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
	public class CustomsGroup : UserControl
	{
		#region Fields + Constructor
		private ComboBox _comboBox;

		private readonly Container _components;

		public CustomsGroup()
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

		#region Component Designer generated code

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
			this._comboBox.Size = new System.Drawing.Size(128, 21);
			this._comboBox.TabIndex = 64;
			this.Controls.Add(this._comboBox);
			this.Name = "Prisliste";
			this.Size = new System.Drawing.Size(128, 24);
			this.ResumeLayout(false);

		}

		#endregion

		#region Data Methods

		/// <summary>
		/// Fill only appends, so call Clear before refilling or every entry will appear twice.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Custom Groups -"));
			}

			var recordset = B1Recordset.Lists.CustomsGroups;

			// Reads from the recordset's current position until EoF. An empty result adds nothing,
			// leaving at most the "all" entry.
			while(!recordset.EoF)
			{
				var code = recordset.GetValueAsInteger("code");
				var name = recordset.GetValueAsString("name");

				_comboBox.Items.Add(new InnerItem(code, name));
				recordset.MoveNext();
			}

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

			/// <summary>
			/// Shared by every CustomsGroup control; Clear leaves it as it is.
			/// </summary>
			public static Hashtable Values = new Hashtable();

			public InnerItem(int key, string text)
			{
				Key = key;
				Text = text;
				
				// The first text stored for a key wins: Add(5, "A") then Add(5, "B") makes
				// GetTextFromKey(5) return "A".
				if (!Values.ContainsKey(key))
				{
					Values.Add(key, text);
				}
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
				if (_comboBox.Items.Count <= 0)
					return null;

				return (InnerItem)_comboBox.SelectedItem;
			}
		}

		public void Add(int key, string text)
		{
			_comboBox.Items.Add(new InnerItem(key, text));
		}

		public int AllValue
		{
			get { return -999; }
		}

		public string GetTextFromKey(int key)
		{
			// Throws NullReferenceException for a key never added.
			return InnerItem.Values[key].ToString();
		}

		#endregion
	}
}
