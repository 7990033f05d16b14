/*
 * How a .NET user control is placed: docked (1) or freely positioned (2).
 */
namespace SBO.QuariFen
{
	internal enum DotNetUserControlPlacementType
	{
		Docked = 1,
		FreePlacement
	}
}
