/*
 * Describes one user-defined field: its table, id, alias, description, type, edit type and size,
 * default, not-null flag, linked table and valid values.
 */
using System.Collections.Generic;

namespace MasterDataManager.MetaDataManager.Model
{
	public class UdfField
	{
		public int FieldId { get; private set; }
		public string TableId { get; private set; }
		public string AliasId { get; private set; }
		public string Description { get; private set; }
		public string TypeId { get; private set; }
		public string EditType { get; private set; }
		public int EditSize { get; private set; }
		public string Dflt { get; private set; }
		public string NotNull { get; private set; }
		public string RTable { get; private set; }
		/// <summary>
		/// Unlike the other properties, ValidValues has a public setter, so it can be replaced
		/// after construction; the dictionary is stored by reference.
		/// </summary>
		public Dictionary<string,string> ValidValues { get; set; }

		public UdfField(string tableId, int fieldId, string aliasId, string description, string typeId, string editType,
		                int editSize, string @default, string notNull, string rTable, Dictionary<string, string>  validValuesFromUdf)
		{
			this.TableId = tableId;
			this.FieldId = fieldId;
			this.AliasId = aliasId;
			this.Description = description;
			this.TypeId = typeId;
			this.EditType = editType;
			this.EditSize = editSize;
			// The constructor parameter is named @default because default is a C# keyword; its
			// value is kept in Dflt.
			this.Dflt = @default;
			this.NotNull = notNull;
			this.RTable = rTable;
			this.ValidValues = validValuesFromUdf;
		}
	}
}
