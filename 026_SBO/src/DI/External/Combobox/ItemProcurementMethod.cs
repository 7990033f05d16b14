/*
 * Offers a fixed read-only choice between Buy and Make, optionally led by an "all" entry whose key
 * is AllValue, without reading the database. Fill adds the entries and selects the first,
 * SelectedItem returns the chosen InnerItem, and GetBoProcurementMethod turns that item's
 * one-letter key into the SAPbobsCOM BoProcurementMethod value.
 */
namespace SBO.DI.External.Combobox
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using SAPbobsCOM;

    /// <summary>
    /// Drop-down list of item procurement methods.
    /// </summary>
    public class ItemProcurementMethod : UserControl
    {
        private readonly System.ComponentModel.Container _components;
        private ComboBox _comboBox;

        public ItemProcurementMethod()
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
        /// Appends rather than replaces, so a second call without Clear lists every entry twice.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Procurement Methods -"));
            }
            _comboBox.Items.Add(new InnerItem("B", "Buy"));
            _comboBox.Items.Add(new InnerItem("M", "Make"));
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
                // An empty list yields null instead of reading a missing selection.
                if (_comboBox.Items.Count <= 0)
                {
                    return null;
                }
                return ((InnerItem) _comboBox.SelectedItem);
            }
        }

        /// <summary>
        /// Key of the all entry; GetBoProcurementMethod throws for it.
        /// </summary>
        public string AllValue
        {
            get { return "-999"; }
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
                ((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right);
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new Size(119, 21);
            this._comboBox.TabIndex = 0;
            // 
            // ItemPlanningMethod
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "ItemPlanningMethod";
            this.Size = new Size(119, 24);
            this.ResumeLayout(false);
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

            /// <summary>
            /// Maps "B" to bom_Buy and "M" to bom_Make; any other key, including "-999" from the
            /// all entry, throws, so callers compare the key with AllValue before converting.
            /// </summary>
            public BoProcurementMethod GetBoProcurementMethod()
            {
                switch (Key)
                {
                    case "B":
                        return BoProcurementMethod.bom_Buy;
                    case "M":
                        return BoProcurementMethod.bom_Make;
                    default:
                        throw new Exception("\"- All Procurement Methods -\" is not a valid entry for this method");
                }
            }
        }
    }
}
