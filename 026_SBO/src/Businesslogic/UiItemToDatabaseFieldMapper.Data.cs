using System;
using System.Collections.Generic;

namespace SBO.Businesslogic
{
	public static partial class UiItemToDatabaseFieldMapper
	{
		/// <summary>
		/// Fills table (upper case) -> item uid (upper case) -> database field from the forms open
		/// in the client, with the field alias the client's resource data gives each item, the
		/// same data GenerateDataForNewVersionOfGetInformationMethod collects. A table is taken from
		/// the first open form of its type.
		/// </summary>
		private static void BuildDataStructure(Dictionary<string, Dictionary<string, string>> data)
		{
			var forms = UI.Connection.SboApplication.Forms;
			for (var f = 0; f < forms.Count; f++)
			{
				var form = forms.Item(f);
				var table = SBO.ID.Table.GetFromFormType(form.TypeEx);
				if (table == null || data.ContainsKey(table.ToUpperInvariant()))
				{
					continue;
				}

				var fieldMap = new Dictionary<string, string>();
				var formInfo = UI.Connection.SboApplication.ResourceData.GetFormInfo(form.TypeEx);
				for (var i = 0; i < form.Items.Count; i++)
				{
					// An item whose info cannot be read is left out, as in GetData.
					try
					{
						var itemUid = form.Items.Item(i).UniqueID;
						var alias = formInfo.GetItemInfo(itemUid, "-1").Alias;
						if (!string.IsNullOrEmpty(alias) && !fieldMap.ContainsKey(itemUid.ToUpperInvariant()))
						{
							fieldMap.Add(itemUid.ToUpperInvariant(), alias);
						}
					}
					catch (Exception)
					{
					}
				}

				data.Add(table.ToUpperInvariant(), fieldMap);
			}
		}
	}
}
