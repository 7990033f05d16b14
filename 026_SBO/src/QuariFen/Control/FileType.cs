namespace SBO.QuariFen.Control
{
	/// <summary>
	/// Each value names a file whose presence turns on the matching behaviour.
	/// </summary>
	public enum FileType
	{
		UseAdoNet, 
		OverrideProcessMonitor, 
		DiApiConnectMethod, 
		ExtendedLogStartup, 
		ExtendedLogBusinessLogic,
		ReadModeFile = UseAdoNet // name used by the Config part
	}
}
