/*
 * Output of CalculateCashDiscount that feeds GetTotalPaymentApplyingCashDiscount. Discount is a
 * percentage.
 */
namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscountResult
    {
        public decimal Discount { get; private set; }
        public bool IncludeFreight { get; private set; }

        public CashDiscountResult(decimal discount, bool freight)
        {
            Discount = discount;
            IncludeFreight = freight;
        }
    }
}
