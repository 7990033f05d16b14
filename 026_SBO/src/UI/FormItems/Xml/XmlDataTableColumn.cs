/*
 * Immutable description of one data table column: its uid, field type and size, all fixed at
 * construction.
 */
namespace SBO.UI.FormItems.Xml
{
	public class XmlDataTableColumn
	{
		public XmlDataTableColumn(string uid, SAPbouiCOM.BoFieldsType type, int size)
		{
			this.Uid = uid;
			this.Type = type;
			this.Size = size;
		}

		public string Uid { get; private set; }
		public SAPbouiCOM.BoFieldsType Type { get; private set; }
		public int Size { get; private set; }
	}
}
