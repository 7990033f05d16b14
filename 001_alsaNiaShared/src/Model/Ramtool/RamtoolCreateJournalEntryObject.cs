/*
 * Input for creating a journal entry: payment and fee accounts, fee amount, currency, payment date
 * and bank reference. Properties are publicly settable, and the constructor copies its six
 * arguments unchanged, so the fee amount keeps whatever sign the caller gives.
 */
using System;

namespace alsaNia.Shared.Model.Ramtool
{
    public class RamtoolCreateJournalEntryObject
    {
        public string PaymentAccount { get; set; }
        public string FeeAccount { get; set; }
        public decimal FeeAmount { get; set; }
        public string Currency { get; set; }
        public DateTime PaymentDate { get; set; }
        public string BankReferenceNo { get; set; }

        public RamtoolCreateJournalEntryObject(string paymentAccount, string feeAccount, decimal feeAmount, string currency, DateTime paymentDate, string bankReferenceNo)
        {
            PaymentAccount = paymentAccount;
            FeeAccount = feeAccount;
            FeeAmount = feeAmount;
            Currency = currency;
            PaymentDate = paymentDate;
            BankReferenceNo = bankReferenceNo;
        }
    }
}
