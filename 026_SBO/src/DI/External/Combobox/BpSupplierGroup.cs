/*
 * Wraps a drop-down-only ComboBox that lists supplier groups as integer-keyed items read from a
 * recordset. Fill can first add an entry keyed by AllValue, then adds one InnerItem per row and
 * selects the first entry. Add and Clear change the list afterwards. Every InnerItem constructor
 * writes its key and text into a static table shared by all BpSupplierGroup controls, and
 * GetTextFromKey answers from that table rather than from this control's items.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox 
{
	public class BpSupplierGroup : System.Windows.Forms.UserControl
	{
  
        private System.Windows.Forms.ComboBox _comboBox;
  
        private readonly System.ComponentModel.Container _components;

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BpSupplierGroup()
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
var this__components=(this_._components);
if(this__components!=null)
                    {
this__components.Dispose();
                    }
                }

             base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

  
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
             this_._comboBox.Size=new System.Drawing.Size(104, 21);
this_._comboBox.TabIndex=64;
            // 
            // Leverandorgruppe
            // 
             this_.Controls.Add(this_._comboBox);
             this_.Name="Leverandørgruppe";
             this_.Size=new System.Drawing.Size(104, 24);
this_.ResumeLayout(false);

        }

		#endregion

  
        /// <summary>
        /// Appends without clearing first, so Clear must come before refilling or each group would
        /// appear twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Fill(bool includeAllOption)
        {
var this_=(this);
var includeAllOption_=(includeAllOption);
if(includeAllOption_)
            {
                this_._comboBox.Items.Add(new BpSupplierGroup.InnerItem(this_.AllValue, "- All Supplier Groups -"));
            }

// Takes code as an integer and name as the display text for each row until EoF; with no rows, only
// the optional all entry remains.
var recordset=(B1Recordset.Lists.SupplierGroups);
while(!recordset.EoF)
            {
var key=(recordset.GetValueAsInteger("code"));
var text=(recordset.GetValueAsString("name"));
                this_._comboBox.Items.Add(new BpSupplierGroup.InnerItem(key, text));
                recordset.MoveNext();
            }

// Setting SelectedIndex to 0 on an empty list would throw, so selection is only made when
// something was added.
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
        /// Gives null for an empty list. Otherwise it gives whatever the ComboBox has selected,
        /// which is null after Clear and Add because Add selects nothing.
        /// </summary>
        public BpSupplierGroup.InnerItem SelectedItem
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
return (BpSupplierGroup.InnerItem)this_._comboBox.SelectedItem;
			}
		}

  
        /// <summary>
        /// The key and text also go into the shared table, and they stay there after Clear removes
        /// the item from the list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(int key, string text)
        {
var this_=(this);
             this_._comboBox.Items.Add(new BpSupplierGroup.InnerItem(key, text));
        }

  
        /// <summary>
        /// Key of the optional all entry, -999 for every instance; since Fill builds an InnerItem
        /// with it, this key also sits in the shared table.
        /// </summary>
        public int AllValue
		{
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
			{
var this_=(this);
				return -999;
			}
		}

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetTextFromKey(int key)
        {
            return (string)InnerItem.Values[key];
        }

  
        public class InnerItem
        {
            public int Key;
            public string Text;
            public static System.Collections.Hashtable Values;

      
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public InnerItem(int key, string text)
            {
var this_=(this);
this_.Key=(key);
this_.Text=(text);
// The first text registered for a key wins: a later item with the same key keeps its own Text, but
// the table is not updated. The check also stops Hashtable.Add from throwing on a duplicate.
var Values__ContainsKey_key_=(BpSupplierGroup.InnerItem.Values.ContainsKey(key));
if(!Values__ContainsKey_key_)
                {
                    BpSupplierGroup.InnerItem.Values.Add(key, text);
                }

            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override string ToString()
            {
var this_=(this);
                return this_.Text;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static InnerItem()
            {
BpSupplierGroup.InnerItem.Values=new System.Collections.Hashtable();
            }
        }
    }
}
