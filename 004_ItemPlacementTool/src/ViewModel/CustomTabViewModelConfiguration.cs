/*
 * Read-only view of one custom-tab line: each property names a table field through B1Field and a
 * column id through B1DataColumn. Private setters keep code outside the class from assigning
 * values.
 */
using SBO;

namespace ItemPlacementTool.ViewModel
{
	[B1Table("@BOY_IPT_CUST")]
	[B1Data("BOY_DT2")]
	public class CustomTabViewModelConfiguration : IB1Object
	{
		[B1Field("U_BOY_IUID")]
		[B1DataColumn("BOY_DT2A")]
		public string ItemUid { get; private set; }

		[B1Field("U_BOY_DESC")]
		[B1DataColumn("BOY_DT2E")]
		public string Description { get; private set; }

		[B1Field("U_BOY_TABPOS")]
		[B1DataColumn("BOY_DT2B")]
		public int TabPosition { get; private set; }

		[B1Field("U_BOY_PANELEVEL")]
		[B1DataColumn("BOY_DT2C")]
		public int Panelevel { get; private set; }

		[B1Field("U_BOY_ACT")]
		[B1DataColumn("BOY_DT2F")]
		public bool Active { get; private set; }

		[B1Field("U_BOY_GUID")]
		[B1DataColumn("BOY_DT2D")]
		public string Guid { get; private set; }
	}
}
