/*
 * Groups string constants that name tables and their columns. Each nested struct holds one table's
 * identifier in Uid and its column names in a nested Fields struct, so callers write
 * Tables.MergeTable.Fields.BpValue instead of a literal. The structs declare only const members
 * and carry no state. Const values are copied into calling code when it is compiled, so changing
 * one means rebuilding every assembly that references it.
 */
namespace LetterMerge
{
    public struct Tables
    {
        public struct ActivityDefault
        {
            /// <summary>
            /// Every table identifier here starts with '@' and every column name with 'U_', which
            /// tells the two kinds apart at a glance.
            /// </summary>
            public const string Uid = "@BOY_20_BFCFGD";

            public struct Fields
            {
                public const string Activity = "U_BOY_A";
                public const string AttachMergeFile = "U_BOY_AMF";
                public const string AttachMergeFileType = "U_BOY_AMFT";
                public const string Closed = "U_BOY_CLO";
                public const string Inactive = "U_BOY_IN";
                public const string Personal = "U_BOY_PER";
                public const string Reminder = "U_BOY_REM";
                public const string ReminderPeriod = "U_BOY_REMP";
                public const string ReminderType = "U_BOY_REMT";
                public const string SaveAsActivity = "U_BOY_SAA";
            }
        }

        public struct BusinessPartnerSelection
        {
            public const string Uid = "@BOY_20_SKA";

            public struct Fields
            {
                /// <summary>
                /// Only this table's column names carry the '_20_' segment, so column names can't
                /// be built from a single prefix shared across tables.
                /// </summary>
                public const string AndOr = "U_BOY_20_OGEL";
                public const string BusinessPartnerGroup = "U_BOY_20_GRUP";
                public const string BusinessPartnerType = "U_BOY_20_FPTY";
                public const string Country = "U_BOY_20_LAND";
                public const string IgnoreProperties = "U_BOY_20_IGPR";
                public const string Project = "U_BOY_20_PROJ";
                public const string Properties = "U_BOY_20_EGEN";
                public const string SalesEmployee = "U_BOY_20_SAMB";
                public const string SimpleAdvanced = "U_BOY_20_OPBT";
                public const string SqlBox = "U_BOY_20_SQLB";
                public const string TemplateSql = "U_BOY_20_SKSQ";
            }
        }

        public struct ConfigurationFile
        {
            /// <summary>
            /// This value is ActivityDefault's identifier without its last character, so matching
            /// table names by prefix would pick up both.
            /// </summary>
            public const string Uid = "@BOY_20_BFCFG";

            public struct Fields
            {
                public const string Default = "U_BOY_DEFA";
                public const string Description = "U_BOY_DESC";
                public const string Path = "U_BOY_PATH";
            }
        }

        public struct MergeTable
        {
            public const string Uid = "@BOY_20_BFMT";

            public struct Fields
            {
                public const string ReplacementMethod = "U_BOY_TMET";
                public const string BpValue = "U_BOY_BPVA";
                public const string DocumentValue = "U_BOY_DOCV";
                public const string PostBpValue = "U_BOY_POSV";
                public const string PreBpValue = "U_BOY_PREV";
            }
        }
    }
}
