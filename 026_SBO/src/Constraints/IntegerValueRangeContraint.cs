using System.Runtime.CompilerServices;

namespace SBO.Constraints
{
	/// <summary>
	/// Class for adding constraint to integer range
	/// </summary>
	public class IntegerValueRangeContraint : IConstraint
	{
		/// <summary>
		///  Gets or sets the minimum value
		/// </summary>
		public int Min
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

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

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntegerValueRangeContraint(int min, int max)
		{
			// Min and Max are stored as given, without ordering them.
			Min = min;
			Max = max;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValid(int value)
		{
			// Both ends are inclusive; if Min is greater than Max, no value is valid.
			return (value >= Min && value <= Max);
		}
	}
}
