namespace TemplateSystem
{
    /// <summary>
    /// Database tables used in the add-on.
    /// </summary>
    public struct Tables
    {
        /// <summary>
        /// Header table in the database.
        /// </summary>
        public struct TemplateHeader
        {
            public const string Uid = "BOY_TEMPLATE";

            /// <summary>
            /// Fields on the header table
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// User fields are addressed with a U_ prefix, for example "U_BOY_NAME".
                /// </summary>
                public const string Name = "BOY_NAME";
                public const string Comments = "BOY_COMM";
                public const string FormType = "BOY_TYPE";
            }
        }

        /// <summary>
        /// Line table in the database.
        /// </summary>
        public struct TemplateLines
        {
            /// <summary>
            /// Collection reads this table's BOY_UID field size, which limits the item uid length.
            /// </summary>
            public const string Uid = "BOY_TEMPLATE_LINES";

            /// <summary>
            /// Fields on the line table.
            /// </summary>
            public struct Fields
            {
                public const string ItemUid = "BOY_UID";
                public const string ItemDescription = "BOY_DESC";
                /// <summary>
                /// Values are read and written through ItemValueEx only.
                /// </summary>
                [System.Obsolete("Use EX version instead")] public const string ItemValue = "BOY_VAL";
                public const string ItemValueEx = "BOY_VALEX";
                public const string ItemType = "BOY_TYPE";
                public const string Panelevel = "BOY_PANE";
                /// <summary>
                /// Holds the header Code. Delete and the join rely on this link.
                /// </summary>
                public const string ForignKey = "BOY_FK";
            }
        }
    }
}
