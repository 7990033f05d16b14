/*
 * Role for employee remote access, where Normal is 0 (the literal 000 is plain zero) and
 * Administrator is 999.
 */
namespace SBO.QuariFen.Model
{
	public enum EmployeeRemoterAccessRole
	{
		Normal = 000, 
		Administrator = 999, 
	}
}
