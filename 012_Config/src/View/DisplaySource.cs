namespace Config.View
{
	/// <summary>
	/// This enum is used to decribe the source of the form.
	/// </summary>
	public enum DisplaySource
	{
		/// <summary>
		/// Members have no explicit values, so reordering them changes their numbers.
		/// </summary>
		Startup,
		CheckForUpdates
	}
}
