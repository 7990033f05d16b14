/*
 * Applies sales-tab settings to an Items object. The sales unit, packaging unit and four sales
 * factors are written only when their Change flag is true. The sales VAT group is skipped when it
 * is exactly "X". Each method sets one field, and nothing here saves the item.
 */
using SAPbobsCOM;
using MasterDataManager.ItemMasterDataManager.Model;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterSales
    {
        private readonly ItemManagerSettingsSales _sales;

        public ItemOptionSetterSales(ItemManagerSettingsSales sales)
        {
            _sales = sales;
        }

        internal void SetUoM(Items item)
        {
            if (_sales.UoMChange)
            {
                item.SalesUnit = _sales.UoM;
            }
        }

        internal void SetPackingUoM(Items item)
        {
            if (_sales.PackingUoMChange)
            {
                item.SalesPackagingUnit = _sales.PackingUoM;
            }
        }

        internal void SetTaxGroup(Items item)
        {
            // This is an ordinal, case-sensitive check, so any other text, including a lowercase
            // "x", is written to SalesVATGroup.
            if (_sales.TaxGroup != "X")
            {
                item.SalesVATGroup = _sales.TaxGroup;
            }
        }

        internal void SetFactor1(Items item)
        {
            if (_sales.Factor1Change)
            {
                item.SalesFactor1 = _sales.Factor1;
            }
        }

        internal void SetFactor2(Items item)
        {
            if (_sales.Factor2Change)
            {
                item.SalesFactor2 = _sales.Factor2;
            }
        }

        internal void SetFactor3(Items item)
        {
            if (_sales.Factor3Change)
            {
                item.SalesFactor3 = _sales.Factor3;
            }
        }

        internal void SetFactor4(Items item)
        {
            if (_sales.Factor4Change)
            {
                item.SalesFactor4 = _sales.Factor4;
            }
        }
    }
}
