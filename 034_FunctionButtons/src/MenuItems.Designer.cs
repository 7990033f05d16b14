namespace FunctionButtons
{
    /// <summary>The menu items.</summary>
    public struct MenuItems
    {
        #region Constants
        /// <summary>The configuration.</summary>
        public const string Configuration = "BOY_BUTTONS_CONFIG";

        public const string AddButtons = "BOY_BUTTONS_ADD";

        public const string GoToButtonUniversalFunction = "BOY_BUTTONS_GT_UF";

        public const string GoToButtonMultiButton = "BOY_BUTTONS_GT_MB";

        public const string ExportAll = "BOY_BUTTONS_EXALL";
        #endregion
    }
}
