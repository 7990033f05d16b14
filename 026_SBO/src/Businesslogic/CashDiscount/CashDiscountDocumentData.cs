/*
 * Carries one document's dates and payment-terms number into CalculateCashDiscount. DocDueDate
 * drives the overdue check, PaymentTerms is matched against GroupNum, and one of the other three
 * dates becomes the base date that deadlines count from.
 */
using System;

namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscountDocumentData
    {
        public DateTime DocDueDate { get; private set; }
        public DateTime PostingDate { get; private set; }
        public DateTime DocumentDate { get; private set; }
        public DateTime SystemDate { get; private set; }
        public int PaymentTerms { get; private set; }
        
        public CashDiscountDocumentData(DateTime docDueDate, DateTime postingDate, DateTime documentDate, DateTime systemDate, int paymentTerms)
        {
            DocDueDate = docDueDate;
            PostingDate = postingDate;
            DocumentDate = documentDate;
            SystemDate = systemDate;
            PaymentTerms = paymentTerms;
        }

    }
}
