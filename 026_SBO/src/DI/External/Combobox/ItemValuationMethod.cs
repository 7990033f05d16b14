/*
 * Offers three inventory valuation methods in a drop-down-only ComboBox and converts the chosen
 * one to the SAPbobsCOM BoInventorySystem enum. Fill optionally puts an all entry first, adds the
 * fixed items keyed A, S and F, and selects index 0. SelectedItem gives the chosen InnerItem, and
 * GetBoInventorySystem turns its key into the enum value. Calling it on the all entry throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.DI.External.Combobox
{
    public class ItemValuationMethod : UserControl
    {
        private System.Windows.Forms.ComboBox _comboBox;
        private readonly System.ComponentModel.Container _components;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ItemValuationMethod()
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
                    // This entry's key, "-999", matches no case in GetBoInventorySystem.
                    this_._comboBox.Items.Add(new ItemValuationMethod.InnerItem(this_.AllValue, "- All Item Valueation Methods -"));
                }

             // The keys A, S and F here must stay in step with the switch in GetBoInventorySystem.
             this_._comboBox.Items.Add(new ItemValuationMethod.InnerItem("A", "Moving Avarage"));
             this_._comboBox.Items.Add(new ItemValuationMethod.InnerItem("S", "Standard"));
             this_._comboBox.Items.Add(new ItemValuationMethod.InnerItem("F", "FIFO"));
            // Always true after the three adds; index 0 is the all entry when requested, otherwise
            // "Moving Avarage".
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
        /// Null when the list is empty, and also when nothing is selected, for example after Clear,
        /// because the ComboBox selection is then null.
        /// </summary>
        public ItemValuationMethod.InnerItem SelectedItem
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
return (ItemValuationMethod.InnerItem)this_._comboBox.SelectedItem;
            }
        }

        /// <summary>
        /// The same "-999" string for every instance; compare it with SelectedItem.Key before
        /// converting.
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
this_._comboBox.Size=new System.Drawing.Size(120, 21);
this_._comboBox.TabIndex=0;
            // 
            // ItemValuationMethod
            // 
             this_.Controls.Add(this_._comboBox);
             this_.Name="ItemValuationMethod";
             this_.Size=new System.Drawing.Size(120, 24);
this_.ResumeLayout(false);
        }

        /// <summary>
        /// Plain key and text pair; the ComboBox displays Text through ToString.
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
            public BoInventorySystem GetBoInventorySystem()
            {
var this_=(this);
                switch (this_.Key)
                {
                    case "A":
                        return BoInventorySystem.bis_MovingAverage;
                    case "S":
                        return BoInventorySystem.bis_Standard;
                    case "F":
                        return BoInventorySystem.bis_FIFO;

                    // Any key other than A, S or F ends here, including the all entry's "-999".
                    default:
                        throw new Exception("\"- All Item Valueation Methods -\" is not a valid entry for this method for this method");
                }

            }
        }
    }
}
