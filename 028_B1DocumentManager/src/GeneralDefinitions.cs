/*
 * Holds string constants shared across the add-on: menu item identifiers and, for each user table,
 * the table name and its field names. Callers build column names by prefixing a field with "U_"
 * and name the table in SQL as [@Uid], and they also pass Uid to B1UserTable. Changing a value
 * therefore changes which table or column every query uses.
 */
using B1DocumentManager.Model;

namespace B1DocumentManager
{
    /// <summary>
    /// Contains all menu items used in the add-on.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Menu IDs share the BOY_95_ prefix, but the suffixes do not follow declaration order
        /// (CatagoryConfiguration is 10 while SearchDocuments is 03), so a new ID must be checked
        /// against every existing one.
        /// </summary>
        public const string B1DocumentManagerHeader = "BOY_95_00";
        public const string FolderConfiguration     = "BOY_95_01";
        public const string KeywordConfiguration    = "BOY_95_02";
        public const string CatagoryConfiguration   = "BOY_95_10";
        public const string SearchDocuments         = "BOY_95_03";
        public const string DeleteKeywordConfiguration  = "BOY_95_04";
        public const string AttachDocument             = "BOY_95_05";
        public const string CollapseAllSearchGrid      = "BOY_95_06";
        public const string ExpandAllSearchGrid        = "BOY_95_07";
        public const string AdministerTemplates        = "BOY_95_08";
        public const string DefaultConfiguration       = "BOY_95_09";
        /// <summary>
        /// RemoveFile uses a text suffix rather than a two-digit number.
        /// </summary>
        public const string RemoveFile                 = "BOY_95_REM_FILE";
    }

    
    /// <summary>
    /// Contains all tables used in the add-on.
    /// </summary>
    public struct Tables
    {
        public struct Category
        {
            public const string Uid = "BOY_95_CATC";

            // ReSharper disable InconsistentNaming
            public struct Fields
            {
                /// <summary>
                /// Field values omit the U_ prefix, which callers add when they name a column.
                /// </summary>
                public const string Type               = "BOY_TYPE";
                public const string Description        = "BOY_DESC";
                public const string FolderName         = "BOY_FNAME";
            }
        }

        public struct DefaultConfiguration
        {
            public const string Uid = "BOY_95_DEFAULTS";

            // ReSharper disable InconsistentNaming
            public struct Fields
            {
                /// <summary>
                /// These are short codes, so a value's meaning comes from its constant name;
                /// callers concatenate them into column names as written.
                /// </summary>
                public const string IncludeClosedAndFrozenData     = "BOY_ICAFD";
                public const string CurrentUseDataOnly             = "BOY_CUDO";
                public const string SearchInFiles                  = "BOY_SIF";
                public const string SearchInDocuments              = "BOY_SID";
                public const string AttachCreateAsCopy             = "BOY_CAC";
                public const string CategoryBusinessPartner        = "BOY_DCBP";
                public const string CategoryItem                   = "BOY_DCI";
            }
            // ReSharper restore InconsistentNaming
        }

        public struct FolderConfiguration
        {
            public const string Uid = "BOY_95_CONFIG";

            // ReSharper disable InconsistentNaming
            public struct Fields
            {
                public const string ItemActive     = "BOY_ITM_ACT";
                /// <summary>
                /// Each kind has an active flag and a root folder, one pair for items and one for
                /// business partners.
                /// </summary>
                public const string ItemRootFolder = "BOY_ITM_ROOT";
                public const string BpActive       = "BOY_BP_ACT";
                public const string BpRootFolder   = "BOY_BP_ROOT";
            }
            // ReSharper restore InconsistentNaming
        }

        public struct KeywordConfiguration
        {
            public const string Uid = "BOY_95_KEYS";

            // ReSharper disable InconsistentNaming
            public struct Fields
            {
                public const string RootType          = "BOY_ROOT";
                public const string Keyword           = "BOY_KEYWORD";
                public const string KeywordType       = "BOY_KEYTYPE";
                /// <summary>
                /// Description has the same value, BOY_DESC, as the Category field; they do not
                /// clash because they live in different tables.
                /// </summary>
                public const string Description       = "BOY_DESC";
                public const string DefaultValue      = "BOY_DEF_VAL";
                public const string ValidValues       = "BOY_V_VAL";
                public const string Favorite          = "BOY_FAV";    
            }
            // ReSharper restore InconsistentNaming
        }

        public struct SearchableBusinessObjects
        {
            public const string Uid = "BOY_95_SEARCHBO";

            // ReSharper disable InconsistentNaming
            public struct Fields
            {
                public const string User      = "BOY_USER";
                public const string ObjectType = "BOY_OBJTYPE";
            }
            // ReSharper restore InconsistentNaming
        }

        public struct TemplateConfiguration
        {
            public const string Uid = "BOY_95_TEMPL";

            // ReSharper disable InconsistentNaming
            public struct Fields
            {
                public const string TemplateName = "BOY_NAME";
                public const string FilePath = "BOY_PATH";
                public const string Default = "BOY_DEF";
                /// <summary>
                /// Holds the integer value of the RootType enum, which GetTemplates casts back and
                /// GetSqlForTemplates filters on.
                /// </summary>
                public const string RootType = "BOY_ROOT";
            }
            // ReSharper restore InconsistentNaming
        }
    }
}
