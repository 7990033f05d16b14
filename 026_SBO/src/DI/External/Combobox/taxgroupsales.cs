/*
 * Shows a read-only drop-down of sales tax groups from the code and name columns of
 * B1Recordset.Lists.TaxGroupsSales, keyed by string codes. Fill optionally adds a leading entry
 * keyed AllValue, loads the rows and selects the first item; Add appends single entries. Every
 * InnerItem registers its key and text in a static table, which is a separate table from the
 * purchase control's because each nested InnerItem class has its own static field.
 */
namespace SBO.DI.External.Combobox
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Drop-down list of sales tax groups.
    /// </summary>
    public class TaxGroupSales : UserControl
    {
        private readonly System.ComponentModel.Container _components;
        private ComboBox _comboBox;

        public TaxGroupSales()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anchoring left and right stretches the list with the control's width, and DropDownList
        /// limits the user to listed entries.
        /// </summary>
        private void InitializeComponent()
        {
            this._comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor =
                (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new Size(128, 21);
            this._comboBox.TabIndex = 64;
            // 
            // TaxGroupSales
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Prisliste";
            this.Size = new Size(128, 24);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Appends to existing items, so call Clear before reloading; with no rows and no all entry
        /// the list stays empty and SelectedItem returns null.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Taxgroups -"));
            }

            B1Recordset list = B1Recordset.Lists.TaxGroupsSales;
            while (!list.EoF)
            {
                string code = list.GetValueAsString("code");
                string name = list.GetValueAsString("name");
                _comboBox.Items.Add(new InnerItem(code, name));
                list.MoveNext();
            }
            if (_comboBox.Items.Count > 0)
            {
                _comboBox.SelectedIndex = 0;
            }
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                if (_comboBox.Items.Count <= 0)
                {
                    return null;
                }
                return ((InnerItem) _comboBox.SelectedItem);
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
        /// The key is used as given, so "-999" finds the all entry once added; a key never
        /// registered makes the lookup null and the ToString call throws.
        /// </summary>
        public string GetTextFromKey(string key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public string Key;
            public string Text;
            /// <summary>
            /// Shared by every instance and untouched by Clear; the first text stored for a code is
            /// kept.
            /// </summary>
            public static Hashtable Values = new Hashtable();

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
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
    }
}
