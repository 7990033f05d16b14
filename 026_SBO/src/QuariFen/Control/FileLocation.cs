namespace SBO.QuariFen.Control
{
	/// <summary>
	/// Folders are resolved per value; reordering changes the stored numbers.
	/// </summary>
	public enum FileLocation
	{
		UserFolder,
		AddOnFolder,
		UserEventlogFolder,
		UserCachedDataFolder,
		AddonDocumentationFolder,
		AddonResourceFolder,
		CommonDir = AddOnFolder // name used by the Config part
	}
}
