using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SBO.Constraints
{
	/// <summary>
	/// Class for adding constraint to list of integer values
	/// </summary>
	public class IntegerValueSpecificValueContraint : IConstraint
	{
		/// <summary>
		/// Gets or sets the list of valid values
		/// </summary>
		public List<int> ValidValues
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntegerValueSpecificValueContraint(List<int> validValues)
		{
			// The list is kept by reference, so later changes by the caller change what is valid.
			ValidValues = validValues;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValid(int value)
		{
			// A null list rejects every value, and so does an empty list.
			if (ValidValues == null)
				return false;

			return ValidValues.Contains(value);
		}
	}
}
