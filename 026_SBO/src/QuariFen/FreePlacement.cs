/*
 * Describes a control placed by explicit edge coordinates on one pane level. The first constructor
 * stores the coordinates as given. The second one adjusts bottom and right by how far the target
 * form's frame (outer size minus client size) differs from the fixed values 38 and 16.
 */
using System.Runtime.CompilerServices;
using SBO.UI;

namespace SBO.QuariFen
{
	/// <summary>
	/// A placement object for the <see cref="DotNetUserControl"/> class, indicating that the the position and dimension of the control is set manually
	/// </summary>
    public class FreePlacement : DotNetUserControlPlacement
    {
        public int Left { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Top { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Bottom { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public int Right { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	    [MethodImpl(MethodImplOptions.NoInlining)]
	    public FreePlacement(int left, int top, int bottom, int right, int panelevel = 0) : base(DotNetUserControlPlacementType.FreePlacement, panelevel, panelevel)
        {
            this.Left = left;
            this.Top = top;
            this.Bottom = bottom;
		    this.Right = right;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FreePlacement(B1Form formToAddUserControlTo, int left, int top, int bottom, int right, int panelevel = 0) : base(DotNetUserControlPlacementType.FreePlacement, panelevel, panelevel)
		{
			// If Height - ClientHeight is 38, heightDiff is 0 and Bottom stays as given. If it is
			// 30, heightDiff is 8, so a bottom of 300 becomes 308.
			var heightDiff = 38 - (formToAddUserControlTo.Height - formToAddUserControlTo.ClientHeight);
			// Same rule for the width: a frame width of 16 leaves Right unchanged, and a frame
			// width of 20 gives -4.
			var widthDiff = 16 - (formToAddUserControlTo.Width - formToAddUserControlTo.ClientWidth);

			Left = left;
			Top = top;
			Bottom = bottom+heightDiff;
			Right = right +widthDiff;
		}
	}
}
