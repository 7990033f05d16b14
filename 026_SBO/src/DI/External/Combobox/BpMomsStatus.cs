/*
 * A drop-down control offers a fixed set of VAT status choices, and an optional all-types entry
 * can come before them. Each choice is an InnerItem that pairs a one-letter key with its display
 * text. After construction, callers call Fill to populate the list, which also selects the first
 * entry, and then read SelectedItem. GetBoVatStatus converts an item to a SAPbobsCOM VAT status,
 * and Clear empties the list before a refill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox
{
    /// <summary>
    /// Summary description for BpMomsStatus.
    /// </summary>
    public class BpMomsStatus : UserControl
    {
        /// <summary>
        /// Created in InitializeComponent as a drop-down list, so the user can only pick an
        /// existing entry and never types free text.
        /// </summary>
        private System.Windows.Forms.ComboBox _comboBox;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container _components = null;

        public BpMomsStatus()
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
        /// Fill appends rather than replaces, so calling it again without Clear duplicates every
        /// entry. Fill(true) gives four entries, with index 0 being the all entry keyed "-999".
        /// Fill(false) gives three, with index 0 keyed "Y".
        /// </summary>
        public void Fill(Boolean includeAllOption)
        {
            if (includeAllOption) _comboBox.Items.Add(new InnerItem(AllValue, "- All Types -"));

            _comboBox.Items.Add(new InnerItem("Y", "Liable"));
            _comboBox.Items.Add(new InnerItem("N", "Excempted"));
            _comboBox.Items.Add(new InnerItem("E", "EC"));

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
                // Returns null when the list is empty. Otherwise it returns the selection cast to
                // InnerItem, which is also null if no entry is selected.
                if (_comboBox.Items.Count > 0) return (InnerItem)_comboBox.SelectedItem;
                else return null;
            }
        }

        /// <summary>
        /// This is the key of the optional all entry, and it matches no case in GetBoVatStatus.
        /// </summary>
        public String AllValue { get { return "-999"; } }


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

            public override String ToString() { return this.Text; }

            public SAPbobsCOM.BoVatStatus GetBoVatStatus()
            {
                // The keys "Y", "N" and "E" map to VAT statuses. Any other key, including
                // AllValue, throws, so callers must test for the all entry first.
                switch (Key)
                {
                    case "Y":
                        return SAPbobsCOM.BoVatStatus.bovsLiable;
                    case "N":
                        return SAPbobsCOM.BoVatStatus.bovsExcempted;
                    case "E":
                        return SAPbobsCOM.BoVatStatus.bovsEC;
                    default:
                        throw new Exception("\"- All types -\" is not a valid entry for this method for this method");
                }
            }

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
            _comboBox.Size = new Size(120, 21);
            _comboBox.TabIndex = 0;
            Controls.Add(_comboBox);
            Name = "BpMomsStatus";
            Size = new Size(120, 24);
            ResumeLayout(false);

        }
        #endregion

    }
}
