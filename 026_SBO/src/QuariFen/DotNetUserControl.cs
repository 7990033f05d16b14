using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen
{
	/// <summary>
	/// A class holding the informationen about a User Control. E.g. where it should be shown
	/// </summary>
	internal class DotNetUserControl
	{
		#region Properties

		/// <summary>
		/// Holds a factory rather than an instance, so the control is only built when it is needed;
		/// the setter is private, so the factory never changes after construction.
		/// </summary>
		public Func<UserControl> Control { get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
		public DotNetUserControlPlacement Placement { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	    /// <summary>
	    /// Set once the factory has been called, so callers can reach the live control without
	    /// creating a second one.
	    /// </summary>
	    internal UserControl CreatedUserControl { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	    #endregion

		/// <summary>
		/// The constructor for the <see cref="DotNetUserControl"/>
		/// </summary>
		/// <param name="control">A function creating the control that should be shown</param>
		/// <param name="placement">The place the control should be shown at</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DotNetUserControl(Func<UserControl> control, DotNetUserControlPlacement placement)
		{
			Control = control;
			Placement = placement;
		}
	}
}
