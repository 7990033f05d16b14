/*
 * Fills a drop-down-only combo box with manufacturers read row by row from a recordset, each shown
 * as an InnerItem with an integer code key and name text. An optional "all" entry keyed -999 goes
 * first, and the first entry is selected once filling ends. Each InnerItem constructor also stores
 * its key and text in a static table that GetTextFromKey reads, so names stay resolvable across
 * instances.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
	public class Manufacturer : UserControl
	{
		#region Fields + Constructor
		private ComboBox _comboBox;

		private readonly Container _components;

		public Manufacturer()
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

		public void Fill(bool includeAllOption)
		{
			if (includeAllOption)
			{
				_comboBox.Items.Add(new InnerItem(AllValue, "- All Manufacturers -"));
			}

			var recordset = B1Recordset.Lists.Manufacturers;

			// Each row's "code" and "name" columns become one entry. MoveNext must run on every
			// pass, or the loop never reaches EoF.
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

		    public InnerItem(int key, string text)
			{
				Key = key;
				Text = text;

				// Duplicate codes keep the first name: creating key 3 with "X" and then key 3 with
				// "Y" leaves GetTextFromKey(3) returning "X".
				if (!Values.ContainsKey(key))
				{
					Values.Add(key, text);
				}
			}

		    /// <summary>
		    /// Static, so every Manufacturer control shares it; Clear leaves it as it is.
		    /// </summary>
		    public static Hashtable Values = new Hashtable();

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
