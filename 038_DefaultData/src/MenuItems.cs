/*
 * Groups three menu identifier strings as constants, one equal to the configuration table Uid.
 */
namespace DefaultData {
    public struct MenuItems {
        public const string Config = "BOY_DEFAULT_CONFIG";
        public const string ConfigBpRightClick = "BOY_DEFAULT_CONFIG_BP";
        public const string ConfigItemRightClick = "BOY_DEFAULT_CONFIG_ITM";
    }
}
