namespace SBO.QuariFen.View
{
	/// <summary>
	/// Result of creating a license: a demo added automatically, the form shown, or an error,
	/// numbered from 1.
	/// </summary>
	public enum StatusOfLicenseCreation
	{
		AddedDemoLicenseAutomatically = 1,
		ShowedDemoLicenseCreationForm,
		Error
	}
}
