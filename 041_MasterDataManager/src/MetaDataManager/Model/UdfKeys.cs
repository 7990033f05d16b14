/*
 * Describes a key on a user table: the table name, key name, a unique-key value and the aliases of
 * its columns; the alias list is kept by reference, not copied.
 */
using System.Collections.Generic;

namespace MasterDataManager.MetaDataManager.Model
{
	public class UdfKeys
	{
		public string TableName { get; private set; }
		public string KeyName { get; private set; }
		public string UniqueKey { get; private set; }
		public List<string> ColAlias {get; private set; }

		public UdfKeys(string tableName, string keyName, string uniqueKey, List<string> colAlias)
		{
			TableName = tableName;
			KeyName = keyName;
			UniqueKey = uniqueKey;
			ColAlias = colAlias;
		}
	}
}
