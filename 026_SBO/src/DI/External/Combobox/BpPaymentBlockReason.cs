/*
 * Shows a read-only drop-down of payment block reasons, read from the OPYB table in PayBlock
 * order, each entry being an InnerItem with an integer key and display text. Callers fill it with
 * Fill, optionally led by an entry keyed ALL_VALUE, or with Add, and read the choice through
 * SelectedItem. Clear empties the list. Every InnerItem constructed also records its key and text
 * in a static table shared by all instances, and GetTextFromKey reads that table.
 */
namespace SBO.DI.External.Combobox
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Drop-down list of payment block reasons.
    /// </summary>
    public class BpPaymentBlockReason : UserControl
    {
        private readonly System.ComponentModel.Container _components;
        /// <summary>
        /// Key of the leading "all" entry; once Fill has added it, GetTextFromKey(ALL_VALUE)
        /// returns its text.
        /// </summary>
        public const int ALL_VALUE = -999;
        private ComboBox _comboBox;

        public BpPaymentBlockReason()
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
            this._comboBox.Size = new Size(112, 21);
            this._comboBox.TabIndex = 64;
            // 
            // BpPaymentBlockReason
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Kundegruppe";
            this.Size = new Size(112, 24);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Appends to any existing items, so call Clear before reloading or entries appear twice;
        /// the first item, the all entry when requested, ends up selected.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
            {
                _comboBox.Items.Add(new InnerItem(ALL_VALUE, "- All payment block reasons -"));
            }

            B1Recordset list = new B1Recordset(
                "SELECT AbsEntry AS code, PayBlock AS name FROM OPYB ORDER BY PayBlock");
            // An empty result leaves only the all entry, or no items at all, in which case nothing
            // is selected.
            while (!list.EoF)
            {
                int code = list.GetValueAsInteger("code");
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

        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public string GetTextFromKey(int key)
        {
            // Returns null for a key never added by any instance, since the Hashtable returns
            // null.
            return (string)InnerItem.Values[key];
        }

        public class InnerItem
        {
            public int Key;
            public string Text;
            /// <summary>
            /// Shared by every instance and untouched by Clear; the first text stored for a key
            /// stays, so a later item with key 3 and other text leaves GetTextFromKey(3) unchanged.
            /// </summary>
            public static Hashtable Values = new Hashtable();

            public InnerItem(int key, string text)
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
