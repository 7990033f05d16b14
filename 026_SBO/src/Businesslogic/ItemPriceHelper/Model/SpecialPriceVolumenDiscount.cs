/*
 * Immutable pair holding a discount and a special price, both set only in the constructor.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class SpecialPriceVolumenDiscount
    {
        private readonly double _discount;
        private readonly double _specialPrice;

        public SpecialPriceVolumenDiscount(double discount, double specialPrice)
        {
            _discount = discount;
            _specialPrice = specialPrice;
        }

        public double Discount { get { return _discount; } }
        public double SpecialPrice { get { return _specialPrice; } }
    }
}
