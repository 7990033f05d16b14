/*
 * Builds the XML for a combo-box item: a tab order, an optional data binding, and a list of valid
 * values wrapped in an "add" action, all placed into the base item XML at $SPECIFIC$. The
 * constructors chain together. The uid-only one creates an empty value list; the bound one adds
 * width, table and field; the pane one also sets both pane bounds to one level. Dictionary keys
 * become values and dictionary values become descriptions. Both are escaped, and descriptions are
 * capped at 100 characters, with any entity cut in half at the end removed.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlComboBox : XmlItem
    {
        private string _databindAlias;
        private string _dataBindTable;
        private Dictionary<string, string> _validValues;
        private int _tabOrder;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlComboBox(string uniqueId)
            : base(BoFormItemTypes.it_COMBO_BOX, uniqueId)
        {
            // Starting with an empty dictionary lets GetAsXml run its foreach when no values have
            // been supplied.
            ValidValues = new Dictionary<string, string>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlComboBox(string uniqueId, string table, string field, int width)
            : this(uniqueId)
        {
            Width = width;
            DataBindTable = table;
            DatabindAlias = field;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlComboBox(int panelevel, string uniqueId, string table, string field, int width)
            : this(uniqueId, table, field, width)
        {
            // FromPane and ToPane get the same number, so the item is tied to that one pane level.
            FromPane = panelevel;
            ToPane = panelevel;
        }

        public string DatabindAlias
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _databindAlias; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _databindAlias = value; }
        }

        public string DataBindTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dataBindTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dataBindTable = value; }
        }

        public Dictionary<string, string> ValidValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _validValues; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _validValues = value; }
        }

        public int TabOrder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tabOrder; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tabOrder = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            // Stores the caller's dictionary itself, not a copy. Later changes the caller makes to
            // it show up in the generated XML.
            ValidValues = validValues;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            var specificXml = new StringBuilder();
            specificXml.Append("<specific ");
            // TabOrder is always written, so it appears as 0 when never set.
            specificXml.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            specificXml.Append(">");
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specificXml.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }

            // The ValidValues element and its add action are written even when the dictionary is
            // empty.
            specificXml.Append("<ValidValues>");
            specificXml.Append("<action type=\"add\">");
            foreach (var validValue in ValidValues)
            {
                // The key becomes the value attribute and is not length-checked here. Only the
                // description is trimmed below.
                string vv = TransformIllegalXmlChars(validValue.Key);
                string vvd = TransformIllegalXmlChars(validValue.Value);
                // The limit is checked after escaping, so entities count toward the 100
                // characters. "&amp;" alone uses 5 of them.
                if (vvd.Length > 100)
                {
                    vvd = vvd.Substring(0, 100);
                    vvd = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(vvd); //&amp;c should not be &am
                }

                specificXml.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", vv, vvd);
            }
            specificXml.Append("</action>");
            specificXml.Append("</ValidValues>");
            specificXml.Append("</specific>");
            var result = GetBaseXml().Replace("$SPECIFIC$", specificXml.ToString());

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            // Looks for an entity left unfinished by the cut: a last '&' with no ';' after it. For
            // example, "...x &am" becomes "...x ", while a complete "&amp;" at the end is kept.
            // Text without '&' is returned unchanged. After this step the result can be shorter
            // than 100 characters.
            var indexOf = description.LastIndexOf("&");
            if (indexOf != -1 && description.LastIndexOf(";") < indexOf)
            {
                description = description.Substring(0, indexOf);
            }
            return description;
        }
    }
}
