/*
 * A snapshot of a document for settlement checks: entry, type, customer, status, currency, total
 * and branch id. It also holds two credit-card-as-payment values, one from the document and one
 * from the business partner.
 */
namespace alsaNia.Shared.Model
{
    public class SettlementDataForDocument
    {
        public int DocEntry { get; }
        public string ObjectType { get; }
        public string CardCode { get; }
        public string DocStatus { get; }
        public string DocCurrency { get; }
        public decimal DocTotal { get; }
        /// <summary>
        /// These two are strings, not booleans, and are the only settable properties, so they can
        /// be replaced after construction.
        /// </summary>
        public string DocumentUseCreditCardAsPayment { get; set; }
        public string BusinessPartnerUseCreditCardAsPayment { get; set; }
        public int SapBranchId { get; }

        public SettlementDataForDocument(int docEntry, string objectType, string cardCode, string docStatus, string docCurrency, decimal docTotal, string documentUseCreditCardAsPayment, string businessPartnerUseCreditCardAsPayment, int sapBranchId)
        {
            DocEntry = docEntry;
            ObjectType = objectType;
            CardCode = cardCode;
            DocStatus = docStatus;
            DocCurrency = docCurrency;
            DocTotal = docTotal;
            DocumentUseCreditCardAsPayment = documentUseCreditCardAsPayment;
            BusinessPartnerUseCreditCardAsPayment = businessPartnerUseCreditCardAsPayment;
            SapBranchId = sapBranchId;
        }
    }
}
