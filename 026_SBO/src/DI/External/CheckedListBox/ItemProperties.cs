/*
 * A Windows Forms control that shows item properties as a checked list whose entries keep a
 * property code and display a name. Fill reads the entries from a recordset, and the buttons check
 * all, uncheck all or invert them. SetData copies the check states into an item's Properties,
 * indexed by code.
 */
using System.ComponentModel;

namespace SBO.DI.External.CheckedListBox
{
    using System;
    using System.Windows.Forms;

    public class ItemProperties : UserControl
    {
        private System.Windows.Forms.CheckedListBox _checkedListBox;
        private Button _buttonAll;
        private Button _buttonNone;
        private Button _buttonInvert;
        private readonly Container _components = null;

        public ItemProperties()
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
        /// The list is anchored on all four sides so it resizes with the control, while the buttons
        /// stay anchored top-right beside it.
        /// </summary>
        private void InitializeComponent()
        {
            this._checkedListBox = new System.Windows.Forms.CheckedListBox();
            this._buttonAll = new System.Windows.Forms.Button();
            this._buttonNone = new System.Windows.Forms.Button();
            this._buttonInvert = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // _checkedListBox
            this._checkedListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._checkedListBox.CheckOnClick = true;
            this._checkedListBox.Location = new System.Drawing.Point(0, 0);
            this._checkedListBox.Name = "_checkedListBox";
            this._checkedListBox.ScrollAlwaysVisible = true;
            this._checkedListBox.Size = new System.Drawing.Size(176, 154);
            this._checkedListBox.TabIndex = 0;
            // _buttonAll
            this._buttonAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonAll.Location = new System.Drawing.Point(184, 8);
            this._buttonAll.Name = "_buttonAll";
            this._buttonAll.Size = new System.Drawing.Size(75, 23);
            this._buttonAll.TabIndex = 1;
            this._buttonAll.Text = "All";
            this._buttonAll.Click += new System.EventHandler(this.ButtonAlleClick);
            // _buttonNone
            this._buttonNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonNone.Location = new System.Drawing.Point(184, 40);
            this._buttonNone.Name = "_buttonNone";
            this._buttonNone.Size = new System.Drawing.Size(75, 23);
            this._buttonNone.TabIndex = 2;
            this._buttonNone.Text = "None";
            this._buttonNone.Click += new System.EventHandler(this.ButtonIngenClick);
            // _buttonInvert
            this._buttonInvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonInvert.Location = new System.Drawing.Point(184, 72);
            this._buttonInvert.Name = "_buttonInvert";
            this._buttonInvert.Size = new System.Drawing.Size(75, 23);
            this._buttonInvert.TabIndex = 3;
            this._buttonInvert.Text = "Invert";
            this._buttonInvert.Click += new System.EventHandler(this.ButtonInvertClick);
            // ItemProperties
            this.Controls.Add(this._buttonInvert);
            this.Controls.Add(this._buttonNone);
            this.Controls.Add(this._buttonAll);
            this.Controls.Add(this._checkedListBox);
            this.Name = "ItemProperties";
            this.Size = new System.Drawing.Size(264, 160);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds the property code that SetData uses and the name that the list shows through
        /// ToString.
        /// </summary>
        public class InnerItem
        {
            public int Key;
            public string Text;

            public InnerItem(int key, string text)
            {
                Key = key;
                Text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Reads rows until EoF and adds an entry for each one. Existing entries stay, so Clear
        /// should come before a second Fill.
        /// </summary>
        public void Fill()
        {
            B1Recordset rs = B1Recordset.Lists.ItemProperties;
            while (!rs.EoF)
            {
                _checkedListBox.Items.Add(new InnerItem(rs.GetValueAsInteger("Code"), rs.GetValueAsString("Name")));
                rs.MoveNext();
            }
        }
        public void Clear()
        {
            _checkedListBox.Items.Clear();
        }
        /// <summary>
        /// Writes a value for each entry, not only the checked ones: unchecked entries become tNO,
        /// so properties left unticked are switched off on the item.
        /// </summary>
        public void SetData(ref SAPbobsCOM.Items sapItem)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                var item = (InnerItem)_checkedListBox.Items[i];
                bool state = _checkedListBox.GetItemChecked(i);
                sapItem.Properties[item.Key] = state ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;

            }

        }

        private void ButtonAlleClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, true);
            }
        }

        private void ButtonIngenClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, false);
            }
        }

        private void ButtonInvertClick(object sender, EventArgs e)
        {
            for (int i = 0; i < _checkedListBox.Items.Count; i++)
            {
                _checkedListBox.SetItemChecked(i, !_checkedListBox.GetItemChecked(i));
            }
        }

       
      
    }
}
