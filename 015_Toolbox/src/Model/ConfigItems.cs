/*
 * Holds the item master settings stored in the shared @BOY_TOOLBOX_CONFIG row and embedded by
 * Config as a sub-object. They are seven switches plus an item SQL text.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigItems : IB1Object
    {
        /// <summary>
        /// UseGoToNew, UseGoToNewCtrlTrigger, UseAutoCodes and UseHideFromList share names with the
        /// business partner settings but bind to their own columns. Item and business partner
        /// behaviour are therefore switched separately.
        /// </summary>
        [B1Field("U_BOY_GTA")]
        public bool UseGoToNew { get; internal set; }

        [B1Field("U_BOY_GTAC")]
        public bool UseGoToNewCtrlTrigger { get; internal set; }

        [B1Field("U_BOY_AART")]
        public bool UseAutoCodes { get; internal set; }

        [B1Field("U_BOY_STP")]
        public bool UseSaleToPurchaseDimensions { get; internal set; }

        [B1Field("U_BOY_SIDI")]
        public bool UseStartInDescription { get; internal set; }

        [B1Field("U_BOY_HIDI")]
        public bool UseHideFromList { get; internal set; }

        /// <summary>
        /// ItemSql and ShowOpenRelatedEntries have public setters; the other properties here can be
        /// set only within the assembly.
        /// </summary>
        [B1Field("U_BOY_SIM")]
        public string ItemSql { get; set; }

        [B1Field("U_BOY_ITSORE")]
        public bool ShowOpenRelatedEntries { get; set; }

        public ConfigItems(bool useGoToNew, bool useGoToNewCtrlTrigger, bool useAutoCodes, bool useSaleToPurchaseDimensions, bool useStartInDescription, bool useHideFromListItem, string itemSql, bool showOpenRelatedEntries)
        {
            UseGoToNew = useGoToNew;
            UseGoToNewCtrlTrigger = useGoToNewCtrlTrigger;
            UseAutoCodes = useAutoCodes;
            UseSaleToPurchaseDimensions = useSaleToPurchaseDimensions;
            UseStartInDescription = useStartInDescription;
            UseHideFromList = useHideFromListItem;
            ItemSql = itemSql;
            ShowOpenRelatedEntries = showOpenRelatedEntries;
        }

        public ConfigItems()
        {
        }
    }
}
