using System.Runtime.CompilerServices;

namespace SBO.QuariFen
{
	/// <summary>
	/// A placement object for the <see cref="DotNetUserControl"/> class, indicating that the <see cref="DotNetUserControlPlacementType.Docked">Dock</see> property is indicating the
	/// placement of the control
	/// </summary>
	public class DockedPlacement : DotNetUserControlPlacement
	{	[MethodImpl(MethodImplOptions.NoInlining)]
		public DockedPlacement(int panelevel = 0) : base(DotNetUserControlPlacementType.Docked, panelevel, panelevel) { }
	}
}
