using System;
using System.Linq;

namespace FunctionButtons
{
    /// <summary>
    /// Defines names of all User Defined Tables, User Defined UDOs and User Defined Fields.
    /// 
    /// Important:
    /// This files shoud always be in sync in AddOns and DI-API
    /// </summary>
    public struct TableNames
    {
        /// <summary>
        /// Definesn names of all usertables in use to create configuration for the Function Buttons add-on
        /// </summary>
        public struct Configuration
        {
            public const string Uid = "BOY_BUTTONS_EX"; // Length must not exceed 20 minus Prefix length

            /// <summary>
            /// UidHistory is computed at compile time from Uid, so renaming Uid renames the history
            /// table too. With the current Uid it is one character longer, which uses up one more
            /// character of the table-name limit.
            /// </summary>
            public const string UidHistory = "A" + Uid;

            /// <summary>
            /// Defines names of all user defined tables in use by Function Buttons
            /// </summary>
            public struct Fields
            {
                public const string FormType = "BOY_FTEX"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                public const string Users = "BOY_USR"; // Length must not exceed 8 characters plus Prefix length (max 20 characters)
                public const string UserSettings = "BOY_USRS"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                public const string Active = "BOY_ISAC"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                public const string FormWidth = "BOY_WDT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                public const string FormHeight = "BOY_HGT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                public const string ButtonWidth = "BOY_BWDT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                public const string Description = "BOY_DCR"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
                /// <summary>
                /// This name is longer than the limit in the trailing note, and the same string
                /// appears as ConfigurationLine.Fields.Category. Keep both in step if either is
                /// renamed, because stored data is read back by this name.
                /// </summary>
                public const string Category = "BOY_CATEGORY"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
            }
        }

        /// <summary>
        /// Definesn names of all usertables in use to create configuration for the Function Buttons add-on
        /// </summary>
        public struct ConfigurationLine
        {
            public const string Uid = "BOY_BUTTONSL"; // Length must not exceed 20 minus Prefix length

            /// <summary>
            /// Derived from Uid at compile time, like Configuration.UidHistory. Renaming Uid
            /// without checking the limit can push the derived name past the maximum length,
            /// because it always has one extra character.
            /// </summary>
            public const string UidHistory = "A" + Uid;

            /// <summary>
            /// Definesn names of all usertables in use to create configuration for the Function Buttons add-on
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Text to show on the button
                /// </summary>
                public const string Caption = "BOY_K"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Name of method (case sensitive) to run to fetch the target on formatted search
                /// </summary>
                public const string Find = "BOY_KS"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Name of method (case sensitive) to run to add the target entered from the formatted search as a button to the form
                /// </summary>
                public const string Add = "BOY_KT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Unlike the neighbouring fields, it has no summary. Its name differs from Caption
                /// only by suffix, so keep the suffixes distinct within this table.
                /// </summary>
                public const string Ok = "BOY_KO"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Name of method (case sensitive) to fire when the user presses the button
                /// </summary>
                public const string Function = "BOY_KF"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// ItemCode the formatted search will search
                /// </summary>
                public const string FormattedSearchTarget = "BOY_KG"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Column to bring back from query used for formatted search
                /// </summary>
                public const string FormattedSearchTargetColumn = "BOY_KC"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Identifier used for targetColumn in the formatted search LINQ query.
                /// </summary>
                public const string FormattedSearchTargetIdentifier = "BOY_KI"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// The arguments for the function
                /// </summary>
                public const string Arguments = "BOY_KM"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// A Universal Function to execute,
                /// each button can have a universal function that will execute
                /// sql query defined and then replace some parameters with what
                /// that form or the line the user clicks on contains.
                /// </summary>
                public const string UniversalFunction = "BOY_KU"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// Contains the button uid
                /// </summary>
                public const string ButtonUid = "KUID"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// True if part of a multi button, else false
                /// </summary>
                public const string MultiButton = "BOY_MB"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).

                /// <summary>
                /// This is the same string as Configuration.Fields.Category, so header and line
                /// tables use one field name for category. Changing one without the other splits
                /// the two tables apart.
                /// </summary>
                public const string Category = "BOY_CATEGORY"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)
            }
        }

        /// <summary>
        /// Tables for the data launcher have no history table here, unlike Configuration and
        /// ConfigurationLine.
        /// </summary>
        public struct DataLauncher
        {
            public const string Uid = "BOY_BUTTONS_DL";

            public struct Fields
            {
                /// <summary>
                /// This is the same string as MultiButtonConfigurationLine.Fields.Function. Field
                /// names only need to be unique within one table.
                /// </summary>
                public const string FormType = "BOY_TYPE";
                public const string Key = "BOY_KEY";
                public const string Description = "BOY_DESC";
                public const string Data = "BOY_DATA";
                public const string Sort = "BOY_SORT";
            }
        }

        /// <summary>
        /// These three names share the BOY_BUTTONS_DL start. Each full name must stay distinct and
        /// within the table-name limit.
        /// </summary>
        public struct DataLauncherAllocatedFunctions
        {
            public const string Uid = "BOY_BUTTONS_DLAF";
            public struct Fields
            {
                public const string Function = "BOY_FUNK";
                /// <summary>
                /// This is the same field name as DataLauncher.Fields.Data. Each table keeps it
                /// separately.
                /// </summary>
                public const string Data = "BOY_DATA";
            }
        }
        public struct DataLauncherFunctions
        {
            public const string Uid = "BOY_BUTTONS_DLF";
            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string File = "BOY_FILE";
                public const string Args = "BOY_ARG";
            }
        }

        /// <summary>
        /// /UID of table containing configuration for multi buttons
        /// </summary>
        public struct MultiButtonConfiguration

        {
            /// <summary>
            /// /UID of table containing configuration for multi buttons
            /// </summary>
            public const string Uid = "BOY_99_MBC";
        }
        /// <summary>
        /// /UID of table containing configuration for multi buttons lines
        /// </summary>
        public struct MultiButtonConfigurationLine

        {
            /// <summary>
            /// /UID of table containing configuration for multi buttons lines
            /// </summary>
            public const string Uid = "BOY_99_MBCL";
            /// <summary>
            /// Fields in multi button configuration line
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Caption for button
                /// </summary>
                public const string Caption = "BOY_CAP";
                /// <summary>
                /// Function to execute, should only be a method in ButtonFunctions class
                /// </summary>
                public const string Function = "BOY_TYPE";
                /// <summary>
                /// A Universal Function to use,
                /// each button can have a universal function that will execute
                /// sql query defined and then replace some parameters with what
                /// that form or the line the user clicks on contains.
                /// </summary>
                public const string UniversalFunction = "BOY_UF"; //A universal function to execute
            }
        }
        /// <summary>
        /// The name Fields.FormType and the other field names in this struct are the same strings
        /// as in Configuration.Fields. Only the table Uid differs, which lets both layouts be read
        /// side by side. Don't remove this struct while old tables may still hold data.
        /// </summary>
        [Obsolete("Use Configuration instead")]
        public struct OldConfiguration
        {
            /// <summary>
            /// This string is a prefix of Configuration.Uid. Any lookup that matches table names by
            /// prefix would hit both tables.
            /// </summary>
            public const string Uid = "BOY_BUTTONS"; //Length must not exceed 20 minus Prefix length

            /// <summary>
            /// Fields in configuration table
            /// </summary>
            public struct Fields
            {
                public const string FormType = "BOY_FTEX"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
                public const string Users = "BOY_USR"; // Length must not exceed 8 characters plus Prefix length (max 20 characters).
                public const string UserSettings = "BOY_USRS"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
                public const string Active = "BOY_ISAC"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
                public const string FormWidth = "BOY_WDT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
                public const string FormHeight = "BOY_HGT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
                public const string ButtonWidth = "BOY_BWDT"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
                public const string Description = "BOY_DCR"; // Length must not exceed 9 characters plus Prefix length (max 20 characters)

                /// <summary>
                /// This string is the same as ConfigurationLine.Fields.Caption. Reusing it in the
                /// old layout would address the same field name.
                /// </summary>
                [Obsolete("Do not use anymore")]
                public const string Prefix = "BOY_K"; // Length must not exceed 9 characters plus Prefix length (max 20 characters).
            }
        }

    }

    /// <summary>
    /// Defines names of all User Defined Tables, User Defined UDOs and User Defined Fields.
    /// 
    /// Important:
    /// This files shoud always be in sync in AddOns and DI-API
    /// </summary>
    public struct Udo
    {
        /// <summary>
        /// Settings UDO
        /// </summary>
        [Obsolete("Use ex version")]
        public const string Configuration = "BOY_BUTTON_UDO";

        /// <summary>
        /// Configuration for FunctionButtons Add-On
        /// </summary>
        public const string ConfigurationEx = "BOY_BUTTON_UDO_EX";

        /// <summary>
        /// Multi button configuration
        /// </summary>
        public const string MultiButtonConfiguration = "BOY_99_MBC";
    }
}
