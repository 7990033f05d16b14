/*
 * Holds one computed item price: price after and before discount, the discount, the currency, and
 * the original price with its own currency. Currency, discount and original currency are fixed at
 * construction, while Price, PriceBeforeDicount and OriginalPrice have public setters.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class ItemPriceObject
    {
        private readonly string _currency;
        private readonly double _discount;
        private readonly string _originalCurrency;

        /// <summary>
        /// Discount sits third, between currency and priceBeforeDicount, and there are four doubles
        /// in total, so callers passing values by position must follow this exact order.
        /// </summary>
        public ItemPriceObject(double price, string currency, double discount, double priceBeforeDicount, double originalPrice, string originalCurrency)
        {
            Price = price;
            PriceBeforeDicount = priceBeforeDicount;
            _currency = currency;
            OriginalPrice = originalPrice;
            _originalCurrency = originalCurrency;
            _discount = discount;
        }

        public string OriginalCurrency { get { return _originalCurrency; } }
        public double Price { get; set; }
        public double PriceBeforeDicount { get; set; }
        public string Currency { get { return _currency; } }
        public double OriginalPrice { get; set; }
        public double Discount { get { return _discount; } }
    }
}
