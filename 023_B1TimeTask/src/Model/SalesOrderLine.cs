/*
 * Carries one sales order line: document entry and line number, price, ordered and open quantity,
 * item, project, five profit centres, remark, open flag, line total, a task document entry, the
 * header currency and SlpCode. Every value comes through the constructor. After that only Remark
 * can be changed, through its public setter.
 */
using SBO.Businesslogic;

namespace B1TimeTask.Model
{
    public class SalesOrderLine
    {
        public int DocEntry { get; private set; }
        public B1Price Price { get; private set; }
        public int LineNum { get; private set; }
        public double Quantity { get; private set; }
        public double OpenQuantity { get; private set; }
        public string ItemCode { get; private set; }
        public string ItemDescription { get; private set; }
        public string Project { get; private set; }
        public string ProfitCenter1 { get; private set; }
        public string ProfitCenter2 { get; private set; }
        public string ProfitCenter3 { get; private set; }
        public string ProfitCenter4 { get; private set; }
        public string ProfitCenter5 { get; private set; }
        public string Remark { get; set; }
        public bool LineIsOpen { get; private set; }
        /// <summary>
        /// Total is stored as passed in and is not computed from Price and Quantity.
        /// </summary>
        public double Total { get; private set; }
        public int TaskDocEntry { get; private set; }
        public string HeaderCurrency { get; private set; }
        public int SlpCode { get; private set; }

        public SalesOrderLine(int docEntry, B1Price price, int lineNum, double quantity, double openQuantity, string itemCode, string itemDescription, string project, string profitCenter1, string profitCenter2, string profitCenter3, string profitCenter4, string profitCenter5, string remark, bool lineIsOpen, double total, int taskDocEntry, string headerCurrency, int slpCode)
        {
            DocEntry = docEntry;
            Price = price;
            LineNum = lineNum;
            Quantity = quantity;
            OpenQuantity = openQuantity;
            ItemCode = itemCode;
            ItemDescription = itemDescription;
            Project = project;
            ProfitCenter1 = profitCenter1;
            ProfitCenter2 = profitCenter2;
            ProfitCenter3 = profitCenter3;
            ProfitCenter4 = profitCenter4;
            ProfitCenter5 = profitCenter5;
            Remark = remark;
            // LineIsOpen and OpenQuantity are stored as given; neither is derived from the other.
            LineIsOpen = lineIsOpen;
            Total = total;
            TaskDocEntry = taskDocEntry;
            HeaderCurrency = headerCurrency;
            SlpCode = slpCode;
        }

        /// <summary>
        /// Identifies the line by document entry and line number only.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DocEntry: {0} - LineNum {1}", DocEntry, LineNum);
        }
    }
}
