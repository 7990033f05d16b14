using System.Runtime.CompilerServices;

namespace SBO.Constraints
{
	/// <summary>
	/// Class for adding constraint to integer max value
	/// </summary>
	public class IntegerValueMaxContraint : IConstraint
	{
		/// <summary>
		///  Gets or sets the maximum value
		/// </summary>
		public int Max
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IntegerValueMaxContraint"/> class.
		/// </summary>
		/// <param name="max">The maximum value</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntegerValueMaxContraint(int max)
		{
			// No check is made here; any int, including int.MinValue, is accepted as the bound.
			Max = max;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValid(int value)
		{
			// Inclusive bound: a value equal to Max is valid.
			return (value <= Max);
		}
	}
}
