/*
 * Maps a row of the user table @BOY_B1UP_CONFIG onto an object through B1Table and B1Field
 * attributes. It holds one on/off flag per module, the stored version text, a refresh interval,
 * the automatic-update user list and its settings, and extra superusers. GetVersionObject turns
 * the stored text into a System.Version with a fallback, and HasActiveModules tells whether any
 * module flag is set.
 */
using Shared.Model;

namespace Config.Model
{
    [SBO.B1Table("@BOY_B1UP_CONFIG")]
    public class Configuration : SBO.IB1Object
    {
        /// <summary>
        /// Fallback used when the stored version is empty or cannot be parsed.
        /// </summary>
        private const string AssumedDefaultVersion = "1.0.0.0";

        [SBO.B1Field(@"Code")]
        public string Code { get; private set; }

        [SBO.B1Field(@"U_BOY_READONLY")]
        public bool UseMakeItemsReadOnly { get; private set; }
        [SBO.B1Field(@"U_BOY_RCMC")]
        public bool UseRightClickMenuCreator { get; private set; }
        [SBO.B1Field(@"U_BOY_B1DM")]
        public bool UseB1DocumentManager { get; private set; }
        [SBO.B1Field(@"U_BOY_MDM")]
        public bool UseMasterDataManager { get; private set; }
        [SBO.B1Field(@"U_BOY_B1BUDGET")]
        public bool UseB1Budget { get; private set; }
        [SBO.B1Field(@"U_BOY_B1PRINT")]
        public bool UseB1PrintAndDelivery { get; private set; }
        [SBO.B1Field(@"U_BOY_B1CHIMP")]
        public bool UseB1MailChimp { get; private set; }
        [SBO.B1Field(@"U_BOY_B1TT")]
        public bool UseB1TimeTask { get; private set; }
        [SBO.B1Field(@"U_BOY_B1UPVER")]
        public string Version { get; private set; }
        [SBO.B1Field(@"U_BOY_WHBR")]
        public bool WizardHaveBeenRun { get; private set; }
        [SBO.B1Field(@"U_BOY_FB")]
        public bool UseFunctionButtons { get; private set; }
        [SBO.B1Field(@"U_BOY_MAN")]
        public bool UseMandatoryFields { get; private set; }
        [SBO.B1Field(@"U_BOY_IPT")]
        public bool UseItemPlacementTool { get; private set; }
        [SBO.B1Field(@"U_BOY_VEK")]
        public bool UseExchangeRates { get; private set; }
        [SBO.B1Field(@"U_BOY_DEF")]
        public bool UseDefaultData { get; private set; }
        [SBO.B1Field(@"U_BOY_TOOL")]
        public bool UseToolbox { get; private set; }
        [SBO.B1Field(@"U_BOY_ABON")]
        public bool UseRecurringInvoice { get; private set; }
        [SBO.B1Field(@"U_BOY_LETT")]
        public bool UseLettermerge { get; private set; }
        [SBO.B1Field(@"U_BOY_TEMP")]
        public bool UseTemplateSystem { get; private set; }
        [SBO.B1Field(@"U_BOY_PLIE")]
        public bool UsePldExtensions { get; private set; }
        [SBO.B1Field(@"U_BOY_QC")]
        public bool UseQuickCreate { get; private set; }
        [SBO.B1Field(@"U_BOY_REF")]
        public int RefreshInterval { get; private set; }
        [SBO.B1Field(@"U_BOY_BVAL")]
        public bool UseB1ValidationSystem { get; private set; }
        [SBO.B1Field(@"U_BOY_TABCTRL")]
        public bool UseTabControl { get; private set; }
        [SBO.B1Field(@"U_BOY_AAEM")]
        public bool UseAddAndEditMenus { get; private set; }
        [SBO.B1Field(@"U_BOY_B1DASH")]
        public bool UseB1Dashboard { get; private set; }
        [SBO.B1Field(@"U_BOY_B1SE")]
        public bool UseB1Search { get; private set; }
        /// <summary>
        /// AutomaticUpdateController treats an empty value here as no user getting update notices.
        /// </summary>
        [SBO.B1Field(@"U_BOY_AUU")]
        public string AutomaticUpdateUsers { get; private set; }
        [SBO.B1Field(@"U_BOY_AUUS")]
        public Shared.Model.UserSetting AutomaticUpdateUserSettings { get; private set; }
        /// <summary>
        /// This and LegacyCockpitSupport are the only properties with public setters; the rest are
        /// set only within the class.
        /// </summary>
        [SBO.B1Field(@"U_BOY_SUPERUSER")]
        public string AdditionalSuperUsers { get; set; }
        [SBO.B1Field(@"U_BOY_LEGCOCK")]
        public bool LegacyCockpitSupport { get; set; }

        /// <summary>
        /// Starts from the default and replaces it only when the stored text parses.
        /// </summary>
        public System.Version GetVersionObject()
        {
            System.Version result = new System.Version(AssumedDefaultVersion);

            // Only the empty string is skipped silently; a null value reaches the constructor,
            // which throws, so it ends in a logged error and the default.
            if (Version != string.Empty)
            {
                try
                {
                    // For example "3.2.1" parses to 3.2.1, while "abc" throws a FormatException,
                    // which is logged and leaves 1.0.0.0.
                    result = new System.Version(Version);
                }
                catch (System.Exception ex)
                {
                    SBO.Logging.Log.WriteDefaultLogEntry("Error getting version from database. Assuming version 1.0.0.0 (" + ex.Message + ")", SBO.Logging.LogEntryType.Error);
                }
            }
            return result;
        }

        public bool HasActiveModules()
        {
            // Checks all 24 module flags, stopping at the first true one; WizardHaveBeenRun and
            // LegacyCockpitSupport are not module flags and do not count.
            return UseAddAndEditMenus || UseB1Budget || UseB1DocumentManager || UseB1PrintAndDelivery ||
                   UseB1Search || UseB1ValidationSystem || UseDefaultData || UseExchangeRates ||
                   UseFunctionButtons || UseItemPlacementTool || UseLettermerge || UseMandatoryFields ||
                   UseMasterDataManager || UsePldExtensions || UseQuickCreate || UseRecurringInvoice ||
                   UseTabControl || UseTemplateSystem || UseB1MailChimp || UseB1TimeTask ||
                   UseToolbox || UseRightClickMenuCreator || UseMakeItemsReadOnly || UseB1Dashboard;
        }
    }
}
