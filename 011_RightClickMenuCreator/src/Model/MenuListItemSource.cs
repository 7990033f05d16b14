/*
 * Reads a reduced view of the same @BOY_I7_RCMCLINE rows as ConfigurationLine, limited to the
 * fields needed to list menu entries, with setters private to the class.
 */
using System.Collections.Generic;
using System.Linq;
using SBO;

namespace RightClickMenuCreator.Model
{
	[B1Table("@BOY_I7_RCMCLINE")]
	public class MenuListItemSource : IB1Object
	{
		[B1Field("DocEntry")]
		public int DocEntry { get; private set; }

		[B1Field("LineId")]
		public int LineId { get; private set; }

		[B1Field("U_BOY_GUID")]
		public string Guid { get; private set; }

		[B1Field("U_BOY_CAPTION")]
		public string Caption { get; private set; }

		[B1Field("U_BOY_PARENT")]
		public string ParentGuid { get; private set; }

		[B1Field("U_BOY_POS")]
		public int Position { get; private set; }

		[B1Field("U_BOY_ACTIVEMENU")]
		public bool Active { get; private set; }

		/// <summary>
		/// Uses the same rule as ConfigurationLine.GetLevel: 0 without a parent in lines, 1 with a
		/// parent, and 2 once the grandparent is also present, never more.
		/// </summary>
		public int GetLevel(List<MenuListItemSource> lines)
		{
			int level = 0;

			MenuListItemSource parent = lines.FirstOrDefault(x => x.Guid == ParentGuid);
			if (parent != null)
			{
				level++;
				if (lines.FirstOrDefault(x => x.Guid == parent.ParentGuid) != null)
					level++;
			}

			return level;
		}
	}
}
