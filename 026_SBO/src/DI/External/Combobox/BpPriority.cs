/*
 * A drop-down control lists business partner priorities read from B1Recordset.Lists.BpPriorities,
 * each stored as an InnerItem with an integer key and display text. Fill optionally starts the
 * list with an all entry keyed by AllValue, then appends one entry per recordset row. Add appends
 * single entries, Clear empties the list, and SelectedItem returns the current choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Summary description for BpPriority.
    /// </summary>
    public class BpPriority : UserControl
    {
        private ComboBox _comboBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components = null;

        public BpPriority()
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
            Name = "BpPrioritet";
            Size = new Size(128, 24);
            ResumeLayout(false);

        }
        #endregion


        public void Fill(Boolean includeAllOption)
        {
            // Nothing is cleared first, so callers wanting a fresh list must call Clear before
            // Fill.
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Priorities -"));

            B1Recordset recordset = B1Recordset.Lists.BpPriorities;
            {
            
                // Each row supplies its integer code column as the key and its name column as the
                // text. MoveNext must run on every pass, or EoF never becomes true and the loop
                // does not end.
                while (!recordset.EoF)
                {
                    Int32 key = recordset.GetValueAsInteger("code");
                    String text = recordset.GetValueAsString("name");

                    _comboBox.Items.Add(new InnerItem(key, text));

                    recordset.MoveNext();
                }
            }

            // Selects the first entry, which is the all entry when it was requested. With no rows
            // and no all entry, the list stays empty and unselected.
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
                // Returns null on an empty list, and otherwise the selection cast to InnerItem.
                if (_comboBox.Items.Count > 0) return (InnerItem)_comboBox.SelectedItem;
                else return null;
            }
        }


        //-----------------------------

        public class InnerItem
        {
            public Int32 Key;
            public String Text;

            public InnerItem(Int32 key, String text)
            {
                Key = key;
                Text = text;
            }
            public override string ToString() { return this.Text; }
        }

        //-------------------------------

        public void Add(Int32 key, String text)
        {
            // Adding an entry leaves the selection as it is, so an entry added to an empty list
            // stays unselected until code or the user picks it.
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        /// <summary>
        /// Callers compare SelectedItem.Key with this value to recognise the all entry.
        /// </summary>
        public Int32 AllValue { get { return -999; } }

    }
}
