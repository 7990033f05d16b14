/*
 * A preview of a bank transfer before import: header values plus a list of preview lines. The two
 * totals are computed from the lines on each read rather than stored, so they always reflect the
 * current lines.
 */
namespace alsaNia.Shared.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PaymentImportPreviewHeader
    {
        public DateTime TransferData { get; set; }

        public string BankReferenceNo { get; set; }

        public string Currency { get; set; }

        public decimal TransferAmount { get; set; }

        public decimal TotalFee { get; set; }

        public List<PaymentImportPreviewLine> PreviewLines { get; set; }

        /// <summary>
        /// Both sums run over PreviewLines on every access, so edits to a line's RamtoolAmount show
        /// up at once. An empty list gives 0, and a null list makes Enumerable.Sum throw
        /// ArgumentNullException. Example: lines with RamtoolAmount 10.50 and 4.50 give 15.00.
        /// </summary>
        public decimal SumOfSecureTrading => this.PreviewLines.Sum(x => x.RamtoolAmount);

        public decimal DocTotal => this.PreviewLines.Sum(x => x.DocTotal);

        public PaymentImportPreviewHeader(
            DateTime transferData, 
            string bankReferenceNo, 
            string currency, 
            decimal transferAmount, 
            decimal totalFee, 
            List<PaymentImportPreviewLine> previewLines)
        {
            this.TransferData = transferData;
            this.BankReferenceNo = bankReferenceNo;
            this.Currency = currency;
            this.TransferAmount = transferAmount;
            this.TotalFee = totalFee;
            this.PreviewLines = previewLines;
        }
    }
}
