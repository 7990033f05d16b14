/*
 * Holds the string identifiers and enum codes that other parts of the program share: a form's item
 * and data-source ids, menu ids, table and field names, object ids, and fixed codes for functions
 * and settings. Each struct carries only constants, so it serves as a nested name scope and never
 * needs an instance. The C# compiler copies const values into every place that reads them, so a
 * changed string here reaches code in other assemblies only after that code is rebuilt. Several
 * enums give one value more than one name; such aliases are equal, so code can compare them but
 * can't tell which name was used.
 */
namespace Shared
{
    /// <summary>
    /// Each of BOY_1 to BOY_9 appears exactly once across Buttons, DataTable, Grids and
    /// UserDatasources, so a new id for this form should take a number not yet used here to keep
    /// them distinct.
    /// </summary>
    public struct FrmSelectUsers
    {
        public const string FormType = "BOY_SBO_SELECTUSERS";

        public struct Buttons
        {
            public const string Ok = "BOY_1";            
            public const string UserGroups = "BOY_9";
        }

        public struct DataTable
        {
            public struct Users
            {
                /// <summary>
                /// These name the columns of the users data table, which has its own id BOY_3; the
                /// grid that shows the users is a separate item, BOY_2.
                /// </summary>
                public struct Columns
                {
                    public const string UserName = "USERNAME";
                    public const string Name = "NAME";
                    public const string Checked = "CHECKED";
                    public const string Type = "TYPE";
                }

                public const string Uid = "BOY_3";
            }
        }

        public struct Grids
        {
            public const string Users = "BOY_2";
        }

        public struct UserDatasources
        {
            public const string Parent = "BOY_4";
            public const string ParentTargetItem = "BOY_5";
            public const string ParentTargetColumn = "BOY_7";
            public const string ParentTargetRow = "BOY_8";
            /// <summary>
            /// ParentTargetType is BOY_6 though declared last; the five sources together take BOY_4
            /// to BOY_8 with no gap.
            /// </summary>
            public const string ParentTargetType = "BOY_6";
        }
    }

    /// <summary>
    /// Every menu id here begins with BOY_B1UP_ except ForceLoadOfDotNetCodeUserControls, so a
    /// match on that prefix leaves that one out.
    /// </summary>
    public struct Menuitems
    {
        public const string ConfigurationOverview = "BOY_B1UP_RCCOV";
        public const string SwitchToSubmenuMode = "BOY_B1UP_RCSTSM";
        public const string SwitchToConfigurationMode = "BOY_B1UP_RCSTCM";
        /// <summary>
        /// This is the same string as Udo.ConfigurationCategories, not
        /// Tables.ConfigurationCategories.Uid, which is BOY_B1UP_CATE.
        /// </summary>
        public const string ConfigCategories = "BOY_B1UP_CONFIGCATE";
        public const string Usergroups = "BOY_B1UP_SHARED";
        public const string RightClickSubmenu = "BOY_B1UP_RCSUB";
        public const string RightClickCopyItemSyntax = "BOY_B1UP_RCITEMSYN";
        public const string RightClickCopyItemUid = "BOY_B1UP_RCITEMUID";
        public const string RightClickCopyColUid = "BOY_B1UP_RCCOLUID";
        public const string HanaConverterTool = "BOY_B1UP_HCONVERT";
        public const string RightClickCopyDocEntry = "BOY_B1UP_RCDOCENTRY";
        public const string RightClickCopyFormType = "BOY_B1UP_RCFORMTYPE";
        public const string CopyAdvanced = "BOY_B1UP_RCCOPY";
        public const string RightClickCopyTableSyntax = "BOY_B1UP_RCTABLESYN";
        public const string RightClickCopyTableName = "BOY_B1UP_RCTABLE";
        public const string RightClickCopyObjectType = "BOY_B1UP_RCOBJT";
        public const string RightClickCopyTableField = "BOY_B1UP_RCFIELD";
        public const string RightClickCopyValue = "BOY_B1UP_RCVALUE";
        public const string ForceLoadOfDotNetCodeUserControls = "BOY_DOTNETCODE_FORCEUC";
    }

    /// <summary>
    /// Most entries keep an identifier in Uid and column names under Fields; Users and SharedConfig
    /// have no Uid. Field names repeat across entries, such as BOY_NAME in Dashboard and
    /// RecurringSchedule, so a field name alone does not say which entry it belongs to.
    /// </summary>
    public struct Tables
    {
        public struct AdditionalDatabaseInformation
        {
            public const string Uid = "BOY_B1UP_ADDDBINFO";
            /// <summary>
            /// Here UidHistory is Uid with an A in front, but DotNetCode's is also shorter than its
            /// Uid and UserGroupLine's has no A, so UidHistory cannot be built from Uid and must be
            /// read from these constants.
            /// </summary>
            public const string UidHistory = "ABOY_B1UP_ADDDBINFO";

            public struct Fields
            {
                public const string UseIntegratedSecurity = "BOY_UIS";
                public const string DatabaseUsername = "BOY_DB_USER";
                public const string DatabasePassword = "BOY_DB_PASS";
                public const string DatabaseServer = "BOY_DB_SERVER";
                public const string Database = "BOY_DB_DATABASE";
                public const string ServerType = "BOY_DB_SERVTYPE";
            }
        }

        public struct ConfigurationCategories
        {
            public const string Uid = "BOY_B1UP_CATE";
            public struct Fields
            {
                public const string Description = "BOY_DESCRIPTION";
            }
        }

        public struct ConfigurationCategoriesLines01
        {
            public const string Uid = "BOY_B1UP_CATE_L01";
        }

        public struct ConfigurationCategoriesLines02
        {
            public const string Uid = "BOY_B1UP_CATE_L02";
        }

        public struct ConfigurationCategoriesLines03
        {
            public const string Uid = "BOY_B1UP_CATE_L03";
        }

        public struct ConfigurationCategoriesLines04
        {
            public const string Uid = "BOY_B1UP_CATE_L04";
        }

        public struct ConfigurationCategoriesLines05
        {
            public const string Uid = "BOY_B1UP_CATE_L05";
        }

        public struct ConfigurationCategoriesLines06
        {
            public const string Uid = "BOY_B1UP_CATE_L06";
        }

        public struct ConfigurationCategoriesLines07
        {
            public const string Uid = "BOY_B1UP_CATE_L07";
        }

        public struct ConfigurationCategoriesLines08
        {
            public const string Uid = "BOY_B1UP_CATE_L08";
        }

        public struct ConfigurationCategoriesLines09
        {
            public const string Uid = "BOY_B1UP_CATE_L09";
        }

        public struct ConfigurationCategoriesLines10
        {
            public const string Uid = "BOY_B1UP_CATE_L10";
        }

        public struct Dashboard
        {
            public const string Uid = "BOY_E7_DEVDASH";
            public struct Fields
            {
                public const string Active = "BOY_ACTIVE";
                public const string Name = "BOY_NAME";
                public const string ImagePath = "BOY_IMGPATH";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string DatabaseInformation = "BOY_DBINFO";
            } 
        }

        public struct DefaultDashboardsDeleted
        {
            public const string Uid = "BOY_E7_DEFDEL";
            
        }

        public struct DotNetCode
        {
            public const string Uid = "BOY_B1UP_DOTNETCODE";
            public const string UidHistory = "ABOY_B1UP_DOTNETCO";

            public struct Fields
            {
                public const string Code = "BOY_DOTDYCO";
                public const string Language = "BOY_DOTDYCOL";
                public const string References = "BOY_DOTDYCOR";
                public const string Usings = "BOY_DOTDYCOU";
            }
        }

        public struct ExtendedDataStorage
        {
            public const string Uid = "BOY_SBO_EXTDATA";
            public struct Fields
            {
                public const string Key = "BOY_KEY";
                /// <summary>
                /// Unlike the other field names this ends in an underscore, as a prefix completed
                /// by a suffix where it is used rather than a whole field name.
                /// </summary>
                public const string PartPrefix = "BOY_PART_";
            }
        }

        public struct ExternalEventNamespaces
        {
            public const string Uid = "BOY_SBO_EXTEVT";
        }

        public struct RecurringSchedule
        {
            public const string Uid = "BOY_SBO_SCHEDULE";
            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string Component = "BOY_COMPONENT";
                public const string RecuringType = "BOY_REC_TYPE";
                public const string EndType = "BOY_END_TYPE";
                public const string StartDateRaw = "BOY_START";
                public const string Interval = "BOY_INTERVAL";
                public const string EndDateRaw = "BOY_END";
                /// <summary>
                /// Seven separate fields, one per weekday, rather than one field holding a set of
                /// days.
                /// </summary>
                public const string Monday = "BOY_MONDAY";
                public const string Tuesday = "BOY_TUESDAY";
                public const string Wednesday = "BOY_WEDNESDAY";
                public const string Thursday = "BOY_THURSDAY";
                public const string Friday = "BOY_FRIDAY";
                public const string Saturday = "BOY_SATURDAY";
                public const string Sunday = "BOY_SUNDAY";
                public const string DayInMonth = "BOY_DAYINMONTH";
                public const string ComponentRelativePath = "BOY_COMP_PATH";
                public const string SuccessEmail = "BOY_S_EMAIL";
                public const string ErrorEmail = "BOY_E_EMAIL";
                public const string LastUpdatedRaw = "BOY_LAST_UPDATE";
                public const string ConfigurationId = "BOY_CONF_ID";
                public const string KillIfNotFinished = "BOY_KILL_HANG";
                public const string RetryCountBeforeKill = "BOY_RETRY_KILL";
            }
        }

        public struct SharedConfig
        {
            /// <summary>
            /// Holds a single name directly, without the Uid or Fields structs the other entries
            /// use.
            /// </summary>
            public const string AdditionalSuperusers = "BOY_SUPERUSER";
        }

        public struct UserGroup
        {
            public const string Uid = "BOY_B1UP_USERGROUP";
        }

        public struct UserGroupLine
        {
            public const string Uid = "BOY_B1UP_USERGROUPL";
            public const string UidHistory = "BOY_B1UP_USRGRUPL";
            public struct Fields
            {
                public const string UserCode = "BOY_USER";
            }
        }

        public struct Users
        {
            public struct Fields
            {
                public const string RightClickStyle = "BOY_B1UP_RCS";
            }
        }
    }

    /// <summary>
    /// Three of these equal the Uid of a Tables entry (UserGroup, DotNetCode,
    /// AdditionalDatabaseInformation), so changing one side alone makes the pair differ;
    /// ConfigurationCategories instead equals Menuitems.ConfigCategories.
    /// </summary>
    public struct Udo
    {
        public const string UserGroup = "BOY_B1UP_USERGROUP";
        public const string DotNetCode = "BOY_B1UP_DOTNETCODE";
        public const string ConfigurationCategories = "BOY_B1UP_CONFIGCATE";
        public const string AdditionalDatabaseInformation = "BOY_B1UP_ADDDBINFO";
    }
}

namespace Shared.Function.InputVars.Model
{
    /// <summary>
    /// No member is 0, so default(FormatType), and any field of this type never set, is a value
    /// with no name; Sql and SqlBased are 1, while None, Plain and Raw are all 2.
    /// </summary>
    public enum FormatType
    {
        SqlBased = 1,
        Raw = 2,
        Sql = SqlBased,
        None = Raw,
        Plain = Raw
    }

    public enum RelatedUserDataSourceTypes
    {
        /// <summary>
        /// Source is 0, so it is the value of a field of this type that was never set.
        /// </summary>
        Source = 0,
        Entry = 1
    }
}

namespace Shared.Model
{
    /// <summary>
    /// No member is 0. Png and Image are 1, Pdf and pdf are 2; since the two spellings share a
    /// value, parsing either text, with or without ignoring case, yields the same member.
    /// </summary>
    public enum B1DashboardSaveFormat
    {
        Png = 1,
        Pdf = 2,
        Image = Png,
        pdf = Pdf
    }

    /// <summary>
    /// The numbers are codes, not minutes, and skip 4, 5, 8, 10 and 12: HalfHour is 6, not 30, and
    /// FourHours is 11, so an interval cannot be worked out from the value and each code must be
    /// mapped on its own. The aliases below name the same nine codes by minutes or by phrase.
    /// </summary>
    public enum DashboardRefreshRate
    {
        Disabled = 0,
        FiveMinutes = 1,
        TenMinutes = 2,
        FifteenMinutes = 3,
        HalfHour = 6,
        Hourly = 7,
        TwoHours = 9,
        FourHours = 11,
        SixHours = 13,
        Never = Disabled, Five = FiveMinutes, Ten = TenMinutes, Fifteen = FifteenMinutes, Thirty = HalfHour,
        Sixty = Hourly, Hundred_And_Twenty = TwoHours, Two_And_Forty = FourHours, Three_Sixty = SixHours,
        EveryFiveMinutes = FiveMinutes, EveryTenMinutes = TenMinutes, EveryFifteenMinutes = FifteenMinutes,
        EveryThirtyMinutes = HalfHour, EveryHour = Hourly, EveryTwoHours = TwoHours, EveryFourHours = FourHours,
        EverySixHours = SixHours
    }

    public enum DotNetProgrammingLanauge
    {
        /// <summary>
        /// CSharp is 0, so a language never set reads as CSharp.
        /// </summary>
        CSharp = 0,
        VbNet = 1
    }

    /// <summary>
    /// Default is 6, not 0, so default(EditorUserControlType) is SqlReport, not Default; the three
    /// aliases at the end reuse 1, 3 and 5.
    /// </summary>
    public enum EditorUserControlType
    {
        SqlReport = 0,
        LineLoop = 1,
        ValidationSystem = 2,
        B1Search = 3,
        RightClickMenuCreator = 4,
        FileExporter = 5,
        Default = 6,
        LineLoopSql = LineLoop,
        SqlSearchCustomization = B1Search,
        AddOnSource = FileExporter
    }

    /// <summary>
    /// None and its aliases NoEndDate, Never and NoEnd are 1, and Date, EndByDate and EndBy are 2;
    /// 0 has no name, so an unset value matches no member.
    /// </summary>
    public enum EndTypeEnum
    {
        None = 1,
        Date = 2,
        NoEndDate = None,
        Never = None,
        EndByDate = Date,
        NoEnd = None,
        EndBy = Date
    }

    /// <summary>
    /// Codes are three-digit, zero-padded strings and compare as text, so "1" does not equal
    /// Quotation's "001". Numbers such as 008, 010 and 013 to 017 have no constant here.
    /// </summary>
    public struct Functions
    {
        public const string FormattedSearch = "000";
        public const string Quotation = "001";
        public const string Order = "002";
        public const string Delivery = "003";
        public const string Invoice = "004";
        public const string CreditMemo = "005";
        public const string BankIn = "006";
        public const string BankOut = "007";
        public const string PostingPeriods = "009";
        public const string Reconciliation = "011";
        public const string Return = "012";
        public const string GoodsReceipt = "018";
        public const string GoodsIssue = "019";
        public const string LastPricesReport = "024";
        public const string UserdefinedMenu = "025";
        public const string SpecialPrices = "026";
        public const string DiscountGroups = "027";
        public const string Ageing = "028";
        public const string Opportunity = "033";
        public const string DataLauncher = "034";
        public const string ExternalLauncher = "035";
        public const string UniversalFunction = "036";
        public const string DoNothing = "037";
        public const string UserQuery = "038";
        public const string ServiceCall = "039";
        public const string InventoryTransfer = "040";
        public const string Activity = "041";
        public const string MultiButton = "042";
        public const string BlanketAgreement = "043";
        public const string DownPayment = "044";
    }

    /// <summary>
    /// Only Override is 1; every other name is 0, so UsePendingImportSetting, Default and CreateNew
    /// equal AddAsNewConfiguration, a switch can't give them separate cases because the compiler
    /// rejects duplicate case labels, and an unset value is AddAsNewConfiguration.
    /// </summary>
    public enum ImportSetting
    {
        AddAsNewConfiguration = 0,
        Override = 1,
        Default = AddAsNewConfiguration,
        AssignNewCode = AddAsNewConfiguration,
        CreateNew = AddAsNewConfiguration,
        UsePendingImportSetting = AddAsNewConfiguration
    }

    /// <summary>
    /// Values rise from 1 for Minutely to 5 for Month, with the aliases reusing them; 0 has no
    /// name, so an unset value matches no member.
    /// </summary>
    public enum RecuringTypeEnum
    {
        Minutely = 1,
        Hourly = 2,
        Day = 3,
        Week = 4,
        Month = 5,
        Daily = Day,
        Weekly = Week,
        Monthly = Month,
        Min = Minutely,
        Hour = Hourly
    }

    /// <summary>
    /// User is 1 and UserGroup is 2; 0, the default for this type, is neither.
    /// </summary>
    public enum SelectUserType
    {
        User = 1,
        UserGroup = 2
    }

    /// <summary>
    /// None is 0, so an unset value is None; the four structures take 1 to 4.
    /// </summary>
    public enum SqlStructures
    {
        None = 0,
        If = 1,
        IfElse = 2,
        CaseSimple = 3,
        CaseAdvanced = 4
    }

    /// <summary>
    /// ConfigurationMode is 1 and SubmenuMode is 2, so 0, the default for a field of this type, is
    /// neither mode.
    /// </summary>
    public enum UserRightClickStyle
    {
        ConfigurationMode = 1,
        SubmenuMode = 2
    }

    /// <summary>
    /// Include is zero, so a user setting that was never set counts as included.
    /// UserController.IsRelevantForUser reads the list as the users it applies to only under
    /// OnlyShowForTheseUsers and as the users it skips otherwise, and the forms offer Include and
    /// Exclude, so OnlyShowForTheseUsers is Include. So are IncludedUsers, SBO (023 asks whether the
    /// user is among the managers), InfoSource (016's new batch, whose field defaults to 0) and Always
    /// (015 disables a window for users outside the list); All, AllUsers and Global (field defaults
    /// meaning every user) and Inactive (015 disables it for the listed users) are Exclude. None is
    /// only passed with an empty user list, where IsRelevantForUser returns before reading the
    /// setting, so no code decides its value.
    /// </summary>
    public enum UserSetting
    {
        Include = 0,
        Exclude = 1,
        IncludedUsers = Include,
        OnlyShowForTheseUsers = Include,
        InfoSource = Include,
        SBO = Include,
        All = Exclude,
        AllUsers = Exclude,
        Always = Include,
        Inactive = Exclude,
        Global = Exclude,
        /// <summary>
        /// None is 2, apart from both sides: a test for == Exclude is false for it while a test for
        /// != Include is true, so the two ways of asking differ only for None.
        /// </summary>
        None = 2
    }
}
