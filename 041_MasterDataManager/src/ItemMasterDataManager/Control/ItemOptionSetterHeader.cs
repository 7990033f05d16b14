/*
 * Writes an item's header flags and classification, skipping each one whose setting is -999.
 * Yes/no flags and item type are cast from the stored integer to their DI enums, while the group
 * code is written as a plain number.
 */
using MasterDataManager.ItemMasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterHeader
    {
        readonly ItemManagerSettingsHeader _header;

        public ItemOptionSetterHeader(ItemManagerSettingsHeader header)
        {
            _header = header;
        }

        internal void SetFixedAsset(Items item)
        {
            if (_header.FixedAsset != -999)
            {
                // FixedAsset is written to the item's AssetItem field.
                item.AssetItem = (BoYesNoEnum)_header.FixedAsset;
            }
        }

        internal void SetInventoryItem(Items item)
        {
            if (_header.InventoryItem != -999)
            {
                item.InventoryItem = (BoYesNoEnum)_header.InventoryItem;
            }
        }

        internal void SetSalesItem(Items item)
        {
            if (_header.SalesItem != -999)
            {
                item.SalesItem = (BoYesNoEnum)_header.SalesItem;
            }
        }

        internal void SetPurchaseItem(Items item)
        {
            if (_header.PurchaseItem != -999)
            {
                item.PurchaseItem = (BoYesNoEnum)_header.PurchaseItem;
            }
        }

        internal void SetItemGroup(Items item)
        {
            if (_header.ItemGroup != -999)
            {
                // The group code needs no cast, so 100 is written as 100; only -999 means no
                // change.
                item.ItemsGroupCode = _header.ItemGroup;
            }
        }

        internal void SetItemType(Items item)
        {
            if (_header.ItemType != -999)
            {
                item.ItemType = (ItemTypeEnum)_header.ItemType;
            }
        }
    }
}
