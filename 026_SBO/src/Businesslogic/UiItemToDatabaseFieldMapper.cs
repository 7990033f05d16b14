/*
 * Maps a form type and UI item UID to a database table and field, returning null when either
 * lookup fails.
 */
using System;
using System.Collections.Generic;

namespace SBO.Businesslogic
{
	public static partial class UiItemToDatabaseFieldMapper
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static SBO.Businesslogic.DatabaseFieldInformation GetDatabaseFieldInformationFromUi(string formType, string itemUid)
		{
			// A null table name means the form type has no mapped table, so no field lookup is
			// attempted.
			string tableName = SBO.ID.Table.GetFromFormType(formType);
			
			if(tableName == null)
			{
				return null;
			}
			
			string tableNameUpper = tableName.ToUpperInvariant();
			
			// BuildDataStructure fills a new table-to-item map on every call, and the lookups
			// below expect upper-case keys.
			Dictionary<string, Dictionary<string, string>> dataStructure = new Dictionary<string, Dictionary<string, string>>();
			
			BuildDataStructure(dataStructure);
			
			if(dataStructure.ContainsKey(tableNameUpper))
			{
				Dictionary<string, string> fieldInformation = dataStructure[tableNameUpper];
				
				// itemUid must not be null here, and upper-casing it makes the match
				// case-insensitive, so "txtName" and "TXTNAME" find the same entry.
				string itemUidUpper = itemUid.ToUpperInvariant();
				
				if(fieldInformation.ContainsKey(itemUidUpper))
				{
					return new SBO.Businesslogic.DatabaseFieldInformation(tableNameUpper, fieldInformation[itemUidUpper]);
				}
				else
				{
					return null;
				}
			
			}
			else
			{
				return null;
			}			
		}
	}
}
