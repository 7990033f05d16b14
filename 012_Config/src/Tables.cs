/*
 * Holds the names of user tables and their fields as string constants. Nested structs keep each
 * table's Uid next to a Fields struct of its column names. Callers use paths such as
 * Tables.Config.Fields.Version and get compile-time constants, so a changed value reaches every
 * caller at its next build.
 */
namespace Config
{
	/// <summary>
	/// All the user table elements that is added/changed/removed for the add-on.
	/// </summary>
	public struct Tables
	{

		/// <summary>
		/// The UserTable which is used for the AutomaticExclude
		/// </summary>
		public struct AutomaticUpdateExclude
		{
			public const string Uid = "BOY_B1UP_AUE";

			/// <summary>
			/// Columns of the AutomaticUpdateExclude table.
			/// </summary>
			public struct Fields
			{
				public const string Username = "BOY_USERNAME";
                public const string Version = "BOY_VERSION";
			}
		}

		/// <summary>
		/// The UserTable which is used to save the configuration for the addon.
		/// </summary>
		public struct Config
		{
			/// <summary>
			/// MenuItems.Config uses the same text, but the two constants are separate and neither
			/// refers to the other.
			/// </summary>
			public const string Uid = "BOY_B1UP_CONFIG";
			
			/// <summary>
			/// Field names of the Config table. Most are named Use followed by a module name.
			/// </summary>
			public struct Fields
			{
				public const string UseFunctionButtons = "BOY_FB";
				public const string UseMandatoryFields = "BOY_MAN";
				public const string UseItemPlacementTool = "BOY_IPT";
				public const string UseExchangeRates = "BOY_VEK";
				public const string UseDefaultData = "BOY_DEF";
				public const string UseToolbox = "BOY_TOOL";
				public const string UseRecurringInvoice = "BOY_ABON";
				public const string UseLetterMerge = "BOY_LETT";
				public const string UseTemplateSystem = "BOY_TEMP";
				public const string UsePldExtensions = "BOY_PLIE";
				public const string UseQuickCreate = "BOY_QC";
				public const string RefreshInterval = "BOY_REF";
				public const string UseValidationSystem = "BOY_BVAL";
				public const string UseTabControl = "BOY_TABCTRL";
				public const string UseAddAndEditMenus = "BOY_AAEM";
				public const string UseB1Search = "BOY_B1SE";
				public const string Version = "BOY_B1UPVER";
				public const string WizardHaveBeenRun = "BOY_WHBR";
				public const string UseB1Print = "BOY_B1PRINT";
				public const string UseMasterDataManager = "BOY_MDM";
				public const string UseB1DocumentManager = "BOY_B1DM";
				public const string UseB1Budget = "BOY_B1BUDGET";
				public const string UseMakeItemsReadOnly = "BOY_READONLY";
				public const string AutomaticUpdateUsers = "BOY_AUU";
				public const string AutomaticUpdateUserSettings = "BOY_AUUS";
				public const string UseB1MailChimp = "BOY_B1CHIMP";
				public const string UseB1TimeTask = "BOY_B1TT";
				public const string UseRightClickMenuCreator = "BOY_RCMC";
			    public const string UseB1Dashboard = "BOY_B1DASH";
                public const string LegacyCockpitSupport = "BOY_LEGCOCK";
			}
		}

		/// <summary>
		/// Nested one level deeper than the other tables, so its Uid is reached as
		/// Tables.NordicPack.Configuration.Uid.
		/// </summary>
		public struct NordicPack
		{
			public struct Configuration
			{
				public const string Uid = "BOY_G6_CONFIG";

				public struct Fields
				{
					public const string UseBankIn = "BOY_BANKIN";
				}
			}
		}

		public struct Plugins
		{
			public const string Uid = "BOY_PLUGINS";
            /// <summary>
            /// Column names of the Plugins table: a plugin identifier together with Users and
            /// UserSettings columns.
            /// </summary>
            public struct Fields
		    {
                public const string PluginIdentifier = "BOY_PID";
                public const string Users = "BOY_USER";
                public const string UserSettings = "BOY_USERSET";
		    }
		}
	}
}
