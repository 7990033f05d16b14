/*
 * Copies inventory-tab settings onto an SAP Business One Items object, one field per method. Each
 * write is guarded, so a setting left untouched keeps the item's current value. Enum-backed
 * settings are skipped when they equal -999; otherwise they are cast straight to the SDK enum. The
 * other settings are written only when their matching Change flag is true. The methods only assign
 * properties on the item passed in and do not call Add or Update, and none depends on another.
 */
using SAPbobsCOM;
using MasterDataManager.ItemMasterDataManager.Model;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterInventory
    {
        /// <summary>
        /// Holds the chosen settings and is read by every method. It is readonly, so it cannot be
        /// replaced after construction.
        /// </summary>
        private readonly ItemManagerSettingsInventory _inventory;

        public ItemOptionSetterInventory(ItemManagerSettingsInventory inventory)
        {
            _inventory = inventory;
        }

        internal void SetGlAccountBy(Items item)
        {
            // At -999 GLMethod is left as it is. Any other integer is cast with no range check, so
            // it must match a BoGLMethods value.
            if (_inventory.SetGlAccountBy != -999)
            {
                item.GLMethod = (BoGLMethods)_inventory.SetGlAccountBy;
            }
        }

        internal void SetValuationMethod(Items item)
        {
            if (_inventory.ValuationMethod != -999)
            {
                item.CostAccountingMethod = (BoInventorySystem)_inventory.ValuationMethod;
            }
        }

        internal void SetManageInventoryByWh(Items item)
        {
            if (_inventory.ManageInventoryByWh != -999)
            {
                item.ManageStockByWarehouse = (BoYesNoEnum)_inventory.ManageInventoryByWh;    
            }
        }

        internal void SetDefaultWhChange(Items item)
        {
            if (_inventory.DefaultWhChange)
            {
                item.DefaultWarehouse = _inventory.DefaultWh;    
            }
        }

        internal void SetUoM(Items item)
        {
            if (_inventory.UoMChange)
            {
                item.InventoryUOM = _inventory.UoM;
            }
        }

        internal void SetRequired(Items item)
        {
            if (_inventory.RequiredChange)
            {
                item.DesiredInventory = _inventory.Required;
            }
        }

        internal void SetMaximum(Items item)
        {
            if (_inventory.MaximumChange)
            {
                item.MaxInventory = _inventory.Maximum;
            }
        }

        internal void SetMinimum(Items item)
        {
            if (_inventory.MinimumChange)
            {
                item.MinInventory = _inventory.Minimum;
            }
        }
    }
}
