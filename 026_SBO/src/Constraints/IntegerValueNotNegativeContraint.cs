using System.Runtime.CompilerServices;

namespace SBO.Constraints
{
	/// <summary>
	/// Class for adding not allow negative number constraints to a variable
	/// </summary>
	public class IntegerValueNotNegativeContraint : IConstraint
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValid(int value)
		{
			// Zero counts as valid; only values below zero fail.
			return (value >= 0);
		}
	}
}
