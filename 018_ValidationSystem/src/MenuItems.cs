/*
 * Gathers the menu unique IDs used by the validation add-on as string constants, so code that
 * creates or compares menu UIDs shares one value per name.
 */
namespace ValidationSystem
{
    /// <summary>
    /// Used only as a container for constants; it holds no instance data.
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// The same string as Tables.Configuration.Uid and Udo.Configuration, but kept as a
        /// separate constant, so changing one value does not change the others.
        /// </summary>
        public const string Configuration = "BOY_40_CONFIG";
        public const string ExportAll = "BOY_40_EXALL";
        public const string AddNewB1Validation = "BOY_40_ADD_NEW_VAL";
        public const string EditB1Validations = "BOY_40_EDIT_VAL";
        public const string WhenThisItemSelectsANewValue = "BOY_40_WTISANV";
        public const string WhenThisItemSelectsANewValueBeforeSap = "BOY_40_WTISANVB";
        public const string WhenThisItemIsPressed = "BOY_40_WTIIP";
        public const string WhenThisItemIsPressedBeforeSap = "BOY_40_WTIIPBS";
        public const string WhenThisItemIsValidated = "BOY_40_WTIIV";
        public const string WhenThisWindowOpens = "BOY_40_WTWO";
        public const string WhenThisWindowIsAboutToClose = "BOY_40_WTWC";
        /// <summary>
        /// Menu UIDs have to be distinct, so this entry adds "2" to stay apart from
        /// WhenThisWindowIsAboutToClose's "BOY_40_WTWC".
        /// </summary>
        public const string WhenThisWindowIsClosed = "BOY_40_WTWC2";
        public const string WhenThisWindowAddsData = "BOY_40_WTWAD";
        public const string WhenThisWindowUpdateData = "BOY_40_WTWUD";
        public const string WhenThisWindowDeleteData = "BOY_40_WTWDD";
        public const string WhenDataIsLoadedIntoThisWindow = "BOY_40_WDILITW";
        public const string WhenAMenuItemIsPressedFromThisWindow = "BOY_40_WAMIIPFTW";
        public const string WhenThisItemsLinkedButtonIsPressed = "BOY_40_WTILBIP";
        public const string WhenThisItemsPickerIsPressed = "BOY_40_WTIPIS";
        public const string OtherEvent = "BOY_40_OE";
        public const string HanaConvertionTool = "BOY_40_MSSQLTOHANA";
        public const string WhenThisItemGetFocus = "BOY_40_WTIGF";
        public const string WhenThisItemLoseFocus = "BOY_40_WTILF";
        public const string WhenThisWindowIsResized = "BOY_40_WTWIR";
        public const string WhenThisItemIsDoubleClicked = "BOY_40_WTIIDC";
        public const string ForceLoadOfUserControls = "BOY_40_FORCEUC";     
    }
}
