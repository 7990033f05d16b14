/*
 * Holds the header choices for a batch as integers, which ItemOptionSetterHeader reads with -999
 * meaning leave the field unchanged. The yes/no and item-type values are cast directly, so they
 * must be numeric values of the matching DI enums; ItemGroup is written as a group code.
 */
namespace MasterDataManager.ItemMasterDataManager.Model
{
    public class ItemManagerSettingsHeader
    {
        #region Public Properties

        public ItemManagerSettingsHeader(int inventoryItem, int salesItem, int purchaseItem, int fixedAsset, int itemType, int itemGroup)
        {
            InventoryItem = inventoryItem;
            SalesItem = salesItem;
            PurchaseItem = purchaseItem;
            FixedAsset = fixedAsset;
            ItemType = itemType;
            ItemGroup = itemGroup;
        }

        public int InventoryItem { get; private set; }
        public int SalesItem { get; private set; }
        public int PurchaseItem { get; private set; }
        public int FixedAsset { get; private set; }
        public int ItemType { get; private set; }
        public int ItemGroup { get; private set; }

        #endregion
    }
}
