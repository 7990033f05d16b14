/*
 * Which database platform to react to: any of them, Microsoft SQL Server, or SAP HANA.
 */
namespace SBO.QuariFen.Model
{
	public enum DatabaseSourceToReactTo
	{
		All,
		MsSql,
		Hana
	}
}
