/*
 * Shows a read-only drop-down of order intervals taken from the code and name columns of
 * B1Recordset.Lists.InventoryCycles, each entry an InnerItem with an integer key. Fill optionally
 * adds a leading entry keyed AllValue, loads the rows and selects the first item; Add appends
 * single entries. Every InnerItem also registers its key and text in a static table shared by all
 * instances, which GetTextFromKey reads.
 */
namespace SBO.DI.External.Combobox
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Drop-down list of item planning order intervals.
    /// </summary>
    public class ItemPlanningOrderInterval : UserControl
    {
        private readonly System.ComponentModel.Container _components;
        private ComboBox _comboBox;

        public ItemPlanningOrderInterval()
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
            // ItemPlanningOrderInterval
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
                _comboBox.Items.Add(new InnerItem(AllValue, "- All Order Intervals -"));
            }

            B1Recordset list = B1Recordset.Lists.InventoryCycles;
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

        /// <summary>
        /// The new item also enters the shared table but does not change the selection.
        /// </summary>
        public void Add(int key, string text)
        {
            _comboBox.Items.Add(new InnerItem(key, text));
        }

        public int AllValue
        {
            get { return -999; }
        }

        /// <summary>
        /// A key never registered makes the table lookup null, and the ToString call then throws a
        /// NullReferenceException.
        /// </summary>
        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key].ToString();
        }

        public class InnerItem
        {
            public int Key;
            public string Text;
            /// <summary>
            /// Shared by every instance and untouched by Clear; the first text stored for a key
            /// stays, so GetTextFromKey(-999) returns "- All Order Intervals -" once Fill has added
            /// it.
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
