/*
 * Holds the string identifiers shared across the add-on: menu item IDs and the names of user
 * tables and fields, each built from one common prefix. Field constants carry no "U_" prefix. Code
 * that uses them in SQL, such as the OCPR updates in SharedSync, adds that prefix itself.
 */
using SBO.DataAccess;

namespace B1MailChimp
{
    public struct MenuItems
    {
        public const string MailChimp = "BOY_18_CHIMP";
        public const string BounceReport = "BOY_18_BOUNCR";
        public const string UnsubscribeReport = "BOY_18_UNSUBR";
        public const string AddSubscribers = "BOY_18_SUBR";
        public const string Configuration = "BOY_18_CONFIG";
        public const string Statistics = "BOY_18_STATS";
        public const string BatchReport = "BOY_18_BATCHRE";
    }

    public struct Tables
    {
        /// <summary>
        /// Every table and field name below is this prefix concatenated at compile time, so
        /// changing it renames all of them at once.
        /// </summary>
        public const string NameSpace = "BOY_18_";

        public struct Configuration
        {
            public const string Uid = Tables.NameSpace + "CONFIG";

            public struct Fields
            {
                public const string Apikey = Tables.NameSpace + "APIKEY";
                public const string Secure = Tables.NameSpace + "SECURE";
                public const string ConfigurationId = Tables.NameSpace + "CONFID";
                public const string BatchMode = Tables.NameSpace + "BATCH";
            }
        }

        public struct ContactPersons
        {
            /// <summary>
            /// There is no Uid here because these fields are read and written as U_ columns on the
            /// OCPR contact table.
            /// </summary>
            public struct Fields
            {
                public const string Exclude = Tables.NameSpace + "Exclude";
                public const string Bounce = Tables.NameSpace + "BOUNCE";
                public const string Unsubscribed = Tables.NameSpace + "UNSUB";
            }
        }

        public struct MergeTags
        {
            public const string Uid = Tables.NameSpace + "MERGETAGS";

            public struct Fields
            {
                public const string List = Tables.NameSpace + "LIST";
                public const string MergeTag = Tables.NameSpace + "MERGETAG";
                public const string Table = Tables.NameSpace + "TABLE";
                public const string Field = Tables.NameSpace + "FIELD";
            }
        }
    }
}
