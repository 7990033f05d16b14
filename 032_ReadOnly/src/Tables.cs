namespace ReadOnly
{
    /// <summary>
    /// General description of a table.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// General description of a table column.
        /// </summary>
        public struct ReadOnly
        {
            /// <summary>
            /// General description of a column
            /// </summary>
            public const string Uid = "BOY_A2_READONLY";

            /// <summary>
            /// Column names of the read-only configuration table; one row per form type and item
            /// UID.
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// The UID uf the Item
                /// </summary>
                public const string ItemUid = "BOY_ITEMUID";
                /// <summary>
                /// The Uid of the Form
                /// </summary>
                public const string FormType = "BOY_FORMTYPE";
                /// <summary>
                /// True if the Field should be ReadOnly in Add mode
                /// </summary>
                public const string Add = "BOY_ADD";
                /// <summary>
                /// True if the Field should be ReadOnly in Update and Ok mode
                /// </summary>
                public const string Ok = "BOY_OK";
                /// <summary>
                /// True if the Field should be ReadOnly in Find mode
                /// </summary>
                public const string Find = "BOY_FIND";
                /// <summary>
                /// A comma separated list of usernames which are not affected
                /// </summary>
                public const string Users = "BOY_USR";
                /// <summary>
                /// reserved
                /// </summary>
                public const string UserSettings = "BOY_USRS";

                /// <summary>
                /// Category column of the configuration row.
                /// </summary>
                public const string Category = "BOY_CATE";
            }
        }
    }
}
