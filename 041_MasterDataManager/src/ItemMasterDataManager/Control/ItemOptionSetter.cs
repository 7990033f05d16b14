/*
 * Copies one batch's settings onto a loaded item master object, section by section. The
 * constructor splits the settings into one setter per area. SetData then calls every setter method
 * on the same item in a fixed sequence: header flags, general, purchase, sales, inventory,
 * planning, Intrastat, properties, advanced, and user-defined fields last. Each section setter
 * decides for itself whether its value is a change or should be left alone. SetData only changes
 * the in-memory object; saving it is left to the caller's Update.
 */
using MasterDataManager.ItemMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using SAPbobsCOM;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetter
    {
        /// <summary>
        /// Each field holds the setter for one settings section. They are created once and never
        /// replaced, so one instance carries one batch's settings for every item it is given.
        /// </summary>
        readonly ItemOptionSetterGeneral _general;
        readonly ItemOptionSetterHeader _header;
        readonly ItemOptionSetterPurchase _purchase;
        readonly ItemOptionSetterSales _sales;
        readonly ItemOptionSetterInventory _inventory;
        readonly ItemOptionSetterPlanning _planning;
        readonly ItemOptionSetterProperties _properties;
        readonly ItemOptionSetterIntrastat _intrastat;
        readonly ItemOptionSetterUdf _udf;
        readonly SetterAdvanced _advanced;

        public ItemOptionSetter(ItemManagerSettings settings)
        {
            _general = new ItemOptionSetterGeneral(settings.General);
            _header = new ItemOptionSetterHeader(settings.Header);
            _purchase = new ItemOptionSetterPurchase(settings.Purchase);
            _sales = new ItemOptionSetterSales(settings.Sales);
            _inventory = new ItemOptionSetterInventory(settings.Inventory);
            _planning = new ItemOptionSetterPlanning(settings.Planning);
            _properties = new ItemOptionSetterProperties(settings.Properties);
            _intrastat = new ItemOptionSetterIntrastat(settings.Intrastat);
            _udf = new ItemOptionSetterUdf(settings.Udfs);
            _advanced = new SetterAdvanced(settings.Advanced);
        }

        /// <summary>
        /// Writes every configured value into the item without saving it. Calling it twice on one
        /// item repeats the same assignments.
        /// </summary>
        public void SetData(Items item)
        {
            // Header flags such as inventory, sales and purchase item are assigned first, before
            // the area values that follow.
            _header.SetFixedAsset(item);
            _header.SetInventoryItem(item);
            _header.SetItemGroup(item);
            _header.SetItemType(item);
            _header.SetPurchaseItem(item);
            _header.SetSalesItem(item);
            
            _general.SetIssueMethod(item);
            _general.SetManufacturer(item);
            _general.SetPhantomItem(item);
            _general.SetShippingType(item);
            _general.SetActiveInactive(item);
            
            _purchase.SetCustomsGroup(item);
            _purchase.SetPackingUoM(item);
            _purchase.SetPreferredVendor(item);
            _purchase.SetTaxGroup(item);
            _purchase.SetUoM(item);
            _purchase.SetFactor1(item);
            _purchase.SetFactor2(item);
            _purchase.SetFactor3(item);
            _purchase.SetFactor4(item);
            
            _sales.SetPackingUoM(item);
            _sales.SetTaxGroup(item);
            _sales.SetUoM(item);
            _sales.SetFactor1(item);
            _sales.SetFactor2(item);
            _sales.SetFactor3(item);
            _sales.SetFactor4(item);
            
            _inventory.SetDefaultWhChange(item);
            _inventory.SetGlAccountBy(item);
            _inventory.SetManageInventoryByWh(item);
            _inventory.SetMaximum(item);
            _inventory.SetMinimum(item);
            _inventory.SetRequired(item);
            _inventory.SetUoM(item);
            _inventory.SetValuationMethod(item);
            
            _planning.SetLeadTime(item);
            _planning.SetMinimumOrderQty(item);
            _planning.SetOrderInterval(item);
            _planning.SetOrderMultiple(item);
            _planning.SetPlanningMethod(item);
            _planning.SetProcurementMethod(item);
            
            _intrastat.SetIntrastatRelevant(item);
            _intrastat.SetCommodityCode(item);
            _intrastat.SetSupplementaryUnit(item);
            _intrastat.SetFactorOfSupplementaryUnit(item);
            _intrastat.SetUseWeightInCalculation(item);
            _intrastat.SetImportRegionCountry(item);
            _intrastat.SetImportRegionState(item);
            _intrastat.SetImportNatureOfTransactions(item);
            _intrastat.SetImportStatisticalProcedure(item);
            _intrastat.SetExportRegionCountry(item);
            _intrastat.SetExportRegionState(item);
            _intrastat.SetExportNatureOfTransactions(item);
            _intrastat.SetExportStatisticalProcedure(item);
            _intrastat.SetCountryOfOrigin(item);
            
            // Properties come after all standard tab fields and before the advanced and
            // user-defined values.
            _properties.SetProperties(item);

            // The advanced setter receives the IItems interface type and the item code along with
            // the item itself.
            _advanced.SetAdvanced(item, typeof(IItems), item.ItemCode);
            // User-defined fields are written last, after every standard field.
            _udf.SetUdfs(item);
        }
    }
}
