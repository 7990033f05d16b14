/*
 * Pairs a document available for refund with the amount settled on it; both properties stay
 * settable.
 */
namespace alsaNia.Shared.Model
{
    public class BatchRefundLine
    {
        public decimal SettledAmount { get; set; }
        public DocumentAvaliableForRefund Document { get; set; }

        public BatchRefundLine(decimal settledAmount, DocumentAvaliableForRefund document)
        {
            SettledAmount = settledAmount;
            Document = document;
        }
    }
}
