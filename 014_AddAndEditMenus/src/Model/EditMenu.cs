/*
 * Maps one row of the @BOY_60_EEM user table to a menu rename: the menu UID, the original title
 * used for restoring, and the new title.
 */
using SBO;

namespace AddAndEditMenus.Model {
	[B1Table("@BOY_60_EEM")]
	public class EditMenu : IB1Object {
		[B1Field("Code")]
		public string Code { get; set; }
		[B1Field("U_BOY_60_MU2")]
		public string MenuUid { get; set; }
		[B1Field("U_BOY_60_OT")]
		public string OriginalTitle { get; set; }
		[B1Field("U_BOY_60_NT")]
		public string NewTitle { get; set; }
		[B1Field("U_BOY_60_CAT")]
		public string Category { get; set; }
	}
}
