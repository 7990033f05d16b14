using System.IO;

namespace AddAndEditMenus
{
    /// <summary>
    /// Unique ids of the add-on's own menu entries. They must not clash with other menu uids in the
    /// client.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        ///Add and edit menus
        /// </summary>
        public const string AddAndEditMenus = "BOY_60_AAEM";

        /// <summary>
        ///Add and edit menus (right click)
        /// </summary>
        public const string AddAndEditMenusRightClick = "BOY_60_AAEMRC";
    }

    /// <summary>
    /// Names of the user tables and fields, without their prefixes. Callers add "@" to a table name
    /// and "U_" to a field name.
    /// </summary>
    public struct Tables
    {
        public struct AddNewMenus
        {
            /// <summary>
            /// Add New Menus
            /// </summary>
            public const string Uid = "BOY_60_ANM";

            #region Struct

            /// <summary>
            /// Each name is unique within its table. The same name in two tables, such as the
            /// shared category field, is allowed.
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Active
                /// </summary>
                public const string Active = "BOY_60_AC";

                /// <summary>
                /// Menu UID
                /// </summary>
                public const string MenuUid = "BOY_60_MU";

                /// <summary>
                /// New Title
                /// </summary>
                public const string Title = "BOY_60_T";

                /// <summary>
                /// Parent Menu UID
                /// </summary>
                public const string ParentMenuUid = "BOY_60_PMU";

                /// <summary>
                /// Position
                /// </summary>
                public const string Position = "BOY_60_P";

                /// <summary>
                /// Users
                /// </summary>
                public const string Users = "BOY_60_U";

                /// <summary>
                /// User Settings
                /// </summary>
                public const string UserSettings = "BOY_60_US";

                /// <summary>
                /// Function
                /// </summary>
                public const string Function = "BOY_60_F";

                /// <summary>
                /// Image Path
                /// </summary>
                public const string ImagePath = "BOY_60_IP";
                
                /// <summary>
                /// Category
                /// </summary>
                public const string Category = "BOY_60_CAT";
            }

            #endregion
        }

        public struct EditExistingMenus
        {
            /// <summary>
            /// Edit Existing Menus
            /// </summary>
            public const string Uid = "BOY_60_EEM";

            #region Struct

            /// <summary>
            /// MenuUid uses a different name here than in AddNewMenus, although both tables share
            /// the same category name. OriginalTitle is not exported or imported by the XML
            /// controller.
            /// </summary>
            public struct Fields
            {
                /// <summary>
                /// Menu UID
                /// </summary>
                public const string MenuUid = "BOY_60_MU2";

                /// <summary>
                /// Originial Title
                /// </summary>
                public const string OriginalTitle = "BOY_60_OT";

                /// <summary>
                /// New Title
                /// </summary>
                public const string NewTitle = "BOY_60_NT";
                
                /// <summary>
                /// Category
                /// </summary>
                public const string Category = "BOY_60_CAT";
            }

            #endregion
        }
    }
}
