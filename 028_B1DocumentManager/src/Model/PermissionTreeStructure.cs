
namespace B1DocumentManager.Model
{
    /// <summary>
    /// Defines the permission tree structure used within the add-on.
    /// </summary>
    public struct PermissionTreeStructure
    {
        /// <summary>
        /// Root node of the permission structure.
        /// </summary>
        public struct B1DocumentManager
        {
            /// <summary>
            /// Line item identifier for the permission tree.
            /// </summary>
            public const string Uid = "BOY_95_B1DM";

            /// <summary>
            /// Sub items which are defined under the root node.
            /// </summary>
            // ReSharper disable InconsistentNaming
            public struct Sub
            {
                /// <summary>
                /// Search folder permission.
                /// </summary>
                public const string Search = "BOY_95_S";

                /// <summary>
                /// Attach file permission.
                /// </summary>
                public const string Attach = "BOY_95_ATT";

                /// <summary>
                /// Attach from template file permission
                /// </summary>
                public const string AttachTemplate = "BOY_95_ATT_T";
              
                /// <summary>
                /// Folder configuration permission.
                /// </summary>
                public const string FolderConfiguration = "BOY_95_CONF";

                /// <summary>
                /// Default configuration permission.
                /// </summary>
                public const string DefaultsConfiguration = "BOY_95_DCONF";

                /// <summary>
                /// Keyword configuration permission.
                /// </summary>
                public const string KeywordConfiguration = "BOY_95_KEY";

                /// <summary>
                /// Category configuration permission
                /// </summary>
                public const string CategoryConfiguration = "BOY_95_CC";
            }
            // ReSharper restore InconsistentNaming
        }
    }
}
