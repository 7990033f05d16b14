namespace SBO.QuariFen
{
	/// <summary>
	/// Codes 97 to 99 are fixed failure codes; new codes must avoid them.
	/// </summary>
	public enum DemoActivationResult
	{
		Unknown,
		Success,
		UnknownComponent = 97,
		ComponentAllreadyHaveALicense = 98,
		NoParentLicense = 99
	}
}
