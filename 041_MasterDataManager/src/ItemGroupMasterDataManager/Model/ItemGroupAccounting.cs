/*
 * Wraps the accounting-tab rows that ItemGroupUpdater iterates, applying only those whose Change
 * flag is set.
 */
using System.Collections.Generic;

namespace MasterDataManager.ItemGroupMasterDataManager.Model
{
    public class ItemGroupAccounting
    {
        public List<AccountingEntry> AccountenEntries { get; set; }

        public ItemGroupAccounting(List<AccountingEntry> accountenEntries)
        {
            AccountenEntries = accountenEntries;
        }
    }
}
