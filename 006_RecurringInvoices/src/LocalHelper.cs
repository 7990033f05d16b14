namespace RecurringInvoices
{
    /// <summary>
    /// Short names for the template tables and the fields the SQL in the controllers builds on;
    /// each one is the matching entry of <see cref="Tables"/> (field names without the "U_" prefix).
    /// </summary>
    internal static class LocalHelper
    {
        internal static class G
        {
            internal const string HeaderTable = Tables.Template.Uid;
            internal const string LineTable = Tables.TemplateLine.Uid;

            internal const string InvoiceCustomerNumber = Tables.Template.Fields.BusinessPartner;
            internal const string InvoiceCustomerName = Tables.Template.Fields.BusinessPartnerName;
            internal const string InvoiceTotal = Tables.Template.Fields.Total;
            internal const string InvoicePaymentTermDiscount = Tables.Template.Fields.Discount;

            internal const string LineDescription = Tables.TemplateLine.Fields.Description;
            internal const string Price = Tables.TemplateLine.Fields.UnitPrice;
            internal const string Currency = Tables.TemplateLine.Fields.Currency;
            internal const string LineTotal = Tables.TemplateLine.Fields.LineTotal;
            internal const string SalesEmployee = Tables.TemplateLine.Fields.SalesEmployee;
            internal const string VatGroup = Tables.TemplateLine.Fields.VatGroup;
            internal const string LineUpdate = Tables.TemplateLine.Fields.UpdateLine;
        }
    }
}
