/*
 * Input for creating a payment against an invoice. It holds the payment account; the invoice,
 * identified by DocEntry, DocNum and object type; the customer card code; and the transfer date,
 * amount and currency.
 */
using System;

namespace alsaNia.Shared.Model.Ramtool
{
    public class RamtoolCreatePaymentObject
    {
        public string PaymentAccount { get; set; }
        public int InvoiceDocEntry { get; set; }
        public int InvoiceDocNum { get; set; }
        public string InvoiceObjType { get; set; }
        public string CardCode { get; set; }
        public DateTime TransferDate { get; set; }
        public decimal TransferAmount { get; set; }
        public string Currency { get; set; }

        /// <summary>
        /// Stores the eight arguments as given; DocEntry and DocNum are both kept, and neither is
        /// derived from the other.
        /// </summary>
        public RamtoolCreatePaymentObject(string paymentAccount, int invoiceDocEntry, int invoiceDocNum, string invoiceObjType, string cardCode, DateTime transferDate, decimal transferAmount, string currency)
        {
            PaymentAccount = paymentAccount;
            InvoiceDocEntry = invoiceDocEntry;
            InvoiceDocNum = invoiceDocNum;
            InvoiceObjType = invoiceObjType;
            CardCode = cardCode;
            TransferDate = transferDate;
            TransferAmount = transferAmount;
            Currency = currency;
        }
    }
}
