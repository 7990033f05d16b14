/*
 * Applies purchasing-tab settings to an Items object, one field per method. The customs group is
 * skipped at -999 and the tax group at the exact string "X". Packaging unit, purchase unit,
 * preferred vendor and the four purchase factors are written only when their Change flag is true.
 * Each method touches only its own field and nothing here saves the item, so the call order does
 * not change the result.
 */
using SAPbobsCOM;
using MasterDataManager.ItemMasterDataManager.Model;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterPurchase
    {
        private readonly ItemManagerSettingsPurchase _purchase;

        public ItemOptionSetterPurchase(ItemManagerSettingsPurchase purchase)
        {
            _purchase = purchase;
        }

        internal void SetCustomsGroup(Items item)
        {
            if (_purchase.CustomsGroup != -999)
            {
                // Unlike the enum-backed setters elsewhere, this integer is assigned as it is,
                // with no cast.
                item.CustomsGroupCode = _purchase.CustomsGroup;
            }
        }

        internal void SetTaxGroup(Items item)
        {
            if (_purchase.TaxGroup != "X")
            {
                item.PurchaseVATGroup = _purchase.TaxGroup;
            }
        }

        internal void SetPackingUoM(Items item)
        {
            if (_purchase.PackingUoMChange)
            {
                item.PurchasePackagingUnit = _purchase.PackingUoM;
            }
        }

        internal void SetUoM(Items item)
        {
            if (_purchase.UoMChange)
            {
                item.PurchaseUnit = _purchase.UoM;
            }
        }

        internal void SetPreferredVendor(Items item)
        {
            if (_purchase.PreferredVendorChange)
            {
                item.Mainsupplier = _purchase.PreferredVendor;
            }
        }

        internal void SetFactor1(Items item)
        {
            // Each factor has its own flag, so setting only Factor1Change leaves PurchaseFactor2
            // to PurchaseFactor4 untouched.
            if (_purchase.Factor1Change)
            {
                item.PurchaseFactor1 = _purchase.Factor1;
            }
        }

        internal void SetFactor2(Items item)
        {
            if (_purchase.Factor2Change)
            {
                item.PurchaseFactor2 = _purchase.Factor2;
            }
        }

        internal void SetFactor3(Items item)
        {
            if (_purchase.Factor3Change)
            {
                item.PurchaseFactor3 = _purchase.Factor3;
            }
        }

        internal void SetFactor4(Items item)
        {
            if (_purchase.Factor4Change)
            {
                item.PurchaseFactor4 = _purchase.Factor4;
            }
        }
    }
}
