/*
 * Builds the form XML for a linked button by filling the base $SPECIFIC$ placeholder with a
 * specific element whose linkedObject and LinkedObjectType attributes both take LinkedObjectType,
 * written unescaped.
 */
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlLinkedButton : XmlItem
    {
        public XmlLinkedButton(string uniqueId) : base(SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, uniqueId) { }

        public override string GetAsXml()
        {
            var sb = new StringBuilder();
            sb.Append("<specific ");
            sb.AppendFormat("linkedObject=\"{0}\" ", this.LinkedObjectType);
            sb.AppendFormat("LinkedObjectType=\"{0}\" ", this.LinkedObjectType);
            sb.Append("/>");
            return base.GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
        }

        public string LinkedObjectType { get; set; }
    }
}
