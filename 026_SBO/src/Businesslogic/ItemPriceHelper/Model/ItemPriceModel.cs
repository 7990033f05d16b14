/*
 * Immutable value holders for pricing input. They describe a business partner with its price list
 * number, discount group object and discount group relation code; an item with its group,
 * manufacturer, property flags and prices keyed by integer; and a single price paired with its
 * currency. Each class takes all its values in the constructor and exposes them only through
 * getters. Nothing here computes or checks prices: the objects are built once and read elsewhere.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class BusinessPartner
    {
        /// <summary>
        /// The four codes a relation value is named after. The constructor never compares its
        /// discountGroupRelation argument against them, so any string, including null or an
        /// unlisted letter, is stored unchanged.
        /// </summary>
        public const string DiscountGroupRelationLowest = "L";
        public const string DiscountGroupRelationHighest = "H";
        public const string DiscountGroupRelationAvarage = "A";
        public const string DiscountGroupRelationTotal = "S";
        private readonly string _bpCardCode;
        /// <summary>
        /// Held by reference exactly as passed. A null discount group object is accepted and only
        /// shows up when a caller dereferences the property.
        /// </summary>
        private readonly DiscountGroupObject _discountGroupObject;
        private readonly string _discountGroupRelation;
        private readonly int _priceList;

        public BusinessPartner(string cardCode, int priceList, DiscountGroupObject discountGroupObject, string discountGroupRelation)
        {
            _bpCardCode = cardCode;
            _priceList = priceList;
            _discountGroupObject = discountGroupObject;
            _discountGroupRelation = discountGroupRelation;
        }

        public string BpCardCode
        {
            get { return _bpCardCode; }
        }

        public int PriceList
        {
            get { return _priceList; }
        }

        public DiscountGroupObject DiscountGroupObject
        {
            get { return _discountGroupObject; }
        }

        public string DiscountGroupRelation
        {
            get { return _discountGroupRelation; }
        }
    }

    public class Item
    {
        private readonly string _itemCode;
        private readonly int _itemGroup;
        /// <summary>
        /// Holds the dictionary instance passed in, not a copy, so readonly only stops reassignment
        /// of the field. Entries the caller adds or removes later, or that are changed through
        /// ItemPrices, stay visible on this item.
        /// </summary>
        private readonly Dictionary<int, ItemPrice> _itemPrices;
        private readonly int _manufacturer;
        /// <summary>
        /// Same sharing as the price dictionary: the caller's flag map is kept as-is, and null is
        /// allowed.
        /// </summary>
        private readonly Dictionary<int, bool> _properties;

        public Item(string itemCode, int itemGroup, int manufacturer, Dictionary<int, bool> properties,
                    Dictionary<int, ItemPrice> itemPrices)
        {
            _itemCode = itemCode;
            _itemGroup = itemGroup;
            _manufacturer = manufacturer;
            _properties = properties;
            _itemPrices = itemPrices;
        }

        public Dictionary<int, ItemPrice> ItemPrices
        {
            get { return _itemPrices; }
        }

        public string ItemCode
        {
            get { return _itemCode; }
        }

        public int ItemGroup
        {
            get { return _itemGroup; }
        }

        public int Manufacturer
        {
            get { return _manufacturer; }
        }

        public Dictionary<int, bool> Properties
        {
            get { return _properties; }
        }
    }

    public class ItemPrice
    {
        private readonly string _currency;
        private readonly double _price;

        /// <summary>
        /// Price and currency travel together with no conversion, rounding or sign check, so a
        /// negative price or a null currency is kept as given.
        /// </summary>
        public ItemPrice(double price, string currency)
        {
            _price = price;
            _currency = currency;
        }

        public double Price
        {
            get { return _price; }
        }

        public string Currency
        {
            get { return _currency; }
        }
    }
}
