/*
 * Keeps data table columns in insertion order; only this assembly can create the collection or
 * read its live list.
 */
using System.Collections.Generic;

namespace SBO.UI.FormItems.Xml
{
	public class XmlDataTableColumns
	{
		private readonly List<XmlDataTableColumn> _columns;

		internal XmlDataTableColumns()
		{
			_columns = new List<XmlDataTableColumn>();
		}

		public void Add(string uid, SAPbouiCOM.BoFieldsType type, int size = 0)
		{
			// Alphanumeric columns left at size 0 get 254; other types keep the size passed in.
			if (type == SAPbouiCOM.BoFieldsType.ft_AlphaNumeric &&
				size == 0)
			{
				size = 254;
			}

			_columns.Add(new XmlDataTableColumn(uid, type, size));
		}

		internal List<XmlDataTableColumn> GetColumns() { return _columns; }
	}
}
