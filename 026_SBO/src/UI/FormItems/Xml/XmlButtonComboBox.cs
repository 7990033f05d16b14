/*
 * Models a button-combo form item for XML form definitions. It holds a caption and an optional
 * data binding, and GetAsXml renders them as a specific element that replaces the $SPECIFIC$
 * placeholder in the XML from GetBaseXml.
 */
using System.Runtime.CompilerServices;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlButtonComboBox : XmlItem
    {
        private string _caption;
        private string _databindAlias;
        private string _dataBindTable;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlButtonComboBox(string uniqueId, string caption) : base(BoFormItemTypes.it_BUTTON_COMBO, uniqueId)
        {
            Caption = caption;
        }

        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _caption; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _caption = value; }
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetAsXml()
        {
            var specificXml = new StringBuilder();
            specificXml.Append("<specific ");
            // The caption goes through TransformIllegalXmlChars before it is placed in the
            // attribute.
            specificXml.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            specificXml.Append(">");
            
            // The databind element is written only when DatabindAlias is non-empty. DataBindTable
            // is then written as it stands, even if it is empty. For example, table "@T" with
            // alias "U_X" gives the element table="@T" alias="U_X".
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specificXml.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            specificXml.Append("</specific>");
            // Replace swaps every occurrence of $SPECIFIC$ in the base XML with the built element.
            var result = GetBaseXml().Replace("$SPECIFIC$", specificXml.ToString());

            return result;

        }
    }
}
