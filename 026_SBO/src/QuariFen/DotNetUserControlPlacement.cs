/*
 * Base class for the placement variants. It records the placement kind and a pane range; both
 * derived constructors shown pass one pane level as both FromPane and ToPane.
 */
using System.Runtime.CompilerServices;

namespace SBO.QuariFen
{
	/// <summary>
	/// A baseclass for placement objets of the <see cref="DotNetUserControl"/> class
	/// </summary>
    public abstract class DotNetUserControlPlacement
    {
        internal DotNetUserControlPlacementType PlacementType;
        public int FromPane { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int ToPane { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// The constructor is internal, so only types in this assembly can derive from this public
		/// class. Each derived kind passes its own PlacementType tag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DotNetUserControlPlacement(DotNetUserControlPlacementType placementType, int fromPane, int toPane)
        {
            PlacementType = placementType;
            FromPane = fromPane;
            ToPane = toPane;
        }
    }
}
