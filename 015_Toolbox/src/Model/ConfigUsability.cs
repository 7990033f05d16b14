/*
 * Holds the usability settings stored in the shared @BOY_TOOLBOX_CONFIG row and embedded by
 * Config. They are switches, two default folder strings and a ClosePreviousActivityKey option.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigUsability : IB1Object
    {
        [B1Field("U_BOY_UAE")]
        public bool UseAdvancedEditor { get; internal set; }

        [B1Field("U_BOY_UAKN")]
        public bool UseArrowKeyNavigationOnPrompts { get; internal set; }

        [B1Field("U_BOY_DMF")]
        public string DefaultMainmenuFolder { get; internal set; }

        [B1Field("U_BOY_DFF")]
        public string DefaultFormSettingsFolder { get; internal set; }

        [B1Field("U_BOY_UQE")]
        public bool UseQueryGeneratorEnhancer { get; internal set; }

        /// <summary>
        /// From here on the properties have public setters, while the ones above can be set only
        /// within the assembly.
        /// </summary>
        [B1Field("U_BOY_BLOCKUNDO")]
        public bool BlockUndo { get; set; }

        [B1Field("U_BOY_ELICENSE")]
        public bool EnhancedLicenseAdministation { get; set; }

        /// <summary>
        /// Bound to U_BOY_CLOSEPREV as a ClosePreviousActivityKey value; until assigned it holds
        /// that type's default value.
        /// </summary>
        [B1Field("U_BOY_CLOSEPREV")]
        public ClosePreviousActivityKey ClosePreviousActivityOption { get; set; }

        [B1Field("U_BOY_OPENFOL")]
        public bool KeepOpenFollowUpActivity { get; set; }

        [B1Field("U_BOY_NUMATTACH")]
        public bool ShowNumberOfAttachments { get; set; }

        [B1Field("U_BOY_DISDOCADD")]
        public bool DisableDocumentAddressFields { get; set; }

        [B1Field("U_BOY_USEHELPSYSTEM")]
        public bool UseHelpInformation { get; set; }

        /// <summary>
        /// Sets only the two folders and three switches. BlockUndo, EnhancedLicenseAdministation,
        /// KeepOpenFollowUpActivity, ShowNumberOfAttachments, DisableDocumentAddressFields,
        /// UseHelpInformation and ClosePreviousActivityOption keep their defaults and must be
        /// assigned afterwards.
        /// </summary>
        public ConfigUsability(string defaultMainmenuFolder, string defaultFormSettingsFolder, bool useQueryGeneratorEnhancer, bool useAdvancedEditor, bool useArrowKeyNavigationOnPrompts)
        {
            DefaultMainmenuFolder = defaultMainmenuFolder;
            DefaultFormSettingsFolder = defaultFormSettingsFolder;
            UseQueryGeneratorEnhancer = useQueryGeneratorEnhancer;
            UseAdvancedEditor = useAdvancedEditor;
            UseArrowKeyNavigationOnPrompts = useArrowKeyNavigationOnPrompts;
        }

        public ConfigUsability()
        {
        }
    }
}
