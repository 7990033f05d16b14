/*
 * Where a window opens by default: at its normal position (0) or centered.
 */
namespace SBO.QuariFen.Model
{
	public enum DefaultWindowPosition
	{
		Normal = 0,
		Centered
	}
}
