/*
 * Holds a special price entry for a business partner and price list: discount, price, price before
 * discount, currency, and the Auto and Expand flags. Every value is read-only after construction
 * except Currency and PriceBeforeDiscount, which have public setters.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class SpecialPrice
    {
        private readonly bool _auto;
        private readonly double _discount;
        private readonly bool _expand;
        private readonly double _price;

        private readonly string _bpCardCode;
        private readonly int _priceList;

        /// <summary>
        /// Discount comes before price and both are doubles, so passing them the wrong way round
        /// still compiles.
        /// </summary>
        public SpecialPrice(string bpCardCode, int priceList, double discount, double price, double priceBeforeDiscount,string currency,
                            bool auto, bool expand)
        {
            _bpCardCode = bpCardCode;
            _priceList = priceList;
            _discount = discount;
            _price = price;
            _auto = auto;
            _expand = expand;
            PriceBeforeDiscount = priceBeforeDiscount;
            Currency = currency;
        }

        public string BpCardCode { get { return _bpCardCode; } }
        public bool Expand { get { return _expand; } }
        public int PriceList { get { return _priceList; } }
        public double Discount { get { return _discount; } }
        public double Price { get { return _price; } }
        public bool Auto { get { return _auto; } }
        public string Currency { get; set; }
        public double PriceBeforeDiscount { get; set; }
    }
}
