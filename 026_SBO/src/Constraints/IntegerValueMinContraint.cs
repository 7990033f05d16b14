using System.Runtime.CompilerServices;

namespace SBO.Constraints
{
	/// <summary>
	/// Class for adding constraint to integer min value
	/// </summary>
	public class IntegerValueMinContraint : IConstraint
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
		/// Initializes a new instance of the <see cref="IntegerValueMinContraint"/> class.
		/// </summary>
		/// <param name="min">The minimum value</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntegerValueMinContraint(int min)
		{
			// Any int is accepted; int.MinValue makes every value valid.
			Min = min;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValid(int value)
		{
			// Inclusive bound: a value equal to Min is valid.
			return (value >= Min);
		}
	}
}
