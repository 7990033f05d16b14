/*
 * Gives the keyword and searchable-object code short constant names for the user table and field
 * names, each defined as the matching constant in Tables, so the two stay equal whenever the code
 * is rebuilt.
 */
namespace B1DocumentManager
{
    /// <summary>
    /// Table and field names (without "@" and "U_") as the keyword and searchable-object
    /// controllers name them; the values are those of Tables.
    /// </summary>
    public struct UserTables
    {
        public const string Keyword = Tables.KeywordConfiguration.Uid;
        public const string SearchableBusinessObjects = Tables.SearchableBusinessObjects.Uid;

        /// <summary>
        /// Fields of the keyword configuration table; Root takes its value from the RootType field.
        /// </summary>
        public struct KeywordFields
        {
            public const string Root = Tables.KeywordConfiguration.Fields.RootType;
            public const string Keyword = Tables.KeywordConfiguration.Fields.Keyword;
            public const string KeywordType = Tables.KeywordConfiguration.Fields.KeywordType;
            public const string Description = Tables.KeywordConfiguration.Fields.Description;
            public const string DefaultValue = Tables.KeywordConfiguration.Fields.DefaultValue;
            public const string ValidValues = Tables.KeywordConfiguration.Fields.ValidValues;
            public const string Favorite = Tables.KeywordConfiguration.Fields.Favorite;
        }

        /// <summary>
        /// Fields of the searchable-business-objects table, named User and ObjectType.
        /// </summary>
        public struct SearchableBusinessObjectsFields
        {
            public const string User = Tables.SearchableBusinessObjects.Fields.User;
            public const string ObjectType = Tables.SearchableBusinessObjects.Fields.ObjectType;
        }
    }
}
