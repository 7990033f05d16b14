namespace SBO.DI.BusinessObjectGenerators.Documents
{
    /// <summary>
    /// The marketing document a B1DocumentGenerator creates and a B1DocumentValidator checks.
    /// </summary>
    public enum B1DocumentType
    {
        SalesQuotation,
        SalesOrder,
        SalesDelivery,
        SalesReturn,
        SalesInvoice,
        SalesCreditMemo,
        SalesDownpayment,
        PurchaseQuotation,
        PurchaseOrder,
        PurchaseDelivery,
        PurchaseReturn,
        PurchaseInvoice,
        PurchaseCreditMemo,
        PurchaseDownpayment,
    }
}
