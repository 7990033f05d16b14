using SBO.ID;

namespace B1DocumentManager.Model
{
    /// <summary>
    /// Object type codes of the business objects the search and keywords handle, by the names the
    /// part uses; the codes are the client's (SBO.ID.ObjectType).
    /// </summary>
    public struct BoObjectType
    {
        public const string Activity = ObjectType.Activities;
        public const string BusinessPartner = ObjectType.BusinessPartner;
        public const string Item = ObjectType.Items;
        public const string Employee = ObjectType.Employee;
        public const string SalesOpportunity = ObjectType.SalesOpportunity;
        public const string ProductionOrder = ObjectType.ProductionOrder;
        public const string ServiceCall = ObjectType.ServiceCall;
        public const string PaymentIn = ObjectType.IncomingPayment;
        public const string PaymentOut = ObjectType.OutgoingPayment;

        public const string Quotation = ObjectType.Sales.Quotation;
        public const string SalesOrder = ObjectType.Sales.Order;
        public const string Delivery = ObjectType.Sales.Delivery;
        public const string Return = ObjectType.Sales.Returns;
        public const string ArInvoice = ObjectType.Sales.Invoice;
        public const string ArCreditMemo = ObjectType.Sales.CreditMemo;
        public const string ArDownPayment = ObjectType.Sales.DownPayment;

        public const string PurchaseQuotation = ObjectType.Purchase.Quotation;
        public const string PurchaseOrder = ObjectType.Purchase.Order;
        public const string GoodsReceiptPo = ObjectType.Purchase.GoodsReceiptPo;
        public const string GoodsReturns = ObjectType.Purchase.Returns;
        public const string ApInvoice = ObjectType.Purchase.Invoice;
        public const string ApCreditMemo = ObjectType.Purchase.CreditMemo;
        public const string ApDownPayment = ObjectType.Purchase.DownPayment;
    }

    /// <summary>
    /// Item (OITM) columns read from choose-from-list selections.
    /// </summary>
    public struct OitmProperty
    {
        public const string ItemCode = "ItemCode";
        public const string ItemName = "ItemName";
    }

    /// <summary>
    /// Business partner (OCRD) columns read from choose-from-list selections.
    /// </summary>
    public struct OcrdProperty
    {
        public const string CardCode = "CardCode";
        public const string CardName = "CardName";
    }
}
