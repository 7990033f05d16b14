/*
 * Holds the menu ID for the minimize-all context menu entry.
 */
namespace PLDExtensions
{
	public struct MenuItems
	{
		public const string MinimizeAll = "BOY_PLD_MINIMIZE";
	}
}
