/*
 * Bundles the user-defined tables, fields and objects as three lists; the lists are stored as
 * passed, so changes the caller makes to them show here too.
 */
using System.Collections.Generic;

namespace MasterDataManager.MetaDataManager.Model
{
	public class Metadata
	{
		public List<UdfTable> UdfTables { get; private set; }
		public List<UdfField> UdfFields { get; private set; }
		public List<Udo> Udos { get; private set; }

		public Metadata(List<UdfTable> udfTables, List<UdfField> udfFields, List<Udo> udos)
		{
			UdfTables = udfTables;
			UdfFields = udfFields;
			Udos = udos;
		}
	}
}
