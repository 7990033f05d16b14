/*
 * Bundles every section of one batch's item settings with the transaction switch;
 * ItemManagerController and ItemOptionSetter both receive it. All sections are fixed at
 * construction except Intrastat, which has a public setter and can be swapped afterwards.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettings
    {
        public ItemManagerSettings(ItemManagerSettingsHeader header, ItemManagerSettingsGeneral general, ItemManagerSettingsPurchase purchase, ItemManagerSettingsSales sales, ItemManagerSettingsInventory inventory, ItemManagerSettingsPlanning planning, ManagerSettingsProperties properties, ItemManagerSettingsIntrastat intrastat, ManagerSettingsUdf udfs, SettingsAdvanced advanced, bool useTransActions)
        {
            // UseTransActions decides whether ItemManagerController wraps the whole batch in one
            // transaction and rolls all of it back when an entry fails.
            UseTransActions = useTransActions;
            Udfs = udfs;
            Advanced = advanced;
            Purchase = purchase;
            General = general;
            Header = header;
            Sales = sales;
            Inventory = inventory;
            Planning = planning;
            Properties = properties;
            Intrastat = intrastat;
        }

        public ItemManagerSettingsPurchase Purchase { get; private set; }
        public ItemManagerSettingsSales Sales { get; private set; }
        public ItemManagerSettingsGeneral General { get; private set; }
        public ItemManagerSettingsHeader Header { get; private set; }
        public ItemManagerSettingsInventory Inventory { get; private set; }
        public ItemManagerSettingsPlanning Planning { get; private set; }
        public SettingsAdvanced Advanced { get; private set; }
        public ManagerSettingsUdf Udfs { get; private set; }
        public ManagerSettingsProperties Properties { get; private set; }
        /// <summary>
        /// Unlike the other sections, this one can be replaced after construction.
        /// </summary>
        public ItemManagerSettingsIntrastat Intrastat { get; set; }
        public bool UseTransActions { get; private set; }
    }
}
