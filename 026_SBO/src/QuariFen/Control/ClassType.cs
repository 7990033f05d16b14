/*
 * Flag values for UI element kinds, where Matrix (0x1008) and Grid (0x1010) both carry the
 * Container bit 0x1000.
 */
using System;

namespace SBO.QuariFen.Control
{
	[Flags]
	internal enum ClassType
	{
		Unknown = 0,
		Container = 0x1000,
		Form = 0x0002,
		Column = 0x0004,
		Matrix = 0x1008,
		Grid = 0x1010,
		Item = 0x0020
	}
}
