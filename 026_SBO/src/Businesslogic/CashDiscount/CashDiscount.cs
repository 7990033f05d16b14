/*
 * Holds the cash discount settings of one payment-terms group.
 * CashDiscountController.GetCashDiscounts creates each instance and then fills Lines, and
 * CalculateCashDiscount later reads it.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscount
    {
        public int GroupNum { get; private set; }
        public bool ByDate { get; private set; }
        public CashDiscountBasedOn CashDiscountBasedOn { get; private set; }
        public bool Freight { get; private set; }
        /// <summary>
        /// Kept in the order the rows were read. CalculateCashDiscount uses the first line whose
        /// deadline reaches the checked date, so this order decides which percentage applies.
        /// </summary>
        public List<CashDiscountLine> Lines { get; private set; }
        
        public CashDiscount(int groupNum, bool byDate, CashDiscountBasedOn cashDiscountBasedOn, bool freight)
        {
            Lines = new List<CashDiscountLine>();
            GroupNum = groupNum;
            ByDate = byDate;
            CashDiscountBasedOn = cashDiscountBasedOn;
            Freight = freight;
        }
    }
}
