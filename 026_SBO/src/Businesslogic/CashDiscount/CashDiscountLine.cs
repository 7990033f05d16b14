/*
 * One discount step. Discount applies up to NumberOfDays after the base date, or, for by-date
 * terms, up to Month months plus Day days after the first of the base month.
 */
namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscountLine
    {
        public int NumberOfDays { get; private set; }
        public decimal Discount { get; private set; }
        public int Day { get; private set; }
        public int Month { get; private set; }

        public CashDiscountLine(int numberOfDays, decimal discount, int day, int month)
        {
            NumberOfDays = numberOfDays;
            Discount = discount;
            Day = day;
            Month = month;
        }
    }
}
