/*
 * A drop-down control lists payment terms read from B1Recordset.Lists.PaymentTerms, each stored as
 * an InnerItem with an integer key and display text. Fill can add an all entry keyed by AllValue,
 * then appends one entry per row and selects the first entry. Each InnerItem constructor also
 * records its key and text in a static table, which GetTextFromKey reads to map a key back to
 * text. Clear empties the visible list but leaves that table untouched.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Summary description for BetalingsBetingelser.
    /// </summary>
    public class PaymentTerm : UserControl
    {
        private ComboBox _comboBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components = null;

        public PaymentTerm()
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
            _comboBox.Size = new Size(112, 21);
            _comboBox.TabIndex = 64;
            Controls.Add(_comboBox);
            Name = "BetalingsBetingelser";
            Size = new Size(112, 24);
            ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// The list is not cleared first, so refilling without Clear duplicates entries.
        /// </summary>
        public void Fill(Boolean includeAllOption)
        {
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Payment terms -"));

            B1Recordset recordset = B1Recordset.Lists.PaymentTerms;
            {

                // Each row supplies its code column as an integer key and its name column as the
                // text. MoveNext must run every pass for the loop to reach EoF.
                while (!recordset.EoF)
                {
                    Int32 key = recordset.GetValueAsInteger("code");
                    String text = recordset.GetValueAsString("name");

                    _comboBox.Items.Add(new InnerItem(key, text));

                    recordset.MoveNext();
                }
            }

            // Selects the first entry, which is the all entry when it was requested. An empty list
            // stays unselected.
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
                // Returns null when the list is empty, and otherwise the selection cast to
                // InnerItem.
                if (_comboBox.Items.Count > 0) return (InnerItem)_comboBox.SelectedItem;
                else return null;
            }
        }


        //-----------------------------

        public class InnerItem
        {
            public Int32 Key;
            public String Text;
            /// <summary>
            /// This table is shared by all payment-term entries in every instance of this control.
            /// Only the first text seen for a key is kept, and entries are never removed.
            /// </summary>
            public static Hashtable Values = new Hashtable();

            public InnerItem(Int32 key, String text)
            {
                Key = key;
                Text = text;

                if (!Values.ContainsKey(key))
                    Values.Add(key, text);
            }
            public override string ToString() { return this.Text; }
        }

        //-------------------------------

        public void Add(Int32 key, String text)
        {
            // Adding an entry leaves the selection unchanged, and the key is also registered in
            // the shared table.
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public Int32 AllValue { get { return -999; } }



        //-----------------

        public String GetTextFromKey(Int32 key)
        {
            // Keys come from the shared table, not from the current list. An unknown key makes the
            // Hashtable indexer return null, and the ToString call then throws
            // NullReferenceException. For example, after Fill(true), key -999 gives "- All Payment
            // terms -".
            return InnerItem.Values[key].ToString();
        }



    }
}
