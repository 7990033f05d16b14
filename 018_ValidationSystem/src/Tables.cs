/*
 * Names the two user tables that store validation configurations, a header table and a lines
 * table, along with their history counterparts and field names. UdoController writes the header
 * fields and adds one lines row per SQL condition result. Field constants are stored without the
 * "U_" prefix that UdoController adds when it addresses them, so a field is read and written as
 * "U_" plus the constant.
 */
namespace ValidationSystem
{
    public struct Tables
    {
        public struct Configuration
        {
            public const string Uid = "BOY_40_CONFIG";
            /// <summary>
            /// The history table name is the table name with a leading "A".
            /// </summary>
            public const string UidHistory = "ABOY_40_CONFIG";

            /// <summary>
            /// Each constant is used as "U_" + name, for example Name is addressed as "U_BOY_NAME".
            /// </summary>
            public struct Fields
            {
                public const string Name = "BOY_NAME";                
                public const string Active = "BOY_AKT";                
                public const string FormType = "BOY_FORM";
                public const string EventType = "BOY_EVT";
                public const string BeforeAction = "BOY_BEA";
                public const string ActionSuccess = "BOY_ACS";
                public const string ItemChanged = "BOY_ITC";
                public const string InnerEvent = "BOY_INE";
                public const string ItemUid = "BOY_ITM";
                public const string ColumnUid = "BOY_COL";
                public const string RowIndex = "BOY_ROW";
                public const string FormMode = "BOY_MODE";
                public const string CharPressed = "BOY_CHP";
                public const string CharPressedModifier = "BOY_MODI";
                public const string ConditionType = "BOY_TYPE";
                public const string ConditionNonUniversalFunction = "BOY_NUP";
                public const string ConditionSimpleItemUid = "BOY_SITM";
                public const string ConditionSimpleColumnUid = "BOY_SCOL";
                public const string ConditionSimpleComparer = "BOY_SCOM";
                public const string ConditionSimpleValue = "BOY_SVAL";
                public const string ConditionSimpleValueType = "BOY_STYP";
                public const string ConditionSimpleUniversalFunction = "BOY_SUF";                
                public const string ConditionAdvancedSql = "BOY_ASQL";
                public const string Comments = "BOY_COMM";
                public const string Category = "BOY_CATE";
                public const string Sort = "BOY_SORT";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string MenuUid = "BOY_MENU";
                public const string BubbleEvent = "BOY_BBE";                
                /// <summary>
                /// Holds the PreventEventLooping flag, which is written as a boolean, not as
                /// "Y"/"N" like Active.
                /// </summary>
                public const string PreventEventLoop = "BOY_PREEVTLOOP";
            }
        }

        /// <summary>
        /// Child table of the configuration object; UdoController uses its Uid as the key into the
        /// document's child collection.
        /// </summary>
        public struct ConfigurationLines
        {
            public const string Uid = "BOY_40_CONFIGLINES";
            /// <summary>
            /// Follows the same leading "A" rule as Configuration.UidHistory.
            /// </summary>
            public const string UidHistory = "ABOY_40_CONFIGLINES";

            public struct Fields
            {
                public const string ConditionResult = "BOY_RES";
                public const string UniversalFunction = "BOY_UF";
            }
        }
    }
}
