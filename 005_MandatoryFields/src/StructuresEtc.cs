/*
 * Holds the string constants the add-on shares: menu identifiers, the header and line table names
 * with their field names, the user-defined object id, and the enum for how messages are shown.
 * Field names are kept without the "U_" prefix, which callers add when addressing data source
 * columns and record fields.
 */
using System.Diagnostics.CodeAnalysis;
using MandatoryFields.Model;

namespace MandatoryFields
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public struct MenuItems
    {
        public const string Configuration = "BOY_MANDATORY_CONFIG";
        public const string MakeFieldMandatory = "BOY_MANDATORY_ADD";
        public const string ExportAll = "BOY_MANDATORY_EXALL";
    }
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public struct Tables
    {
        public struct ManHeader
        {
            public const string Uid = "BOY_MANDATORY";
            public const string UidHistory = "ABOY_MANDATORY";
            public struct Fields
            {
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATE";
                public const string CheckAdd = "BOY_ADD";
                public const string CheckUpdate = "BOY_UPD";
                public const string CheckOk = "BOY_OK";
                [System.Obsolete("Not used anymore. Warning only is now on line level")]
                public const string WarningOnly = "BOY_WAR";
                public const string AddUpdateItemUid = "BOY_AUID";
                public const string FormType = "BOY_FTEX";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string Active = "BOY_ISAC";
                /// <summary>
                /// Same string as the lines table's ColumnUid field; the two belong to different
                /// tables.
                /// </summary>
                public const string BackColor = "BOY_COL";
                public const string ForeColor = "BOY_FCOL";
                public const string ShowMessageAs = "BOY_SMB";
                public const string CustomMessagePrefix = "BOY_CUSM";
            }
        }
        public struct ManLines
        {
            public const string Uid = "BOY_MANDATORY_LINES";
            public const string UidHistory = "ABOY_MANDATORY_LINE";
            public struct Fields
            {
                public const string ItemUid = "BOY_UID";
                public const string ColumnUid = "BOY_COL";
                public const string Description = "BOY_DESC";
                public const string EmptyValue = "BOY_EMPT";
                public const string IgnoreLastRow = "BOY_ILR";
                public const string Category = "BOY_CATE";
                /// <summary>
                /// Line-level warning flag that takes the place of the obsolete header WarningOnly.
                /// </summary>
                public const string WarningOnly = "BOY_WARL";
            }
        }
    }

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public struct Udo
    {
        /// <summary>
        /// The same string as the header table's Uid.
        /// </summary>
        public const string MandatoryFields = "BOY_MANDATORY";
    }
}

namespace MandatoryFields.Model
{
    /// <summary>
    /// Saved as its numeric value (StatusBar 0, MessageBox 1), so reordering the members would
    /// change the meaning of stored data.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum ShowMessageAsEnum
    {
        StatusBar,
        MessageBox
    }
}
