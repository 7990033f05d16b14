/*
 * Holds one row of the form data table BOY_D1, with each property bound to a column and settable
 * only through the constructor or inside the class.
 */
using SBO;

namespace RightClickMenuCreator.Model
{
	[B1Data("BOY_D1")]
	public class MenuListItem : IB1Object
	{
		[B1DataColumn("BOY_D1A")]
		public string Display { get; private set; }
		
		[B1DataColumn("BOY_D1B")]
		public string Guid { get; private set; }

		[B1DataColumn("BOY_D1C")]
		public int Level { get; private set; }

		[B1DataColumn("BOY_D1D")]
		public int Index { get; private set; }

		[B1DataColumn("BOY_D1E")]
		public bool Active { get; private set; }

		public MenuListItem(string display, string guid, int level, int index, bool active)
		{
			Display = display;
			Guid = guid;
			Level = level;
			Index = index;
			Active = active;
		}

		public MenuListItem()
		{
		}

		/// <summary>
		/// For example "Open - Level: 1 - Position: 3", where Position shows the Index value.
		/// </summary>
		public override string ToString()
		{
			return Display + " - Level: " + Level + " - Position: " + Index;
		}
	}
}
