using SBO.QuariFen;

namespace RightClickMenuCreator
{
    /// <summary>
    /// Menu item IDs of this add-on. The values identify the menus, so each must stay unique and
    /// unchanged.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Menu Item Id for showing Configurations
        /// </summary>
        public const string RightClickMenuConfiguration = "BOY_I7_RCMCCONFIG";
        /// <summary>
        /// Menu Item Id for adding menues
        /// </summary>
        public const string AddRightClickMenuConfiguration = "BOY_I7_ADDMENUES";

        /// <summary>
        /// Button to force a reload of custom user controls
        /// </summary>
        public const string ForceLoadOfUserControls = "BOY_I7_FORCEUC";

        /// <summary>
        /// Button to force a writeback of custom user control data back into the settings
        /// </summary>
        public const string ForceWriteBackOfUserControls = "BOY_I7_FORCEUCBACK";
    }
}
