/*
 * The outcome of a payment import: an overall success flag, two fee flags, a fee message, the
 * import header and one result per line. CreatedFeeEntry and CreatedFeeEntrySuccess are separate,
 * so a fee entry can be reported as attempted but failed, and nothing here keeps the flags
 * consistent with each other or with the line results.
 */
namespace alsaNia.Shared.Model
{
    using System.Collections.Generic;

    public class PaymentImportResult
    {
        public bool Success { get; set; }

        public bool CreatedFeeEntry { get; set; }

        public bool CreatedFeeEntrySuccess { get; set; }

        public string FeeMessage { get; set; }

        public PaymentImport Header { get; set; }

        public List<PaymentImportResultLine> Lines { get; set; }

        public PaymentImportResult(bool success, bool createdFeeEntry, bool createdFeeEntrySuccess, string feeMessage, PaymentImport header, List<PaymentImportResultLine> lines)
        {
            this.Success = success;
            this.CreatedFeeEntry = createdFeeEntry;
            this.CreatedFeeEntrySuccess = createdFeeEntrySuccess;
            this.FeeMessage = feeMessage;
            this.Header = header;
            this.Lines = lines;
        }
    }
}
