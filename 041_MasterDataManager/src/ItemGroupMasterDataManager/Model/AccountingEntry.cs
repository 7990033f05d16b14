/*
 * Holds one row of the accounting tab: whether to change it, the option shown, the account code to
 * write, and the IItemGroups property name that ItemGroupUpdater sets by reflection. The B1Data
 * attributes bind the class and its properties to form data source names.
 */
using SBO;

namespace MasterDataManager.ItemGroupMasterDataManager.Model
{
    [B1Data("BOY_A_DT1")]
    public class AccountingEntry : IB1Object
    {
        [B1DataColumn("BOY_A_DT1B")]
        public bool Change { get; set; }

        [B1DataColumn("BOY_A_DT1A")]
        public string AccountOptionToSet { get; set; }
        
        [B1DataColumn("BOY_A_DT1C")]
        public string AccountCode { get; set; }
        
        [B1DataColumn("BOY_A_DT1D")]
        public string Property { get; set; }

        public AccountingEntry()
        {
        }

        public AccountingEntry(bool change, string accountOptionToSet, string accountCode, string property)
        {
            Change = change;
            AccountOptionToSet = accountOptionToSet;
            AccountCode = accountCode;
            Property = property;
        }
    }
}
