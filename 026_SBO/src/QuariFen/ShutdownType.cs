namespace SBO.QuariFen
{
	/// <summary>
	/// Ways the add-on can shut down, from doing nothing through to a change of company.
	/// </summary>
	internal enum ShutdownType
	{
		DoNothing,
		ShutdownClient, 
		StopInAddonManger, 
		ChangeInCompany
	}
}
