/*
 * Maps one row of the @BOY_60_ANM user table to an add-menu definition through B1Table and B1Field
 * attributes. Code is the only property with a public setter, so the other values cannot be
 * assigned from outside the class.
 */
using SBO;
using Shared.Model;

namespace AddAndEditMenus.Model {
	[B1Table("@BOY_60_ANM")]
	public class AddMenu : IB1Object {
		[B1Field("Code")]
		public string Code { get; set; }
		[B1Field("U_BOY_60_AC")]
		public bool Active { get; private set; }
		[B1Field("U_BOY_60_MU")]
		public string MenuUid { get; private set; }
		[B1Field("U_BOY_60_T")]
		public string Title { get; private set; }
		[B1Field("U_BOY_60_PMU")]
		public string ParentMenuUid { get; private set; }
		[B1Field("U_BOY_60_P")]
		public int Position { get; private set; }
		[B1Field("U_BOY_60_U")]
		public string Users { get; private set; }
		[B1Field("U_BOY_60_US")]
		public UserSetting UserSetting { get; private set; }
		[B1Field("U_BOY_60_F")]
		public string Function { get; private set; }
		[B1Field("U_BOY_60_IP")]
		public string ImagePath { get; private set; }
		[B1Field("U_BOY_60_CAT")]
		public string Category { get; private set; }
	}
}
