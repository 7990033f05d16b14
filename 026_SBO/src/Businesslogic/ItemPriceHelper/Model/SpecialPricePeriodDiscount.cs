/*
 * Holds a period discount line for a business partner's special price: price list, discount,
 * price, price before discount, currency, the Auto and Expand flags, and a line number. Unlike
 * SpecialPrice, Currency is read-only here, so PriceBeforeDiscount is the only settable value.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class SpecialPricePeriodDiscount
    {
        private readonly bool _auto;
        private readonly bool _expand;
        private readonly double _discount;
        private readonly double _price;

        private readonly string _bpCardCode;
        private readonly int _priceList;
        private readonly string _currency;
        private readonly int _lineNum;

        /// <summary>
        /// The arguments follow SpecialPrice's order, with lineNum added last, and discount again
        /// comes before price.
        /// </summary>
        public SpecialPricePeriodDiscount(string bpCardCode, int priceList, double discount, double price, double priceBeforeDiscount,
            string currency, bool auto, bool expand, int lineNum)
        {
            PriceBeforeDiscount = priceBeforeDiscount;

            _bpCardCode = bpCardCode;
            _lineNum = lineNum;
            _priceList = priceList;
            _discount = discount;
            _price = price;
            _currency = currency;
            _auto = auto;
            _expand = expand;
        }

        public int LineNum { get { return _lineNum; } }
        public string BpCardCode { get { return _bpCardCode; } }
        public bool Expand { get { return _expand; } }
        public int PriceList { get { return _priceList; } }
        public double Discount { get { return _discount; } }
        public double Price { get { return _price; } }
        public bool Auto { get { return _auto; } }
        public string Currency { get { return _currency; } }
        public double PriceBeforeDiscount { get; set; }
    }
}
