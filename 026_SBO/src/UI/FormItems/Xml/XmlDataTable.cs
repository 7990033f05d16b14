/*
 * Pairs a data table's unique id with its own column collection, which starts empty and is exposed
 * read-only so callers add columns to it.
 */
namespace SBO.UI.FormItems.Xml
{
	public class XmlDataTable
	{
		private readonly XmlDataTableColumns myColumns;

		public XmlDataTable(string uniqueId)
		{
			this.myColumns = new XmlDataTableColumns();
			this.UniqueId = uniqueId;
		}

		public XmlDataTableColumns Columns { get { return myColumns; } }

		public string UniqueId { get; private set; }
	}
}
