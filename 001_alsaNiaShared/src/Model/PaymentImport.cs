/*
 * The header of a payment import: payment date, bank reference, total fee and its lines. The
 * constructor keeps the list reference it is given rather than a copy, so later changes to that
 * list show up here, and a null list stays null.
 */
namespace alsaNia.Shared.Model
{
    using System;
    using System.Collections.Generic;

    public class PaymentImport
    {
        public DateTime PaymentDate { get; set; }

        public string BankReferenceNo { get; set; }

        public decimal TotalFee { get; set; }

        public List<PaymentImportLine> ImportLines { get; set; }

        public PaymentImport(DateTime paymentDate, string bankReferenceNo, decimal totalFee, List<PaymentImportLine> importLines)
        {
            this.PaymentDate = paymentDate;
            this.BankReferenceNo = bankReferenceNo;
            this.TotalFee = totalFee;
            this.ImportLines = importLines;
        }
    }
}
