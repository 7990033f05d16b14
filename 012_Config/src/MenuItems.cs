namespace Config
{
	/// <summary>
	/// All menu item uids that is added/changed/removed for the add-on.
	/// </summary>
	public struct MenuItems
	{
		//The main action menu item for the Config form.
		public const string Config = "BOY_B1UP_CONFIG";
		
		//The main action menu item for the B1ProductivityPack Config form.
		public const string B1ProductivityPackageConfig = "BOY_B1UP_PCONFIG";

		//The action menu item that contains all config menu items that is spawned under the main config menu item.
		public const string ConfigSub = "BOY_B1UP_CONFIG_SUB";
        
		//The action menu for Helpt and Troubleshooting sub menu.
		public const string HelpCenter = "BOY_B1UP_HELP_AND_TROUB";

		//The action menu for the clear config cache.
		public const string ClearCache = "BOY_B1UP_CLEAR_CACHE";

		//The action menu for the Help
		public const string ConfigHelp = "BOY_B1UP_HELP";

		//The action menu item that opens the Configuration wizard.
		public const string ConfigurationWizard = "BOY_B1UP_CONFIG_WIZARD";

		#region B1Up Lite Menu Items

		//The menu item that contains the LITE header under config menu.
		public const string LiteHeader = "BOY_B1UP_LITE_HEADER";
        
		//The key for the menu that opens the store on buy more users page
		public const string LiteBuyMoreUsers = "BOY_B1UP_LITE_USERS";

		//The menu item key that opens the store page for B1Up
		public const string LiteBuySupportHours = "BOY_B1UP_LITE_HOURS";

		//The menu item key that opens the B1Up support forum.
		public const string LiteGoToSupportForum = "BOY_B1UP_LITE_FORUM";

		//The menu item that opens the feature suggestion page of B1Up
		public const string LiteSuggestAfeature = "BOY_B1UP_LITE_SUGGEST";

		#endregion

		#region Field Item

		//The menu item for the mass import from excel
		public const string MassImport = "BOY_B1UP_MIMPORT";

		/// <summary>
		/// The field menu item that shows up on the fields that shows where the field is used.
		/// </summary>
		public const string WhereIsThisUsed = "BOY_B1UP_WHEREISUSED";

		#endregion
	}
}
