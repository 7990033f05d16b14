/*
 * Offers the three general-ledger account methods in a drop-down-only ComboBox and converts the
 * chosen one to the SAPbobsCOM BoGLMethods enum. Fill adds an optional all entry and then three
 * fixed items with single-letter keys, then selects the first one. Callers read SelectedItem and
 * call GetBoGlMethods on it, after first ruling out the all entry, whose key has no mapping.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SAPbobsCOM;

namespace SBO.DI.External.Combobox
{
    public class ItemGlMethod : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ItemGlMethod()
        {
var this_=(this);
this_.InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
var this_=(this);
var disposing_=(disposing);
if(disposing_)
                {
if(this_._components!=null)
                        {
this_._components.Dispose();
                        }
                }

             base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Fill(bool includeAllOption)
        {
var this_=(this);
var includeAllOption_=(includeAllOption);
                if (includeAllOption_)
                {
                    // The all entry's key is AllValue ("-999"), which GetBoGlMethods does not map.
                    this_._comboBox.Items.Add(new ItemGlMethod.InnerItem(this_.AllValue, "- All G/L Methods -"));
                }

             // The keys W, C and L must match the cases in GetBoGlMethods; changing one side alone
             // makes that entry throw when converted.
             this_._comboBox.Items.Add(new ItemGlMethod.InnerItem("W", "Warehouse"));
             this_._comboBox.Items.Add(new ItemGlMethod.InnerItem("C", "Item Group"));
             this_._comboBox.Items.Add(new ItemGlMethod.InnerItem("L", "Item Level"));
            // Always true at this point. It selects the all entry when one was added, otherwise
            // Warehouse.
            if(this_._comboBox.Items.Count>0)
            {
this_._comboBox.SelectedIndex=0;
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear()
        {
var this_=(this);
             this_._comboBox.Items.Clear();
        }

        /// <summary>
        /// Null for an empty list, for example after Clear. Otherwise it is the ComboBox selection
        /// cast back to InnerItem.
        /// </summary>
        public ItemGlMethod.InnerItem SelectedItem
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
var this_=(this);
var hasItems=(this_._comboBox.Items.Count>0);
if(!hasItems)
                {
return null;
                }
return (ItemGlMethod.InnerItem)this_._comboBox.SelectedItem;
            }
        }

        /// <summary>
        /// Being none of W, C or L, this key reaches the default branch of GetBoGlMethods.
        /// </summary>
        public string AllValue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
var this_=(this);
                return "-999";
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
var this_=(this);
            this_._comboBox=new System.Windows.Forms.ComboBox();
this_.SuspendLayout();
            // 
            // _comboBox
            // 
this_._comboBox.Anchor=System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
this_._comboBox.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
this_._comboBox.Location=new System.Drawing.Point(0, 0);
this_._comboBox.Name="_comboBox";
this_._comboBox.Size=new System.Drawing.Size(118, 21);
this_._comboBox.TabIndex=0;
            // 
            // ItemGLMethod
            // 
             this_.Controls.Add(this_._comboBox);
             this_.Name="ItemGLMethod";
             this_.Size=new System.Drawing.Size(120, 24);
this_.ResumeLayout(false);
        }

        /// <summary>
        /// Holds only a key and a text; unlike the recordset-backed controls, there is no shared
        /// lookup table here.
        /// </summary>
        public class InnerItem
        {
            public string Key;
            public string Text;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public InnerItem(string key, string text)
            {
var this_=(this);
this_.Key=(key);
this_.Text=(text);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override string ToString()
            {
var this_=(this);
                return this_.Text;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public BoGLMethods GetBoGlMethods()
            {
var this_=(this);
                switch (this_.Key)
                {
                    case "W":
                        return BoGLMethods.glmt_WH;
                    case "C":
                        return BoGLMethods.glmt_ItemGroup;
                    case "L":
                        return BoGLMethods.glmt_ItemLevel;

                    // Reached by the all entry's "-999" key and by any other unmapped key, so
                    // check the selection against AllValue before calling.
                    default:
                        throw new Exception("\"- All GL Methods -\" is not a valid entry for this method for this method");
                }

            }

        }
    }
}
