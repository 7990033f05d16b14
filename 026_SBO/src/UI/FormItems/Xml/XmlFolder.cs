/*
 * Builds the form XML for a folder item: the base item XML with its $SPECIFIC$ placeholder
 * replaced by a specific element carrying the caption, passed through TransformIllegalXmlChars
 * first.
 */
using System.Text;

namespace SBO.UI.FormItems.Xml
{
	public class XmlFolder : XmlItem
	{
		public XmlFolder(string uniqueId, string caption, string groupWithUid)
			: base(SAPbouiCOM.BoFormItemTypes.it_FOLDER, uniqueId)
		{
			this.Caption = caption;
			this.GroupWithUid = groupWithUid;
		}


		public string Caption { get; set; }
		public string GroupWithUid { get; set; }


		public override string GetAsXml()
		{
			var sb = new StringBuilder();
			sb.Append("<specific ");
			sb.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(this.Caption));
			sb.Append("/>");
			return base.GetBaseXml().Replace("$SPECIFIC$", sb.ToString());
		}
	}
}
