/*
 * Describes one user table by name, description, SAPbobsCOM table type, the object using it and
 * its log table; all values are fixed once constructed.
 */
namespace MasterDataManager.MetaDataManager.Model
{
	public class UdfTable
	{
		public string TableName { get; private set; }
		public string Description { get; private set; }
		public SAPbobsCOM.BoUTBTableType Type { get; private set; }
		public string UsedInObj { get; private set; }
		public string LogTable { get; private set; }

		public UdfTable(string tableName, string description, SAPbobsCOM.BoUTBTableType type, string usedInObj, string logTable)
		{
			TableName = tableName;
			Description = description;
			Type = type;
			UsedInObj = usedInObj;
			LogTable = logTable;
		}
	}
}
