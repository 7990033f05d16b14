/*
 * Maps one schedule record. Its header fields come from table @BOY_81_DMSH, exposed as the UDO
 * BOY_81_DMSCHE, and it has two child line lists: UDF lines from @BOY_81_DMSU and property lines
 * from @BOY_81_DMSP, each joined to the header by DocEntry. Apart from GetObjectName, which turns
 * the Type code into a display name, the class only carries data.
 */
using System.Collections.Generic;

using MasterDataManager.LRF;

using SBO.QuariFen.LRF;

using SBO.DI;

using SBO;

namespace MasterDataManager.DataManagerSchedules.Model
{
    [B1Table("@BOY_81_DMSH")]
    [B1Udo("BOY_81_DMSCHE")]
    public class MasterDataManagerSchedule : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; private set; }

        [B1Field("U_BOY_NAME")]
        public string Name { get; private set; }

        /// <summary>
        /// Holds an object type code as a string, such as "2" or "17", matching the keys of
        /// ValidTypeController.
        /// </summary>
        [B1Field("U_BOY_TYPE")]
        public string Type { get; private set; }

        [B1Field("U_BOY_ACT")]
        public bool Active { get; private set; }

        [B1Field("U_BOY_CONID")]
        public string ConfigurationId { get; private set; }

        [B1Field("U_BOY_WHERE")]
        public string WhereCondition { get; private set; }

        [B1Field("U_BOY_TRANS")]
        public bool UseTransactions { get; private set; }

        [B1SubTable("@BOY_81_DMSU", "DocEntry")]
        public List<UdfSource> Udfs { get; private set; }

        [B1SubTable("@BOY_81_DMSP", "DocEntry")]
        public List<PropertySource> Properties { get; private set; }

        /// <summary>
        /// Starts from string.Empty, so a null Type or any code not listed returns an empty string
        /// rather than null. For example, "4" gives SboTranslation.Item and "99" gives "". Cases
        /// 15, 16 and 21 use Translation instead of SboTranslation.
        /// </summary>
        public string GetObjectName()
        {
            var name = string.Empty;

            switch(Type)
            {
                case "2":
                    name = SboTranslation.BusinessPartner;
                    break;
                case "4":
                    name = SboTranslation.Item;
                    break;
                case "23":
                    name = SboTranslation.SalesQuotation;
                    break;
                case "17":
                    name = SboTranslation.SalesOrder;
                    break;
                case "15":
                    name = Translation.SalesDelivery;
                    break;
                case "16":
                    name = Translation.SalesReturn;
                    break;
                case "13":
                    name = SboTranslation.ArInvoice;
                    break;
                case "14":
                    name = SboTranslation.ArCreditMemo;
                    break; 
                case "540000006":
                    name = SboTranslation.PurchaseQuotation;
                    break;
                case "22":
                    name = SboTranslation.PurchaseOrder;
                    break;
                case "20":
                    name = SboTranslation.GoodsReceiptPo;
                    break;
                case "21":
                    name = Translation.PurchaseReturn;
                    break;
                case "18":
                    name = SboTranslation.ApInvoice;
                    break;
                case "19":
                    name = SboTranslation.ApCreditMemo;
                    break;
            }

            return name;
        }
    }
}
