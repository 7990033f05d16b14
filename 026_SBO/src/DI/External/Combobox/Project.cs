/*
 * Holds two drop-down controls over B1Recordset lists with string codes: Project lists projects
 * and DunningTerm lists dunning terms. Each can start with an all-option keyed "-999". In both,
 * Fill appends one entry per row and selects the first, Clear empties the list, and SelectedItem
 * returns the chosen entry or null. Project's item type keeps no lookup table. DunningTerm's
 * InnerItem adds each key and text to a static table shared by all its instances, which
 * GetTextFromKey reads and Clear does not reset.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace SBO.DI.External.Combobox
{
	public class Project : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.ComboBox _comboBox;
        private System.ComponentModel.Container _components = null;

        public Project()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null)) _components.Dispose();
            base.Dispose(disposing);
        }

        #region SAP B1 Component Designer generated code
		private void InitializeComponent()
		{
			this._comboBox	=	new ComboBox();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			this._comboBox.Anchor				=	AnchorStyles.Top| AnchorStyles.Left | AnchorStyles.Right;
			this._comboBox.DropDownStyle		=	ComboBoxStyle.DropDownList;
			this._comboBox.Location				=	new System.Drawing.Point(0, 0);
			this._comboBox.Name					=	"_comboBox";
			this._comboBox.Size					=	new System.Drawing.Size(104, 21);
			this._comboBox.TabIndex				=	64;
			// 
			// Projekt
			// 
			this.Controls.Add(this._comboBox);
			this.Name							=	"Projekt";
			this.Size							=	new System.Drawing.Size(104, 24);
			this.ResumeLayout(false);
        }
        #endregion SAP B1 Component Designer generated code
        
        /// <summary>
        /// Entries are appended without clearing, so calling Fill twice repeats every entry unless
        /// Clear runs between the calls. With the all-option on and rows P1 and P2, the list is
        /// All, P1, P2 and All is selected.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
                this._comboBox.Items.Add(new InnerItem(this.AllValue, "- All projects -"));

            B1Recordset r = B1Recordset.Lists.Projects;
            while (!r.EoF)
            {
                string key = r.GetValueAsString("code");
                string text = r.GetValueAsString("name");
                this._comboBox.Items.Add(new InnerItem(key, text));
                r.MoveNext();
            }
            // If the recordset is empty and the all-option is off, nothing is added and nothing is
            // selected.
            if (this._comboBox.Items.Count > 0)
                this._comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            this._comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                // An empty list returns null instead of casting.
                if (this._comboBox.Items.Count == 0)
                    return null;
                return (InnerItem)this._comboBox.SelectedItem;
            }
        }

        /// <summary>
        /// Adds one entry at the end without changing the selection.
        /// </summary>
        public void Add(string key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        /// <summary>
        /// Pairs a project code with its display text. The combo box shows ToString, so the name is
        /// what the user sees.
        /// </summary>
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
        }

    }
    #region DunningTerm class
    /// <summary>
    /// Has the same layout and fill flow as Project, but for dunning terms. It also adds a text
    /// lookup by key through a static table that persists across Clear calls and across instances.
    /// </summary>
    public class DunningTerm : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private System.ComponentModel.Container _components = null;

        public DunningTerm()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null)) _components.Dispose();
            base.Dispose(disposing);
        }

        #region SAP B1 Component Designer generated code
        private void InitializeComponent()
        {
            this._comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // _comboBox
            // 
            this._comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBox.Location = new System.Drawing.Point(0, 0);
            this._comboBox.Name = "_comboBox";
            this._comboBox.Size = new System.Drawing.Size(112, 21);
            this._comboBox.TabIndex = 64;
            // 
            // Rykkerbetingelse
            // 
            this.Controls.Add(this._comboBox);
            this.Name = "Rykkerbetingelse";
            this.Size = new System.Drawing.Size(112, 24);
            this.ResumeLayout(false);
        }
        #endregion SAP B1 Component Designer generated code

        /// <summary>
        /// The all-option is added first, then each row in recordset order, and index 0 is selected
        /// when at least one entry exists.
        /// </summary>
        public void Fill(bool includeAllOption)
        {
            if (includeAllOption)
                this._comboBox.Items.Add(new InnerItem(this.AllValue, "- All Dunning terms -"));

            B1Recordset r = B1Recordset.Lists.DunningTerms;
            while (!r.EoF)
            {
                string key = r.GetValueAsString("code");
                string text = r.GetValueAsString("name");
                this._comboBox.Items.Add(new InnerItem(key, text));
                r.MoveNext();
            }

            if (this._comboBox.Items.Count > 0)
                this._comboBox.SelectedIndex = 0;
        }

        public void Clear()
        {
            this._comboBox.Items.Clear();
        }

        public InnerItem SelectedItem
        {
            get
            {
                // An empty list returns null.
                if (this._comboBox.Items.Count == 0)
                    return null;
                return (InnerItem)this._comboBox.SelectedItem;
            }
        }

        public void Add(string key, string text)
        {
            this._comboBox.Items.Add(new InnerItem(key, text));
        }

        public string AllValue
        {
            get { return "-999"; }
        }

        /// <summary>
        /// An empty key returns empty without a lookup. A key missing from the table makes the
        /// indexer return null, and calling ToString on that null throws. The catch turns that, and
        /// any other exception such as one from a null key, into an empty string.
        /// </summary>
        public string GetTextFromKey(string key)
        {
            try
            {
                return key != string.Empty ? InnerItem.Values[key].ToString() : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public class InnerItem
        {
            public string Key;
            public string Text;
            public static Hashtable Values;

            public InnerItem(string key, string text)
            {
                Key = key;
                Text = text;
                // The first text seen for a key wins, and later items with the same key do not
                // change the table.
                if (!Values.ContainsKey(key))
                    Values.Add(key, text);
            }
            public override string ToString()
            {
                return Text;
            }
            static InnerItem()
            {
                Values = new Hashtable();
            }
        }

    }
    #endregion
}
