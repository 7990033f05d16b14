/*
 * A drop-down control lists item groups read from B1Recordset.Lists.ItemGroups, each stored as an
 * InnerItem with an integer key and display text. Fill can add an all entry keyed by AllValue and
 * then appends one entry per row. Every InnerItem constructor also records its key and text in a
 * static table, and GetTextFromKey later reads that table to turn a key back into text. Clear
 * empties only the visible list, not that table.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Summary description for Prisliste.
    /// </summary>
    public class ItemGroup : UserControl
    {
        private ComboBox _comboBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components = null;

        public ItemGroup()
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
            _comboBox.Size = new Size(128, 21);
            _comboBox.TabIndex = 64;
            Controls.Add(_comboBox);
            Name = "Prisliste";
            Size = new Size(128, 24);
            ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Fill appends without clearing, so call Clear first to avoid duplicate entries.
        /// </summary>
        public void Fill(Boolean includeAllOption)
        {
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Item Groups -"));

            B1Recordset recordset = B1Recordset.Lists.ItemGroups;
            {

                // Each row supplies its code column as an integer key and its name column as the
                // text. MoveNext must run every pass for EoF to be reached.
                while (!recordset.EoF)
                {

                    Int32 key = recordset.GetValueAsInteger("code");
                    String text = recordset.GetValueAsString("name");

                    _comboBox.Items.Add(new InnerItem(key, text));

                    recordset.MoveNext();
                }
            }

            // Selects the first entry if there is one, which is the all entry when it was
            // requested.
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
                // Returns null on an empty list, and otherwise the current selection as InnerItem.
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
            /// This table is shared by every item-group entry ever constructed, across all
            /// instances of this control. A key is stored only the first time it is seen, so a
            /// later entry with the same key keeps the earlier text.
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
            // Adding an entry leaves the selection unchanged, and the entry's key is also recorded
            // in the shared table.
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public Int32 AllValue { get { return -999; } }



        //-----------------

        public String GetTextFromKey(Int32 key)
        {
            // Reads the shared table, so it can return text for keys that are no longer in this
            // list. For a key never constructed, the Hashtable indexer returns null and the
            // ToString call throws NullReferenceException. For example, after Fill(true),
            // GetTextFromKey(-999) returns "- All Item Groups -".
            return InnerItem.Values[key].ToString();
        }
    }
}
