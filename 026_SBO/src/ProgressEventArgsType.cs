namespace SBO
{
	/// <summary>
	/// Members carry explicit numbers, so a new kind needs a new number and existing numbers must
	/// not be reused.
	/// </summary>
	public enum ProgressEventArgsType
	{
		NotSpecified = 0,
		Add = 1,
		Update = 2,
		Remove = 3,
		Export = 4,
		Import = 5,
		Upload = 6,
		Download = 7,
		Cancel = 8,
		Close = 9,
		Reverse = 10,
		Convert = 11,
		Transfer = 12,
		// Names the parts' progress senders and listeners use for the kinds above.
		Item1 = NotSpecified,
		Minimal = Update,
		UpdateRecord = Update,
		UpdatingObject = Update,
		UpdateProgress = Update,
		UpdateStatusbar = Update,
		Progress = Remove,
		RemoveRecord = Remove,
		RemovingObject = Remove,
		RemoveProgress = Remove,
		Cancellation = Cancel
	}
}
