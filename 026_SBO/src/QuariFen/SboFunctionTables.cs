/*
 * Holds, as string constants, the identifiers of the add-on's own tables and their fields, grouped
 * in nested structs so code can write paths such as SboFunctionTables.LicenseConfig.Fields.Url.
 * The structs carry no instance data and serve only to scope the constants. Each Uid names a table
 * and each Fields struct lists its columns, and some field names repeat across tables, for example
 * BOY_IDENTI, BOY_MAJOR and the other version fields appear in both AddonVersions and EulaVersion.
 * Because these are const values, they are copied into every assembly that uses them, so a changed
 * value only takes effect there once that assembly is rebuilt.
 */
namespace SBO.QuariFen
{
	public struct SboFunctionTables
	{
		public struct AddonVersions
		{
			public const string Uid = "BOY_SBO_AVERSIONS";

			public struct Fields
			{
				public const string ProductIdentifier = "BOY_IDENTI";
				public const string Major = "BOY_MAJOR";
				public const string Minor = "BOY_MINOR";
				public const string Build = "BOY_BUILD";
				public const string Revision = "BOY_REVISION";
			}
		}

		public struct DatabaseInformation
		{
			public const string Uid = "BOY_SBO_DBINFO";

			public struct Fields
			{
				public const string UseIntegratedSecurity = "BOY_UIS";
				public const string DatabaseUsername = "BOY_DB_USER";
				public const string DatabasePassword = "BOY_DB_PASS";
			}
		}

		public struct EmployeeMasterData
		{
			/// <summary>
			/// No Uid here, only field names for the employee master data.
			/// </summary>
			public struct Fields
			{
				public const string ElderixRemoteUser = "BOY_SBO_USER";
				public const string ElderixRemotePass = "BOY_SBO_PASS";
				public const string ElderixRemoteRole = "BOY_SBO_ROLE";
			}
		}

		public struct EulaVersion
		{
			public const string Uid = "BOY_SBO_EULA";

			public struct Fields
			{
				public const string ProductIdentifier = "BOY_IDENTI";
				public const string User = "BOY_USER";
				public const string Major = "BOY_MAJOR";
				public const string Minor = "BOY_MINOR";
				public const string Build = "BOY_BUILD";
				public const string Revision = "BOY_REVISION";
			}
		}

		public struct Feedback
		{
			public const string Uid = "BOY_SBO_FEEDBACK";

			public struct Fields
			{
				public const string UseFeedback = "BOY_USE_FEEDBACK";
			}
		}

		public struct LastValueItems
		{
			public const string Uid = "BOY_SBO_LASTVALUE";

			public struct Fields
			{
				/// <summary>
				/// Fields for the form type, the user sign, the item uid, the value type and the
				/// raw value.
				/// </summary>
				public const string FormType = "BOY_FORM";
				public const string UserSign = "BOY_USER";
				public const string ItemUid = "BOY_ITEM";
				public const string ValueType = "BOY_TYPE";
				public const string ValueRaw = "BOY_VALUE";
			}
		}

		public struct LicenseAssignments
		{
			public const string Uid = "BOY_SBO_LICASSN";

			public struct Fields
			{
				public const string Identifier = "BOY_ID";
				public const string Username = "BOY_USR";
			}
		}

		public struct LicenseConfig
		{
			public const string Uid = "BOY_SBO_LICCONF";

			public struct Fields
			{
				public const string Url = "BOY_URL";
			}
		}

		public struct LicenseEncryptedData
		{
			public const string Uid = "BOY_SBO_LICDATA";

			public struct Fields
			{
				public const string Identifier = "BOY_ID";
				public const string Data = "BOY_DAT";
				public const string LastUpdated = "BOY_LASTU";
			}
		}

		public struct PartnerInformation
		{
			public const string Uid = "BOY_SBO_PARTNER";

			public struct Fields
			{
				public const string Email = "BOY_EMAIL";
			}
		}

		public struct QueryCache
		{
			public const string Uid = "BOY_SBO_QUERYCACHE";

			public struct Fields
			{
				/// <summary>
				/// One text field for each database dialect, T-SQL and HANA, plus a version field.
				/// </summary>
				public const string Tsql = "BOY_TSQL";
				public const string Hana = "BOY_HANA";
				public const string Version = "BOY_VERSION";
			}
		}
	}
}
