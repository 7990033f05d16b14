/*
 * Declares three refund operations: a request-based refund that returns a decimal, a void invoice
 * refund that takes a currency, and a query for PartialRefundInformation.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IDocumentRefundController
    {
        decimal DoRefund(RefundRequest refundRequest);
        void DoInvoiceRefund(int docEntry, string objectType, string cardCode, string currency);
        PartialRefundInformation GetPartiallyRefundInformation(int docEntry, string objectType, string cardCode);
    }
}
