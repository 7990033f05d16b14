/*
 * Loads payment methods from OPYM into a drop-down-only combo box, filtered by direction:
 * incoming, outgoing or both. Fill builds a WHERE clause from the two flags, runs the query sorted
 * by description and adds one InnerItem per row with a string code key. An optional "all" entry
 * keyed "-999" comes first. Each InnerItem also stores its key and text in a static table shared
 * by all instances, which GetTextFromKey reads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
	public class PaymentMethod : UserControl
	{
		#region Fields + Constructor
		private ComboBox _comboBox;

		private readonly Container _components;

		public PaymentMethod()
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
			this._comboBox.Size = new System.Drawing.Size(88, 21);
			this._comboBox.TabIndex = 64;
			this.Controls.Add(this._comboBox);
			this.Name = "Valuta";
			this.Size = new System.Drawing.Size(88, 24);
			this.ResumeLayout(false);

		}

		#endregion

		#region Data Methods

        public void Fill(bool includeAllOption, bool incommingMethod, bool outgoingMethod)
        {

            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All payment methods -"));
            }

            string q = string.Empty;
            // With both flags true, q stays empty and every method loads. Only incommingMethod
            // gives Type 'I', and only outgoingMethod gives Type 'O'. With neither flag, it throws
            // before any query runs, but if includeAllOption is set, the "all" entry is already in
            // the list at that point.
            if (!(incommingMethod & outgoingMethod))
            {
                if (incommingMethod)
                    q = "WHERE Type = 'I'";
                else if (outgoingMethod)
                    q = "WHERE Type = 'O'";
                else
                    throw new Exception("Cant fill Payment Method Combobox with no incommingMethod or outgoingMethod");
            }

          	// q sits between the table name and ORDER BY, so it must be either empty or a complete
          	// WHERE clause.
          	var recordset = new B1Recordset("SELECT PayMethCod AS code, Descript AS name FROM OPYM " + q + " ORDER BY Descript", QueryParsingOptions.SqlServer);


			while(!recordset.EoF)
			{
				var code = recordset.GetValueAsString("code");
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
			public string Key;
			public string Text;

		    public InnerItem(string key, string text)
			{
				Key = key;
				Text = text;
				
				// Keeps the first text per code; a later row or Add with the same code leaves the
				// stored text unchanged.
				if (!Values.ContainsKey(key))
				{
					Values.Add(key, text);
				}
			}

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

		public void Add(string key, string text)
		{
			_comboBox.Items.Add(new InnerItem(key, text));
		}

		public string AllValue
		{
			get { return "-999"; }
		}

		/// <summary>
		/// The int key is turned to a string so it matches codes stored as text; a code never added
		/// gives null.
		/// </summary>
		public string GetTextFromKey(int key)
		{
			// For example, GetTextFromKey(-999) looks up "-999" and returns "- All payment methods
			// -" once that entry has been created.
			return (string)InnerItem.Values[key.ToString()];
		}

		#endregion
	}
}
