/*
 * Wraps a drop-down-only ComboBox that lists territories as integer-keyed items from a recordset.
 * Fill optionally adds an entry keyed by ALL_VALUE, appends one InnerItem per row and selects the
 * first entry, and Clear empties the list. Each InnerItem records its key and text in a static
 * table shared across all Territory controls, and GetTextFromKey resolves keys through that table.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox 
{
	public class Territory : System.Windows.Forms.UserControl
	{
  
        /// <summary>
        /// Key of the optional all entry; Fill registers it in the shared table along with the real
        /// territories.
        /// </summary>
        public const int ALL_VALUE = -999;
        private System.Windows.Forms.ComboBox _comboBox;
  
        private readonly System.ComponentModel.Container _components;

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Territory()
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
             this_._comboBox.Size=new System.Drawing.Size(128, 21);
this_._comboBox.TabIndex=64;
            // 
            // Prisliste
            // 
             this_.Controls.Add(this_._comboBox);
             this_.Name="Prisliste";
             this_.Size=new System.Drawing.Size(128, 24);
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
                this_._comboBox.Items.Add(new Territory.InnerItem(Territory.ALL_VALUE, "- All Territories -"));
            }

var recordset=(B1Recordset.Lists.Territories);
// Reads code as an integer and name as the caption for each row until EoF.
while(!recordset.EoF)
            {
var key=(recordset.GetValueAsInteger("code"));
var text=(recordset.GetValueAsString("name"));
                this_._comboBox.Items.Add(new Territory.InnerItem(key, text));
                recordset.MoveNext();
            }

// Prevents the ArgumentOutOfRangeException that SelectedIndex = 0 would raise on an empty list.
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

  
        public Territory.InnerItem SelectedItem
		{
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
			{
var this_=(this);
// Empty list gives null before the cast; with items present, the result is the ComboBox's current
// selection.
var hasItems=(this_._comboBox.Items.Count>0);
if(!hasItems)
                {
return null;
                }
return (Territory.InnerItem)this_._comboBox.SelectedItem;
			}
		}

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetTextFromKey(int key)
        {
            return InnerItem.Values[key].ToString();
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
// Keeps the first text per key and stops Hashtable.Add from throwing when the same territory is
// built twice, for example by a second Fill.
var Values__ContainsKey_key_=(Territory.InnerItem.Values.ContainsKey(key));
if(!Values__ContainsKey_key_)
                {
                    Territory.InnerItem.Values.Add(key, text);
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
Territory.InnerItem.Values=new System.Collections.Hashtable();
            }
        }
	}
}
