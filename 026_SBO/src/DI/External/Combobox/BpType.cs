/*
 * A drop-down control offers a fixed choice of business partner types, and an optional all-types
 * entry can come before them. Each choice is an InnerItem that pairs a one-letter key with its
 * display text. After construction, callers call Fill to populate the list, which also selects the
 * first entry, and then read SelectedItem. GetBoCardTypes converts an item to a SAPbobsCOM card
 * type, and Clear empties the list before a refill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Summary description for BpType.
    /// </summary>
    public class BpType : UserControl
    {
        /// <summary>
        /// Set up in InitializeComponent as a drop-down list, so only existing entries can be
        /// chosen.
        /// </summary>
        private ComboBox _comboBox;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components = null;

        public BpType()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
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
        

        /// <summary>
        /// Fill appends, so a repeat call without Clear duplicates the entries. Fill(true) yields
        /// four entries, with the all entry keyed "-999" at index 0. Fill(false) yields three,
        /// starting with "C".
        /// </summary>
        public void Fill(Boolean includeAllOption)
        {
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Types - "));

            _comboBox.Items.Add(new InnerItem("C", "Customer"));
            _comboBox.Items.Add(new InnerItem("S", "Supplier"));
            _comboBox.Items.Add(new InnerItem("L", "Lead"));

            if (_comboBox.Items.Count > 0) _comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            _comboBox.Items.Clear();
        }
        
        public InnerItem SelectedItem
        {
            get
            {
                // Returns null for an empty list. Otherwise it returns the selected entry as
                // InnerItem, which is null if nothing is selected.
                if (_comboBox.Items.Count > 0) return (InnerItem)_comboBox.SelectedItem;
                else return null;
            }
        }


        //-----------------------------

        public class InnerItem
        {
            public String Key;
            public String Text;

            public InnerItem(String key, String text)
            {
                Key = key;
                Text = text;
            }
            public override string ToString() { return this.Text; }

            public SAPbobsCOM.BoCardTypes GetBoCardTypes()
            {
                // The keys "C", "S" and "L" map to the customer, supplier and lead card types. Any
                // other key, AllValue among them, reaches the default branch and throws, so check
                // for the all entry before calling.
                switch (Key)
                {
                    case "C":
                        return SAPbobsCOM.BoCardTypes.cCustomer;
                    case "S":
                        return SAPbobsCOM.BoCardTypes.cSupplier;
                    case "L":
                        return SAPbobsCOM.BoCardTypes.cLid;
                    default:
                        throw new Exception("\"- All Types -\" is not a valid entry for this method for this method");
                }
            }

        }

        //-------------------------------

        public String AllValue { get { return "-999"; } }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _comboBox = new ComboBox();
            SuspendLayout();
            // 
            // _comboBox
            // 
            _comboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
                | AnchorStyles.Right);
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Location = new Point(0, 0);
            _comboBox.Name = "_comboBox";
            _comboBox.Size = new Size(125, 21);
            _comboBox.TabIndex = 0;
            Controls.Add(_comboBox);
            Name = "BpType";
            Size = new Size(125, 24);
            ResumeLayout(false);

        }
        #endregion

    }
}
