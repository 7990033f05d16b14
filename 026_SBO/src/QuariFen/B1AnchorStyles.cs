using System;

namespace SBO.QuariFen
{
	/// <summary>
	/// Bit flags that can be combined, for example Top | Left = 1 | 4 = 5.
	/// </summary>
	[Flags]
	public enum B1AnchorStyles
	{
		None = 0,
		Top = 1 << 0,
		Bottom = 1 << 1,
		Left = 1 << 2, 
		Right = 1 << 3,
		// Combinations the forms name. Left/Top keep that edge; without Left an item follows the
		// right edge, without Top it keeps its distance to the bottom; Right/Bottom stretch it.
		TopLeft = Top | Left,
		CenterRight = Top,
		BottomLeft = Left,
		BottomWidth = Top | Left | Right | Bottom,
		AnchorRight = Top,
		AnchorLeftRight = Top | Left | Right,
		RelativeWidth = Top | Left | Right,
		LeftRightBottom = Left | Right | Bottom,
		AnchorLeftRightTopBottom = Top | Left | Right | Bottom,
		TopLeftRightBottom = Top | Left | Right | Bottom,
		all = Top | Left | Right | Bottom,
		// No Bottom flag: the height stays as it is.
		FixedHeight = None
	}
}
