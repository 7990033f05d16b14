/*
 * Describes one user-defined object: its code, name, main and log tables, table type, series and
 * permission flags held as strings, and its search fields; all setters are private.
 */
namespace MasterDataManager.MetaDataManager.Model
{
	public class Udo
	{
		public string Code { get; private set; }
		public string Name { get; private set; }
		public string TableName { get; private set; }
		public string LogTable { get; private set; }
		public SAPbobsCOM.BoUTBTableType Type { get; private set; }
		public string MngSeries { get; private set; }
		public string CanDelete { get; private set; }
		public string CanClose { get; private set; }
		public string CanCancel { get; private set; }
		public string CanYrTrnsf { get; private set; }
		public SBO.DI.Metadata.UserDefinedObjectsSearchFields SearchFields { get; private set; }
		

		public Udo(string code, string name, string tableName, string logTable, SAPbobsCOM.BoUTBTableType type,
		           string managerSeries, string canDelete, string canClose, string canCancel, string canYrTrnsf,
		           SBO.DI.Metadata.UserDefinedObjectsSearchFields searchFields)
		{
			Code = code;
			Name = name;
			TableName = tableName;
			LogTable = logTable;
			Type = type;
			// The constructor's managerSeries parameter is stored as MngSeries.
			MngSeries = managerSeries;
			CanDelete = canDelete;
			CanClose = canClose;
			CanCancel = canCancel;
			CanYrTrnsf = canYrTrnsf;
			SearchFields = searchFields;
		}
	}
}
