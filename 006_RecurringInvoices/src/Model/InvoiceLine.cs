/*
 * Describes one line row: the B1Table attribute names a table and each B1Field attribute names a
 * field for its property. Values come either from the full constructor or from the parameterless
 * one, which leaves every property at its default. Amounts, quantity and discount are decimal
 * here, unlike the double values of InvoiceTemplateLine.
 */
using SBO;

namespace RecurringInvoices.Model
{
    [B1Table("@BOY_ABON_LINES")]
    internal class InvoiceLine : IB1Object
    {
        /// <summary>
        /// Sets every property except DocEntry, which stays 0; pris is stored as UnitPrice and
        /// momskode as VatGroup, and all string arguments are positional and unchecked, so swapped
        /// codes compile silently.
        /// </summary>
        internal InvoiceLine(string itemCode, string description, decimal quantity,
                             decimal pris, string momskode, string currency,
                             string warehouse, string costingCode, string project, int salesEmployee,
                             decimal discountPercentage, string costingCode2, string costingCode3,
                             string costingCode4, string costingCode5, bool updateLine, decimal lineTotal)
        {
            ItemCode = itemCode;
            Description = description;
            Quantity = quantity;
            UnitPrice = pris;
            VatGroup = momskode;
            Currency = currency;
            Warehouse = warehouse;
            CostingCode = costingCode;
            Project = project;
            SalesEmployee = salesEmployee;
            Discount = discountPercentage;
            CostingCode2 = costingCode2;
            CostingCode3 = costingCode3;
            CostingCode4 = costingCode4;
            CostingCode5 = costingCode5;
            UpdateLine = updateLine;
            LineTotal = lineTotal;
        }

      public InvoiceLine()
      {
      }

      /// <summary>
      /// DocEntry is the only property with a setter reachable outside the class; a fresh instance
      /// holds 0 here, not the -1 named by DoNotSetIfThisValue.
      /// </summary>
      [B1Field("DocEntry", DoNotSetIfThisValue = -1)]
        internal int DocEntry { get; set; }

        [B1Field("U_BOY_DIS")]
        internal decimal Discount { get; private set; }

        [B1Field("U_BOY_ART")]
        internal string ItemCode { get; private set; }

        [B1Field("U_BOY_DESC")]
        internal string Description { get; private set; }

        [B1Field("U_BOY_AMO")]
        internal decimal Quantity { get; private set; }

        [B1Field("U_BOY_PRI")]
        internal decimal UnitPrice { get; private set; }

        [B1Field("U_BOY_VATG")]
        internal string VatGroup { get; private set; }

        [B1Field("U_BOY_CUR")]
        internal string Currency { get; private set; }

        [B1Field("U_BOY_WH")]
        internal string Warehouse { get; private set; }

        [B1Field("U_BOY_COS")]
        internal string CostingCode { get; private set; }

        [B1Field("U_BOY_PRO")]
        internal string Project { get; private set; }

        /// <summary>
        /// SalesEmployee names 0 as its DoNotSetIfThisValue, which is also the int default, so a
        /// line built with the parameterless constructor carries exactly that value.
        /// </summary>
        [B1Field("U_BOY_SAL", DoNotSetIfThisValue = 0)]
        internal int SalesEmployee { get; private set; }

        [B1Field("U_BOY_DIM2")]
        public string CostingCode2 { get; private set; }

        [B1Field("U_BOY_DIM3")]
        public string CostingCode3 { get; private set; }

        [B1Field("U_BOY_DIM4")]
        public string CostingCode4 { get; private set; }

        [B1Field("U_BOY_DIM5")]
        public string CostingCode5 { get; private set; }

        [B1Field("U_BOY_UPDA")]
        public bool UpdateLine { get; private set; }

        [B1Field("U_BOY_TOT")]
        public decimal LineTotal { get; private set; }
    }
}
