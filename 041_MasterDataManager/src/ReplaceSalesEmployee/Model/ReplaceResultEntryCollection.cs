/*
 * A list of result entries that can count its failures; with three entries of which one failed,
 * CountError gives 1.
 */
using System.Collections.Generic;

namespace MasterDataManager.ReplaceSalesEmployee.Model
{
	public class ReplaceResultEntryCollection : List<ReplaceResultEntry>
	{
		public int CountError
		{
			get
			{
				var countError = 0;

				for (var i = 0; i < Count; i++)
				{
					if (!this[i].Success)
					{
						countError++;
					}
				}

				return countError;
			}
		}
	}
}
