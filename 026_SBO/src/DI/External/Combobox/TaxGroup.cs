/*
 * Shows a drop-down list of tax groups read from B1Recordset's TaxGroupsEu list with integer
 * codes, with an optional all-option keyed -999 in front. Fill appends entries and selects index
 * 0, and Clear empties the visible list. Each InnerItem also records its key and text in a static
 * table shared by all instances, which GetTextFromKey reads and Clear leaves in place.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace SBO.DI.External.Combobox
{
    public class TaxGroup : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private System.ComponentModel.Container _components = null;

        public TaxGroup()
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
            this._comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(128, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Prisliste
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Prisliste";
            this.Size = new System.Drawing.Size(128, 24);
            this.ResumeLayout(false);
        }
        #endregion SAP B1 Component Designer generated code

        /// <summary>
        /// Entries are appended without clearing, so a second Fill without Clear repeats every
        /// entry. With the all-option on and rows 1 and 2, the list is All, 1, 2 and All is
        /// selected.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
                this._comboBox.Items.Add(new InnerItem(this.AllValue, "- All Taxgroups -"));

            B1Recordset r = B1Recordset.Lists.TaxGroupsEu;

            while (!r.EoF)
            {
                // Codes are read as integers so that they match the int keys used by Add and
                // GetTextFromKey.
                int key = r.GetValueAsInteger("code");
                string text = r.GetValueAsString("name");
                this._comboBox.Items.Add(new InnerItem(key, text));
                r.MoveNext();
            }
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

        public void Add(int key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// The int is boxed to match the boxed int keys in the table. A key that was never added
        /// gives null.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return (string)InnerItem.Values[key];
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
                // Only the first text for a key is stored, and duplicates leave it unchanged.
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
