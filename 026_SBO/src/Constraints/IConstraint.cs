namespace SBO.Constraints
{
	/// <summary>
	/// A rule an integer value must meet (B1ItemEvent.SetupColumnValidateConstraint).
	/// </summary>
	public interface IConstraint
	{
		bool IsValid(int value);
	}
}
