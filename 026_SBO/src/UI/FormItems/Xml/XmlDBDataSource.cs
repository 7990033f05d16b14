/*
 * Holds the database table name for a form's DB data source.
 */
namespace SBO.UI.FormItems.Xml
{
	public class XmlDBDataSource
	{
		public string TableName { get; private set; }

		public XmlDBDataSource(string tableName)
		{
			this.TableName = tableName;
		}
	}
}
