/*
 * Provides the fixed choices for which kind of line collection a report loops over, keyed by short
 * numeric codes with translated captions, plus an "other" entry.
 */
using System.Collections.Generic;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public class LineLoopCommonLoopItemsController
    {
        /// <summary>
        /// Key of the "other" entry; it is internal so the rest of the assembly can test for it.
        /// </summary>
        internal const string KeyOther = "XX";

        public static Dictionary<string, string> GetAsValidValues()
        {
            return new Dictionary<string, string>
                   {
                       { "38", Translation.DocumentsItemlines },
                       { "39", Translation.DocumentsServicelines },
                       { "37", Translation.ProductionComponents },
                       { "13", Translation.InventoryGoodsIssueAndGoodsReceipt },
                       { "23", Translation.InventoryInventoryTransfer },
                       { "76", Translation.JournalEntryLines },
                       { KeyOther, Translation.Other },
                   };
        }
    }
}
