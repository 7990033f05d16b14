/*
 * Central string constants shared across the add-on: the menu item identifiers for each manager,
 * the user table identifiers with their column or field names, and the user-defined object
 * identifier for data manager schedules. Other code refers to these names rather than repeating
 * literal strings.
 */
namespace MasterDataManager
{
    /// <summary>
    /// One identifier per menu entry; each must stay unique because menu items are looked up by
    /// this string.
    /// </summary>
    public struct MenuItems
    {
        public const string MasterDataManager = "BOY_81_UTIL";
        public const string FormSettingManager = "BOY_81_FSM";
        public const string AuthorizationManager = "BOY_81_AM";
        public const string BpMasterDataManager = "BOY_81_BPMDM";
        public const string ItemMasterDataManager = "BOY_81_ITMMDM";
        public const string ItemGroupMasterDataManager = "BOY_81_ITGMDM";
        public const string DocumentMasterDataManager = "BOY_81_DOCMDM";
        public const string MetaDataManager = "BOY_81_MDM";
        public const string EmployeeMasterDataMenuItem = "BOY_81_EMDMI";
        public const string ReplaceSalesEmployee = "BOY_81_RSEF";
        public const string GlAccountDataManager = "BOY_81_GLADM";
        public const string PaymentMasterDataManager = "BOY_81_PAYMDM";
        public const string ActivityDataManager = "BOY_81_ACTDM";
        public const string ProductionDataManager = "BOY_81_PRODM";
        public const string ServiceCallDataManager = "BOY_81_SERDM";
        public const string DataManagerScheduler = "BOY_81_DMSCHED";
        public const string MassCloseDocumentLines = "BOY_81_MSDL";
    }

    /// <summary>
    /// Each nested struct pairs a table identifier with the names of its columns or fields.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Named conditions, each holding a name, a type, and condition text in two columns.
        /// </summary>
        public struct Conditions
        {
            public const string Uid = "BOY_81_CONDITION";

            public struct Columns
            {
                public const string Name = "BOY_NAME";
                public const string Type = "BOY_TYPE";
                public const string Condition = "BOY_CONDITION";
                public const string ConditionEx = "BOY_CONDITIONEX";
            }
        }

        /// <summary>
        /// Schedule header rows, holding type, where filter, active flag, name, configuration id
        /// and transaction choice.
        /// </summary>
        public struct DataManagerScheduleHeader
        {
            public const string Uid = "BOY_81_DMSH";

            /// <summary>
            /// Names such as BOY_TYPE and BOY_ACT recur in other tables, so a name alone does not
            /// identify a table; it must be paired with that table's Uid.
            /// </summary>
            public struct Fields
            {
                public const string Type = "BOY_TYPE";
                public const string WhereCondition = "BOY_WHERE";
                public const string Active = "BOY_ACT";
                public const string Name = "BOY_NAME";
                public const string ConfigurationId = "BOY_CONID";
                public const string UseTransaction = "BOY_TRANS";
            }
        }

        /// <summary>
        /// Per-schedule property values, each row with an active flag.
        /// </summary>
        public struct DataManagerScheduleProperties
        {
            public const string Uid = "BOY_81_DMSP";

            public struct Fields
            {
                public const string Active = "BOY_ACT";
                public const string PropertyName = "BOY_PROPN";
                public const string Value = "BOY_VAL";
            }
        }

        /// <summary>
        /// Per-schedule user-field values, keyed by alias.
        /// </summary>
        public struct DataManagerScheduleUdfs
        {
            public const string Uid = "BOY_81_DMSU";

            public struct Fields
            {
                public const string Active = "BOY_ACT";
                public const string Alias = "BOY_ALIAS";
                public const string Value = "BOY_VAL";
            }
        }

        public struct FormTypes
        {
            public const string Uid = "BOY_81_FORMTYPES";

            public struct Columns
            {
                public const string Catagory = "BOY_CAT";
                public const string FormType = "BOY_FORM";
            }
        }

        
    }

    public struct Udos
    {
        /// <summary>
        /// This object identifier differs from the DataManagerScheduler menu identifier, so the two
        /// are not interchangeable.
        /// </summary>
        public const string DataManagerSchedules = "BOY_81_DMSCHE";        
    }
}
