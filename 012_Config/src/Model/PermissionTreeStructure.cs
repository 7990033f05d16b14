namespace Config.Model
{
	/// <summary>
	/// This struct is to maintain stpvalue in the B1 PermissionTree
	/// </summary>
	public struct PermissionTreeStructure
	{
		/// <summary>
		///  This constant is to maintain stpvalue in the B1 PermissionTree
		/// </summary>
		public struct B1Up
		{
			/// <summary>
			/// Shares the BOY_B1UP prefix used by this project's menu and table ids.
			/// </summary>
			public const string Uid = "BOY_B1UP";
		}
	}
}
