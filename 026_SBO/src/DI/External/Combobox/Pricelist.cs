/*
 * Shows a drop-down list of price lists read from B1Recordset with integer codes. It starts with
 * an optional all-option keyed -999 and ends with two fixed entries keyed -1 and -2. Fill appends
 * the entries and selects the first, and SelectByKey moves the selection by key. GetTextFromKey
 * reads a static key-to-text table that every InnerItem constructor adds to, which all instances
 * share and Clear leaves intact.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace SBO.DI.External.Combobox
{
	public class Pricelist : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.ComboBox _comboBox;
        private System.ComponentModel.Container _components = null;

        public Pricelist()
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
			this._comboBox.Size					=	new System.Drawing.Size(128, 21);
			this._comboBox.TabIndex				=	64;
			// 
			// Prisliste
			// 
			this.Controls.Add(this._comboBox);
			this.Name							=	"Prisliste";
			this.Size							=	new System.Drawing.Size(128, 24);
			this.ResumeLayout(false);
		}
        #endregion SAP B1 Component Designer generated code
        
		/// <summary>
		/// Entries are appended without clearing, so calling Fill twice repeats every row and both
		/// fixed entries unless Clear runs in between.
		/// </summary>
		public void Fill(bool includeAllOption)
		{
            if (includeAllOption)
                this._comboBox.Items.Add( new InnerItem(this.AllValue, "- All Pricelists -") );

            B1Recordset r	=	B1Recordset.Lists.Pricelists;

			while ( !r.EoF ) 
			{
				int key		=	r.GetValueAsInteger("code");
				string text	=	r.GetValueAsString("name");
                this._comboBox.Items.Add( new InnerItem(key, text) );
				r.MoveNext();
			}
            // The two fixed entries are added after the rows on every call. The list therefore
            // holds at least two items, and the count check below always selects index 0.
            this._comboBox.Items.Add(new InnerItem(-1, "Last Purchase Price"));
            this._comboBox.Items.Add(new InnerItem(-2, "Last Calculated Price"));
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
                // An empty list, which happens only before Fill or after Clear, returns null.
                if (this._comboBox.Items.Count == 0)
                    return null;
                return (InnerItem)this._comboBox.SelectedItem;
            }
        }

        public void Add(int key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// The int is boxed to match the boxed int keys that InnerItem stores, so 5 finds an entry
        /// added with key 5. Unknown keys give null.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return (string)InnerItem.Values[key];
        }

        /// <summary>
        /// The list is scanned in order and the first entry with a matching key is selected. If
        /// nothing matches, the current selection stays as it was.
        /// </summary>
        public void SelectByKey(int key)
        {
            foreach (InnerItem item in this._comboBox.Items)
            {
                if (item.Key == key)
                {
                    this._comboBox.SelectedItem = item;
                    break;
                }
            }
        }

        public class InnerItem
        {
            public int Key;
            public string Text;
            public static Hashtable Values;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
                // Duplicate keys keep the first text stored.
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
