/*
 * Wraps a drop-down-only ComboBox listing countries as string-keyed items read from a recordset.
 * Fill can first add an entry keyed by the string AllValue, then appends a row per country and
 * selects the first entry. Each InnerItem registers its key and text in a static table shared by
 * all Country controls, which GetTextFromKey reads. Add and Clear change only this control's list,
 * never that table.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SBO.DI.External.Combobox 
{
	public class Country : System.Windows.Forms.UserControl
	{
  
        private System.Windows.Forms.ComboBox _comboBox;
  
        private readonly System.ComponentModel.Container _components;

  
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Country()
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
             this_._comboBox.Size=new System.Drawing.Size(88, 21);
this_._comboBox.TabIndex=64;
            // 
            // Land
            // 
             this_.Controls.Add(this_._comboBox);
             this_.Name="Land";
             this_.Size=new System.Drawing.Size(88, 24);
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
                // The all key is the string "-999" here because the table and Key fields are
                // string-typed.
                this_._comboBox.Items.Add(new Country.InnerItem(this_.AllValue, "- Alle Countries -"));
            }

var recordset=(B1Recordset.Lists.Countries);
while(!recordset.EoF)
            {
// Country codes are read as strings, unlike the integer group and territory codes used elsewhere.
var key=(recordset.GetValueAsString("code"));
var text=(recordset.GetValueAsString("name"));
                this_._comboBox.Items.Add(new Country.InnerItem(key, text));
                recordset.MoveNext();
            }

// Needed because SelectedIndex = 0 on an empty list throws ArgumentOutOfRangeException.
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
        /// Returns null for an empty list, and also when items exist but none is selected, since
        /// the ComboBox then gives null.
        /// </summary>
        public Country.InnerItem SelectedItem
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
return (Country.InnerItem)this_._comboBox.SelectedItem;
			}
		}

  
        /// <summary>
        /// Appends without selecting. The key and text enter the shared table only if the key is
        /// new there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(string key, string text)
        {
var this_=(this);
             this_._comboBox.Items.Add(new Country.InnerItem(key, text));
        }

  
        /// <summary>
        /// Fixed for every instance; compare SelectedItem.Key with it to tell the all entry apart
        /// from a real country.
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
        public string GetTextFromKey(string key)
        {
            return InnerItem.Values[key].ToString();
        }

  
        public class InnerItem
        {
            public string Key;
            public string Text;
            public static System.Collections.Hashtable Values;

      
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public InnerItem(string key, string text)
            {
var this_=(this);
this_.Key=(key);
this_.Text=(text);
// String keys use the default ordinal, case-sensitive equality, so "se" and "SE" would be two
// separate table entries. Only the first text stored for a key is kept.
var Values__ContainsKey_key_=(Country.InnerItem.Values.ContainsKey(key));
if(!Values__ContainsKey_key_)
                {
                    Country.InnerItem.Values.Add(key, text);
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
Country.InnerItem.Values=new System.Collections.Hashtable();
            }
        }
	}
}
