/*
 * Immutable template line: every value is set once in the constructor and exposed through
 * properties with private setters.
 */
namespace RecurringInvoices.Model
{
    internal class InvoiceTemplateLine
    {
        /// <summary>
        /// Parameter order puts discountPercentage first and itemCode near the end, and many string
        /// parameters sit side by side, so passing costingCode and vatGroup in swapped order still
        /// compiles.
        /// </summary>
        public InvoiceTemplateLine(double discountPercentage, string warehouse, string currency, int salesEmployeeCode,
                                   string project, string costingCode, string vatGroup, double unitPrice,
                                   double quantity,
                                   string description, string itemCode, string costingCode2, string costingCode3,
                                   string costingCode4, string costingCode5)
        {
            DiscountPercentage = discountPercentage;
            Warehouse = warehouse;
            Currency = currency;
            SalesEmployeeCode = salesEmployeeCode;
            Project = project;
            CostingCode = costingCode;
            VatGroup = vatGroup;
            UnitPrice = unitPrice;
            Quantity = quantity;
            Description = description;
            ItemCode = itemCode;
            CostingCode2 = costingCode2;
            CostingCode3 = costingCode3;
            CostingCode4 = costingCode4;
            CostingCode5 = costingCode5;
        }

        /// <summary>
        /// DiscountPercentage, UnitPrice and Quantity are double here, while InvoiceLine holds its
        /// matching values as decimal, so copying between the two needs an explicit conversion.
        /// </summary>
        public double DiscountPercentage { get; private set; }
        public string Warehouse { get; private set; }
        public string Currency { get; private set; }
        /// <summary>
        /// An int with no range check; 0 is accepted like any other value.
        /// </summary>
        public int SalesEmployeeCode { get; private set; }
        public string Project { get; private set; }
        public string CostingCode { get; private set; }
        public string VatGroup { get; private set; }
        public double UnitPrice { get; private set; }
        public double Quantity { get; private set; }
        public string Description { get; private set; }
        public string ItemCode { get; private set; }
        public string CostingCode2 { get; private set; }
        public string CostingCode3 { get; private set; }
        public string CostingCode4 { get; private set; }
        public string CostingCode5 { get; private set; }
    }
}
