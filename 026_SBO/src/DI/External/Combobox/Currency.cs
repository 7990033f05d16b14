/*
 * Shows a drop-down list of currencies read from the B1Recordset currency list, keyed by currency
 * code. It can add an "all" entry, leave out the local currency and append a multi-currency entry.
 * Fill appends the entries and selects the first one, Clear empties the list, and SelectedItem and
 * GetTextFromKey read values back. Every InnerItem that is built also stores its key and text in a
 * static table that all instances share, and Clear does not empty that table.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace SBO.DI.External.Combobox
{
	public class Currency : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.ComboBox _comboBox;
        private System.ComponentModel.Container _components = null;

        public Currency()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null)) _components.Dispose();
            base.Dispose(disposing);
        }

        #region SAP B1 Component Designer generated code
		private void InitializeComponent()
		{
			this._comboBox	=	new ComboBox();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			this._comboBox.Anchor				=	AnchorStyles.Top| AnchorStyles.Left | AnchorStyles.Right;
			this._comboBox.DropDownStyle		=	ComboBoxStyle.DropDownList;
			this._comboBox.Location				=	new System.Drawing.Point(0, 0);
			this._comboBox.Name					=	"_comboBox";
			this._comboBox.Size					=	new System.Drawing.Size(88, 21);
			this._comboBox.TabIndex				=	64;
			// 
			// Valuta
			// 
			this.Controls.Add(this._comboBox);
			this.Name							=	"Valuta";
			this.Size							=	new System.Drawing.Size(88, 24);
			this.ResumeLayout(false);
		}
        #endregion SAP B1 Component Designer generated code
        
		public void Fill(bool includeAllOption)
		{
            Fill(includeAllOption, true, true);
        }

        /// <summary>
        /// Entries are appended in a fixed order: the all-option, each currency row, then "##".
        /// Nothing is cleared first, so call Clear before refilling or entries repeat. Example:
        /// all-option on, rows A (local) and B, includeLocalCurrency false and multi-currency on
        /// gives All, B, "##", with All selected.
        /// </summary>
        public void Fill(bool includeAllOption, bool includeMultiCurrency, bool includeLocalCurrency)
        {
            //Henter lokal currency
            string localCurrency = new B1BOB().GetLocalCurrency();

            if (includeAllOption)
                this._comboBox.Items.Add(new InnerItem(this.AllValue, "- All Currencies -"));

            B1Recordset r = B1Recordset.Lists.Currencies;

            while (!r.EoF)
            {
                string key = r.GetValueAsString("code");
                string text = r.GetValueAsString("name");

                // When local currencies are excluded, each row's code is compared with the code
                // fetched once before the loop, and only the matching row is skipped.
                if (includeLocalCurrency)
                    this._comboBox.Items.Add(new InnerItem(key, text));
                else if (key != localCurrency)
                    this._comboBox.Items.Add(new InnerItem(key, text));

                r.MoveNext();
            }

            if (includeMultiCurrency)
                this._comboBox.Items.Add(new InnerItem("##", "Multivaluta"));

            // If the recordset is empty and both optional entries are off, the list stays empty
            // and nothing is selected.
            if (this._comboBox.Items.Count > 0)
                this._comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            this._comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                // An empty list returns null instead of casting.
                if (this._comboBox.Items.Count == 0)
                    return null;
                return (InnerItem)this._comboBox.SelectedItem;
            }
        }

        public void Add(string key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        /// <summary>
        /// Keys in the shared table are strings, so the int is turned into its decimal text before
        /// the lookup, and 5 finds key "5". A key that was never added gives null.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return (string)InnerItem.Values[key.ToString()];
        }

        public class InnerItem
        {
            public string Key;
            public string Text;
            public static Hashtable Values;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
                // Only the first text seen for a key is kept. A later item with the same key
                // leaves the table unchanged.
                if (!Values.ContainsKey(key))
                    Values.Add(key, text);
            }
            public override string ToString()
            {
                return Text;
            }
            static InnerItem()
            {
                Values = new Hashtable();
            }
        }

	}
}
