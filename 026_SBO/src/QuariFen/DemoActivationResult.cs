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
		NoParentLicense = 99,
		// Names used by the Config part for the same outcomes.
		UnknownError = Unknown, Error = Unknown, ErrorActivatingLicense = Unknown, Ok = Success,
		ComponentNotValid = UnknownComponent, ComponentAllreadyLicensed = ComponentAllreadyHaveALicense,
		NoParentLicenseFound = NoParentLicense, ParentLicenseNotFound = NoParentLicense,
		DemoStopped = 2
	}
}
