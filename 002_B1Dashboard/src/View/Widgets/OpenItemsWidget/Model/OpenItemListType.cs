namespace B1Dashboard.View.Widgets.OpenItemsWidget.Model
{
    /// <summary>
    /// The open-item lists; each value is the client's object type of its table, because query
    /// results are cast from ObjType straight to this enum.
    /// </summary>
    public enum OpenItemListType
    {
        SalesInvoice = 13,
        SalesCreditNote = 14,
        SalesDelivery = 15,
        SalesReturn = 16,
        SalesOrder = 17,
        PurchaseInvoice = 18,
        PurchaseCreditNote = 19,
        PurchaseDelivery = 20,
        PurchaseReturn = 21,
        PurchaseOrder = 22,
        SalesQuotation = 23,
        Activity = 33,
        Opportunity = 97,
        ServiceCalls = 191,
        ProductionOrders = 202,
        SalesDownPayment = 203,
        PurchaseDownPayment = 204,
        PurchaseQuotation = 540000006
    }
}
