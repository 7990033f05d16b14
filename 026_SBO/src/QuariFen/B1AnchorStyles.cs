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
		Right = 1 << 3
	}
}
