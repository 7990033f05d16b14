/*
 * Groups form types into module categories, numbered 1 through 13, with Other as the catch-all for
 * uncategorised form types.
 */
using MasterDataManager.LRF;

namespace MasterDataManager.FormSettingManager.Model
{
    public enum FormTypeCategory
    {
        Administration = 1,
        Financials = 2,
        SalesOpportunities = 3,
        SalesAr =4,
        PurchasingAp = 5,
        BusinessPartners = 6,
        Banking = 7,
        Inventory = 8,
        Production= 9,
        Mrp = 10,
        Service = 11,
        HumanResources = 12,
        Other = 13
    }
}
