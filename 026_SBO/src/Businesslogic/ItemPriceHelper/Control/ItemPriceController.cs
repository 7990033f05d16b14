/*
 * Computes an item's price for a business partner, date and quantity by trying four sources in
 * turn: a special price stored under the partner's card code, a special price stored under a price
 * list, the partner's discount group, and finally the plain price-list price. The first source
 * that returns a result wins. Its Price and OriginalPrice are rounded to the PriceDec value read
 * from OADM before it is returned. A special price can expand into a period discount picked by
 * date, and that into a volume discount picked by quantity. Each deeper level falls back to the
 * level above when it finds nothing.
 */
using System;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public class ItemPriceController
    {
        /// <summary>
        /// Read from OADM on the first GetItemPrice call and then kept for the life of the process;
        /// ClearCache does not reset it.
        /// </summary>
        private static int? _numberofPriceDecimals;

        /// <summary>
        /// Asks the business partner, item and special price controllers to drop their cached data,
        /// so later lookups query again.
        /// </summary>
        public static void ClearCache()
        {
            BusinessPartnerController.ClearCache();
            ItemController.ClearCache();
            SpecialPriceController.ClearCache();
        }

        /// <summary>
        /// Passing null means the business partner's own price list is used everywhere the override
        /// would apply.
        /// </summary>
        public static ItemPriceObject GetItemPrice(string bpCardCode, string itemCode, DateTime date, double quantity)
        {
            return GetItemPrice(bpCardCode, itemCode, date, quantity, null);
        }

        /// <summary>
        /// Works through the sources in a fixed order and rounds only the result it returns; a
        /// later source is never consulted once an earlier one gives a non-null result.
        /// </summary>
        public static ItemPriceObject GetItemPrice(string bpCardCode, string itemCode, DateTime date, double quantity, int? overWrittenPriceList)
        {

            if (!_numberofPriceDecimals.HasValue)
                _numberofPriceDecimals = DataLayer.GetValueAsInteger("SELECT PriceDec FROM OADM");

            var businessPartner = BusinessPartnerController.GetBusinessPartner(bpCardCode);
            var item = ItemController.GetItem(itemCode);

            // Resolved before any special price check, so a missing price for the chosen list
            // throws ArgumentException even when a special price would have applied.
            ItemPrice originalItemPrice = GetOriginalItemPrice(businessPartner, item, overWrittenPriceList);

            // A card-code special price takes precedence over a price-list special price for the
            // same item.
            ItemPriceObject itemPriceObject = GetResultFromSpecialPriceViaCardCode(businessPartner, item, originalItemPrice, date, quantity);

            if (itemPriceObject != null)
            {
                itemPriceObject.Price = Math.Round(itemPriceObject.Price, _numberofPriceDecimals.Value);
                itemPriceObject.OriginalPrice = Math.Round(itemPriceObject.OriginalPrice, _numberofPriceDecimals.Value);
                return itemPriceObject;
            }

            // Uses the override price list when one is given, else the partner's list; see
            // GetSpecialPrice(int, string) for the key it is stored under.
            itemPriceObject = GetResultFromSpecialPriceViaPricelist(businessPartner, item, overWrittenPriceList, originalItemPrice, date, quantity);

            if (itemPriceObject != null)
            {
                itemPriceObject.Price = Math.Round(itemPriceObject.Price, _numberofPriceDecimals.Value);
                itemPriceObject.OriginalPrice = Math.Round(itemPriceObject.OriginalPrice, _numberofPriceDecimals.Value);
                return itemPriceObject;
            }

            // Gives null when the partner has no discount group object, letting control reach the
            // plain list price below.
            itemPriceObject = GetResultFromDiscountGroup(businessPartner, item, originalItemPrice);

            if (itemPriceObject != null)
            {
                itemPriceObject.Price = Math.Round(itemPriceObject.Price, _numberofPriceDecimals.Value);
                itemPriceObject.OriginalPrice = Math.Round(itemPriceObject.OriginalPrice, _numberofPriceDecimals.Value);
                return itemPriceObject;
            }

            // Fallback: the list price rounded, with discount 0 and every price argument set to
            // that same rounded value.
            double finalPrice = Math.Round(originalItemPrice.Price, _numberofPriceDecimals.Value);
            return new ItemPriceObject(finalPrice, originalItemPrice.Currency, 0, finalPrice, finalPrice, originalItemPrice.Currency);

        }

        /// <summary>
        /// Applies the percentage from DiscountGroupController to the original list price, e.g. 80
        /// with discount 25 gives a Price of 60 while the original stays 80.
        /// </summary>
        private static ItemPriceObject GetResultFromDiscountGroup(BusinessPartner businessPartner, Item item, ItemPrice originalItemPrice)
        {
            if (businessPartner.DiscountGroupObject == DiscountGroupObject.NoObject)
                return null;

            double discount = DiscountGroupController.GetDiscountToApply(businessPartner, item);

            return new ItemPriceObject(GetDiscountedPrice(originalItemPrice.Price, discount), originalItemPrice.Currency, discount, originalItemPrice.Price, originalItemPrice.Price, originalItemPrice.Currency);
        }

        /// <summary>
        /// Same path as the card-code variant, but the special price is looked up by price list
        /// number instead of card code.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceViaPricelist(BusinessPartner businessPartner, Item item, int? overWrittenPriceList, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject returnValue = null;

            SpecialPrice specialPrice = SpecialPriceController.GetSpecialPrice(overWrittenPriceList != null ? overWrittenPriceList.Value : businessPartner.PriceList, item.ItemCode);
            if (specialPrice != null)
                returnValue = GetResultFromSpecialPrice(specialPrice, item, originalItemPrice, date, quantity);

            return returnValue;
        }

        /// <summary>
        /// Returns null when no special price exists for the partner's card code and the item.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceViaCardCode(BusinessPartner businessPartner, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject returnValue = null;

            SpecialPrice specialPrice = SpecialPriceController.GetSpecialPrice(businessPartner.BpCardCode, item.ItemCode);
            if (specialPrice != null)
                returnValue = GetResultFromSpecialPrice(specialPrice, item, originalItemPrice, date, quantity);

            return returnValue;
        }

        /// <summary>
        /// Tries the period level first when Expand is set; if that finds nothing, an Auto special
        /// price applies its discount to the item's price on the special price's own list,
        /// otherwise the stored special price is used as is.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPrice(SpecialPrice specialPrice, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject returnValue = null;

            if (specialPrice.Expand)
                returnValue = GetResultFromSpecialPriceLevel2(specialPrice, item, originalItemPrice, date, quantity);

            if (returnValue != null)
                return returnValue;

            if (specialPrice.Auto)
            {
                // Indexes ItemPrices directly, so a price list missing from the item's prices
                // raises an exception here.
                ItemPrice ip = item.ItemPrices[specialPrice.PriceList];
                return new ItemPriceObject(GetDiscountedPrice(ip.Price, specialPrice.Discount), ip.Currency, specialPrice.Discount, specialPrice.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
            }

            return new ItemPriceObject(specialPrice.Price, specialPrice.Currency, specialPrice.Discount, specialPrice.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
        }

        /// <summary>
        /// Treats discount as a percentage: 80 with 25 gives 80 - (80 * 25) / 100 = 60; 0 returns
        /// the price unchanged.
        /// </summary>
        private static double GetDiscountedPrice(double originalPrice, double discount)
        {
            return originalPrice - ((originalPrice * discount) / 100);
        }

        /// <summary>
        /// Returns null only when no period discount row matches the date; a found period always
        /// yields a result, either from its volume tier or from its own Auto or fixed price.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceLevel2(SpecialPrice specialPrice, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject returnValue = null;

            SpecialPricePeriodDiscount specialPricePeriodDiscount = SpecialPriceController.GetSpecialPricePeriodDiscount(specialPrice, item, date);
            if (specialPricePeriodDiscount != null)
            {
                if (specialPricePeriodDiscount.Expand)
                    returnValue = GetResultFromSpecialPriceLevel3(specialPricePeriodDiscount, item, originalItemPrice, quantity);

                if (returnValue != null)
                    return returnValue;

                if (specialPricePeriodDiscount.Auto)
                {
                    ItemPrice ip = item.ItemPrices[specialPricePeriodDiscount.PriceList];
                    return new ItemPriceObject(GetDiscountedPrice(ip.Price, specialPricePeriodDiscount.Discount), ip.Currency, specialPricePeriodDiscount.Discount, specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
                }
                return new ItemPriceObject(specialPricePeriodDiscount.Price, specialPricePeriodDiscount.Currency, specialPricePeriodDiscount.Discount, specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the result from the matching quantity tier's price and discount, keeping the
        /// period's currency and price before discount.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceLevel3(SpecialPricePeriodDiscount specialPricePeriodDiscount, Item item, ItemPrice originalItemPrice, double quantity)
        {
            ItemPriceObject returnValue = null;

            var current = SpecialPriceController.GetSpecialPriceVolumeDiscount(specialPricePeriodDiscount, item, quantity);
            if (current != null)
            {
                returnValue = new ItemPriceObject(current.SpecialPrice, specialPricePeriodDiscount.Currency, current.Discount, specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
            }

            return returnValue;
        }

        /// <summary>
        /// Chooses the override price list when given, else the partner's list, and throws
        /// ArgumentException when the item has no price for that list.
        /// </summary>
        private static ItemPrice GetOriginalItemPrice(BusinessPartner businessPartner, Item item, int? overWrittenPriceList)
        {
            int priceListKeyForBp = overWrittenPriceList != null ? overWrittenPriceList.Value : businessPartner.PriceList;
            if (!item.ItemPrices.ContainsKey(priceListKeyForBp))
                throw new ArgumentException("No price-data was found for item: " + item.ItemCode);

            return item.ItemPrices[priceListKeyForBp];

        }

    }
}
