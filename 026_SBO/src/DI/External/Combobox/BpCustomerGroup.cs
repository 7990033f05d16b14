/*
 * Wraps a drop-down-only ComboBox in a user control that lists customer groups as integer-keyed
 * items. Fill can first add an "all" entry keyed by ALL_VALUE, then appends one InnerItem per
 * recordset row and selects the first entry. Add appends single items and Clear empties the list.
 * Each InnerItem also records its key and text in a static table shared by all instances of this
 * control, and GetTextFromKey reads that table. Callers read the choice through SelectedItem and
 * compare its Key with ALL_VALUE to spot the all entry.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox 
{
	public class BpCustomerGroup : System.Windows.Forms.UserControl
	{
  
        /// <summary>
        /// Key of the optional all entry; because the InnerItem constructor registers it too,
        /// GetTextFromKey(-999) gives its caption once Fill(true) has run.
        /// </summary>
        public const int ALL_VALUE = -999;
        private System.Windows.Forms.ComboBox _comboBox;
  
        private readonly System.ComponentModel.Container _components;

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BpCustomerGroup()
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
             this_._comboBox.Size=new System.Drawing.Size(112, 21);
this_._comboBox.TabIndex=64;
            // 
            // Kundegruppe
            // 
             this_.Controls.Add(this_._comboBox);
             this_.Name="Kundegruppe";
             this_.Size=new System.Drawing.Size(112, 24);
this_.ResumeLayout(false);

        }

		#endregion

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Fill(bool includeAllOption)
        {
var this_=(this);
var includeAllOption_=(includeAllOption);
if(includeAllOption_)
            {
                this_._comboBox.Items.Add(new BpCustomerGroup.InnerItem(BpCustomerGroup.ALL_VALUE, "- All Customer Groups -"));
            }

var recordset=(B1Recordset.Lists.CustomerGroups);
// Reads the code and name columns of each row, advancing with MoveNext until EoF; an empty
// recordset leaves only the all entry, or no items at all.
while(!recordset.EoF)
            {
var key=(recordset.GetValueAsInteger("code"));
var text=(recordset.GetValueAsString("name"));
                this_._comboBox.Items.Add(new BpCustomerGroup.InnerItem(key, text));
                recordset.MoveNext();
            }

// Guard is needed because setting SelectedIndex to 0 on an empty list throws
// ArgumentOutOfRangeException.
if(this_._comboBox.Items.Count>0)
            {
this_._comboBox.SelectedIndex=0;
            }

        }

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear()
        {
var this_=(this);
             // Only the visible items are removed; keys and texts stay in InnerItem.Values for
             // later GetTextFromKey calls.
             this_._comboBox.Items.Clear();
        }

  
        public BpCustomerGroup.InnerItem SelectedItem
		{
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
			{
var this_=(this);
// With items present, the cast can still give null when nothing is selected, for example after
// Clear followed by Add, since Add sets no selection.
var hasItems=(this_._comboBox.Items.Count>0);
if(!hasItems)
                {
return null;
                }
return (BpCustomerGroup.InnerItem)this_._comboBox.SelectedItem;
			}
		}

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(int key, string text)
        {
var this_=(this);
             this_._comboBox.Items.Add(new BpCustomerGroup.InnerItem(key, text));
        }

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetTextFromKey(int key)
        {
            // Looks up the table shared by every BpCustomerGroup control rather than this
            // control's own items; an unknown key gives null from the Hashtable, and null is
            // returned.
            return (string)InnerItem.Values[key];
        }

  
        /// <summary>
        /// Object stored in the ComboBox; the list shows its ToString result, which is Text.
        /// </summary>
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
// Only the first text for a key is kept: InnerItem(5, "A") and then InnerItem(5, "B") leave
// Values[5] as "A". Without this check, Hashtable.Add would throw on the duplicate key.
var Values__ContainsKey_key_=(BpCustomerGroup.InnerItem.Values.ContainsKey(key));
if(!Values__ContainsKey_key_)
                {
                    BpCustomerGroup.InnerItem.Values.Add(key, text);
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
BpCustomerGroup.InnerItem.Values=new System.Collections.Hashtable();
            }
        }
	}
}
