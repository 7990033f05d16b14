/*
 * Supplies the object types a schedule may target, as a map from each object type code string to
 * its translated display name.
 */
using System.Collections.Generic;
using SBO.QuariFen.LRF;

namespace MasterDataManager.DataManagerSchedules.Control
{
    public class ValidTypeController
    {
        /// <summary>
        /// A new dictionary is built on each call, so callers may change it freely. Its fourteen
        /// keys are the same codes that GetObjectName in MasterDataManagerSchedule switches on. For
        /// 15, 16 and 21, however, that method takes its text from Translation rather than
        /// SboTranslation, so the two captions can differ.
        /// </summary>
        public Dictionary<string, string> GetValidTypes()
        {
            return new Dictionary<string, string>()
                       {
                           { "2", SboTranslation.BusinessPartner },
                           { "4", SboTranslation.Item},
                           { "23", SboTranslation.SalesQuotation },
                           { "17", SboTranslation.SalesOrder },
                           { "15", SboTranslation.Delivery },
                           { "16", SboTranslation.Return },
                           { "13", SboTranslation.ArInvoice },
                           { "14", SboTranslation.ArCreditMemo },
                           {
                               "540000006",
                               SboTranslation.PurchaseQuotation
                           },
                           { "22", SboTranslation.PurchaseOrder },
                           { "20", SboTranslation.GoodsReceiptPo },
                           { "21", SboTranslation.GoodsReturn },
                           { "18", SboTranslation.ApInvoice },
                           { "19", SboTranslation.ApCreditMemo }
                       };
        }
    }
}
