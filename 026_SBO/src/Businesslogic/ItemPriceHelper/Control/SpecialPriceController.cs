/*
 * Loads and caches special prices from OSPP, their date-bound period discounts from SPP1 and
 * quantity tiers from SPP2, in static dictionaries shared by all callers. FillCache preloads all
 * three tables, while the Get methods query single rows on demand and cache each result, including
 * misses stored as null. Derived prices cascade from level to level: a period discount reduces its
 * parent special price, and a volume tier reduces its period's price. ClearCache discards all
 * three dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public class SpecialPriceController
    {
        /// <summary>
        /// Keyed by card code and item code joined with "|"; price-list entries use "*" plus the
        /// list number in the card code position.
        /// </summary>
        private static Dictionary<string, SpecialPrice> _cachedSpecialPrices;
        /// <summary>
        /// Filled under card|item|from|to by the preload and under card|item|date| by on-demand
        /// lookups.
        /// </summary>
        private static Dictionary<string, SpecialPricePeriodDiscount> _cachedSpecialPricePeriodDiscount;
        /// <summary>
        /// Keyed by card|item|period line number|quantity, where the preload uses each tier's
        /// Amount as the quantity.
        /// </summary>
        private static Dictionary<string, SpecialPriceVolumenDiscount> _cachedSpecialPriceVolumenDiscount;

        /// <summary>
        /// Setting the fields to null is enough, since every fill and lookup method creates an
        /// empty dictionary when it finds null.
        /// </summary>
        public static void ClearCache()
        {
            _cachedSpecialPrices = null;
            _cachedSpecialPricePeriodDiscount = null;
            _cachedSpecialPriceVolumenDiscount = null;
        }

        /// <summary>
        /// Order matters: period rows look up their parent in the special price cache, and volume
        /// rows look up their parent in the period cache, by indexer, so a missing parent throws
        /// KeyNotFoundException.
        /// </summary>
        public static void FillCache()
        {
            FillSpecialPricesCache();
            FillSpecialPricePeriodDiscountCache();
            FillSpecialPriceVolumeDiscountCache();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second run without ClearCache throws on the first key already
        /// present.
        /// </summary>
        private static void FillSpecialPricesCache()
        {
            const string sql =
                "SELECT ItemCode, CardCode, Price, Currency, Discount, ListNum, AutoUpdt, EXPAND FROM OSPP";

            if (_cachedSpecialPrices == null)
                _cachedSpecialPrices = new Dictionary<string, SpecialPrice>();

            using (IDataLayerReader specialPricesReader = DataLayer.GetRecords(sql))
            {
                foreach (var current in specialPricesReader.Rows)
                {
                    string itemCode = current.GetValueAsString("ItemCode");
                    string cardCode = current.GetValueAsString("CardCode");
                    int priceList = current.GetValueAsInteger("ListNum");
                    double discount = current.GetValueAsDouble("Discount");
                    double price = current.GetValueAsDouble("Price");
                    string currency = current.GetValueAsString("Currency");
                    bool autoUpdt = current.GetValueAsString("AutoUpdt") == "Y";
                    bool expand = current.GetValueAsString("EXPAND") == "Y";

                    // Matches the key GetSpecialPriceData builds, so on-demand lookups hit
                    // preloaded rows.
                    string cacheKey = cardCode + "|" + itemCode;

                    double priceBeforeDiscount;
                    // With no price list, the undiscounted price is reconstructed from the
                    // discount: 60 with 25 gives 60 / 0.75 = 80; otherwise it is the item's price
                    // on that list.
                    if (priceList == 0)
                        priceBeforeDiscount = price / ((100 - discount) / 100);
                    else
                    {
                        Item item = ItemController.GetItem(itemCode);
                        priceBeforeDiscount = item.ItemPrices[priceList].Price;
                    }

                    var specialPrice = new SpecialPrice(cardCode, priceList, discount, price, priceBeforeDiscount, currency, autoUpdt, expand);

                    _cachedSpecialPrices.Add(cacheKey, specialPrice);
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// Joins SPP1 to its OSPP parent so each period row can be priced from the parent's special
        /// price.
        /// </summary>
        private static void FillSpecialPricePeriodDiscountCache()
        {
            const string sql = "SELECT T0.ItemCode, T0.CardCode, T0.LINENUM, T1.Price, T0.Currency, T0.Discount, T0.ListNum, T0.FromDate, T0.ToDate, T0.AutoUpdt, T0.EXPAND FROM SPP1 T0 JOIN OSPP T1 ON T1.ItemCode = T0.ItemCode AND T1.CardCode = T0.CardCode";

            if (_cachedSpecialPricePeriodDiscount == null)
                _cachedSpecialPricePeriodDiscount = new Dictionary<string, SpecialPricePeriodDiscount>();

            using (IDataLayerReader specialPricePeriodDiscountReader = DataLayer.GetRecords(sql))
            {
                foreach (var current in specialPricePeriodDiscountReader.Rows)
                {
                    string itemCode = current.GetValueAsString("ItemCode");
                    string cardCode = current.GetValueAsString("CardCode");
                    int spp1LNum = current.GetValueAsInteger("LINENUM");
                    string currency = current.GetValueAsString("Currency");
                    double discount = current.GetValueAsDouble("Discount");
                    int pricelist = current.GetValueAsInteger("ListNum");
                    DateTime from = current.GetValueAsDateTime("FromDate");
                    DateTime to = current.GetValueAsDateTime("ToDate");
                    bool autoUpdt = current.GetValueAsString("AutoUpdt") == "Y";
                    bool expand = current.GetValueAsString("EXPAND") == "Y";

                    SpecialPrice parentSpecialPrice = _cachedSpecialPrices[cardCode + "|" + itemCode];
                    // Period price is the parent special price reduced by the period discount,
                    // e.g. 100 with 10 gives 90.
                    double price = parentSpecialPrice.Price - ((parentSpecialPrice.Price * discount) / 100);

                    // Dates are joined using DateTime's default string form, and the volume
                    // preload below rebuilds this key the same way to find its parent.
                    string cacheKey = cardCode + "|" + itemCode + "|" + from + "|" + to;

                    double priceBeforeDiscount;
                    if (pricelist == 0)
                        priceBeforeDiscount = price / ((100 - discount) / 100);
                    else
                    {
                        Item item = ItemController.GetItem(itemCode);
                        priceBeforeDiscount = item.ItemPrices[pricelist].Price;
                    }

                    var specialPricePeriodDiscount = new SpecialPricePeriodDiscount(cardCode, pricelist, discount, price, priceBeforeDiscount, currency, autoUpdt, expand, spp1LNum);

                    _cachedSpecialPricePeriodDiscount.Add(cacheKey, specialPricePeriodDiscount);
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// The join to SPP1 on SPP1LNum supplies the period dates needed to rebuild each tier's
        /// parent key.
        /// </summary>
        private static void FillSpecialPriceVolumeDiscountCache()
        {
            const string sql = "SELECT T0.ItemCode, T0.CardCode, T0.Amount, T0.Discount, T1.FromDate, T1.ToDate FROM SPP2 T0 JOIN SPP1 T1 ON T1.ItemCode = T0.ItemCode AND T1.CardCode = T0.CardCode AND T0.SPP1LNum = T1.LINENUM";

            if (_cachedSpecialPriceVolumenDiscount == null)
                _cachedSpecialPriceVolumenDiscount = new Dictionary<string, SpecialPriceVolumenDiscount>();

            using (IDataLayerReader specialPricesReader = DataLayer.GetRecords(sql))
            {
                foreach (var current in specialPricesReader.Rows)
                {
                    string itemCode = current.GetValueAsString("ItemCode");
                    string cardCode = current.GetValueAsString("CardCode");
                    double amount = current.GetValueAsDouble("Amount");
                    double discount = current.GetValueAsDouble("Discount");
                    DateTime from = current.GetValueAsDateTime("FromDate");
                    DateTime to = current.GetValueAsDateTime("ToDate");

                    SpecialPricePeriodDiscount parentSpecialPricePeriodDiscount = _cachedSpecialPricePeriodDiscount[cardCode + "|" + itemCode + "|" + from + "|" + to];

                    // Tier price is the period price reduced by the tier discount, e.g. 90 with 20
                    // gives 72.
                    double specialPrice = parentSpecialPricePeriodDiscount.Price - ((parentSpecialPricePeriodDiscount.Price * (discount / 100)));
                    // The key holds the tier's Amount in the quantity position, so a preloaded
                    // tier is found only when the requested quantity equals that Amount exactly.
                    string cacheKey = parentSpecialPricePeriodDiscount.BpCardCode + "|" + itemCode + "|" + parentSpecialPricePeriodDiscount.LineNum + "|" + amount;

                    var specialPriceVolumenDiscount = new SpecialPriceVolumenDiscount(discount, specialPrice);

                    _cachedSpecialPriceVolumenDiscount.Add(cacheKey, specialPriceVolumenDiscount);
                }
            }
            GC.Collect();
        }

        public static SpecialPrice GetSpecialPrice(string bpCardCode, string itemCode)
        {
            return GetSpecialPriceData(bpCardCode, itemCode);
        }

        /// <summary>
        /// Price-list special prices are stored with "*" followed by the list number as their card
        /// code, e.g. list 3 is looked up as "*3".
        /// </summary>
        public static SpecialPrice GetSpecialPrice(int pricelist, string itemCode)
        {
            return GetSpecialPriceData(string.Format("*{0}", pricelist), itemCode);
        }

        /// <summary>
        /// Finds the SPP1 line whose date range contains the date, treating a null ToDate as
        /// open-ended, and caches the outcome per card, item and date.
        /// </summary>
        public static SpecialPricePeriodDiscount GetSpecialPricePeriodDiscount(SpecialPrice specialPrice, Item item, DateTime date)
        {
            if (_cachedSpecialPricePeriodDiscount == null)
                _cachedSpecialPricePeriodDiscount = new Dictionary<string, SpecialPricePeriodDiscount>();

            var cacheKey = specialPrice.BpCardCode + "|" + item.ItemCode + "|" + date + "|";
            if (_cachedSpecialPricePeriodDiscount.ContainsKey(cacheKey))
                return _cachedSpecialPricePeriodDiscount[cacheKey];

            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.LINENUM, ");
            sql.AppendFormat("T0.AutoUpdt, ");
            sql.AppendFormat("T0.ListNum, ");
            sql.AppendFormat("T0.Currency, ");
            sql.AppendFormat("T0.Discount, ");
            sql.AppendFormat("T0.Expand, ");
            sql.AppendFormat("T0.FromDate ");
            sql.AppendFormat("FROM SPP1 T0 ");
            sql.AppendFormat("WHERE T0.CardCode = @cardCode ");
            sql.AppendFormat("AND T0.ItemCode = @itemCode ");
            sql.AppendFormat("AND (@date BETWEEN T0.FromDate AND T0.ToDate OR (@date >= T0.FromDate AND T0.ToDate IS NULL)) ");

            var cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@itemCode", item.ItemCode);
            cmd.AddParameter("@cardCode", specialPrice.BpCardCode);
            // The date is passed as a yyyyMMdd string in the invariant culture.
            cmd.AddParameter("@date", date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

            IDataLayerRecord rec = DataLayer.GetRecord(cmd);

            if (!rec.HasRow)
            {
                GC.Collect();
                // Caching null records the miss, so the same card, item and date do not query
                // again until ClearCache.
                _cachedSpecialPricePeriodDiscount.Add(cacheKey, null);
                return null;
            }

            string bpCardCode = specialPrice.BpCardCode;
            int priceList = rec.GetValueAsInteger("ListNum");
            double discount = rec.GetValueAsDouble("Discount");
            // Price is derived from the parent special price rather than read from SPP1, as in the
            // preload.
            double price = specialPrice.Price - ((specialPrice.Price * discount) / 100);
            string currency = rec.GetValueAsString("Currency");
            bool autoUpdt = rec.GetValueAsString("AutoUpdt") == "Y";
            bool expand = rec.GetValueAsString("Expand") == "Y";
            int lineNum = rec.GetValueAsInteger("LINENUM");

            double priceBeforeDiscount;
            // Indexes the item's prices directly, so a list number missing from them throws.
            if (priceList == 0)
                priceBeforeDiscount = price / ((100 - discount) / 100);
            else
                priceBeforeDiscount = item.ItemPrices[priceList].Price;


            var current = new SpecialPricePeriodDiscount(bpCardCode, priceList, discount, price, priceBeforeDiscount, currency, autoUpdt, expand, lineNum);

            _cachedSpecialPricePeriodDiscount.Add(cacheKey, current);

            return current;
        }

        /// <summary>
        /// Picks the tier with the largest Amount not above the quantity: with tiers at 10 and 50,
        /// quantity 30 gets the discount of the tier at 10; below every tier the result is null.
        /// </summary>
        public static SpecialPriceVolumenDiscount GetSpecialPriceVolumeDiscount(SpecialPricePeriodDiscount specialPricePeriodDiscount, Item item, double quantity)
        {
            if (_cachedSpecialPriceVolumenDiscount == null)
                _cachedSpecialPriceVolumenDiscount = new Dictionary<string, SpecialPriceVolumenDiscount>();

            // The cache holds one entry per exact quantity, so quantities 30 and 31 each query
            // once even when they fall in the same tier.
            var cacheKey = specialPricePeriodDiscount.BpCardCode + "|" + item.ItemCode + "|" + specialPricePeriodDiscount.LineNum + "|" + quantity;
            if (_cachedSpecialPriceVolumenDiscount.ContainsKey(cacheKey))
                return _cachedSpecialPriceVolumenDiscount[cacheKey];

            var sql = new StringBuilder();
            sql.AppendFormat("SELECT TOP 1 ");
            sql.AppendFormat("T0.Discount ");
            sql.AppendFormat("FROM SPP2 T0 ");
            sql.AppendFormat("WHERE T0.ItemCode = @itemCode ");
            sql.AppendFormat("AND T0.CardCode = @cardCode ");
            sql.AppendFormat("AND T0.SPP1LNum = @ssp1LineNum ");
            sql.AppendFormat("AND T0.Amount <= @quantity ");
            sql.AppendFormat("ORDER BY T0.Amount DESC ");

            var cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@itemCode", item.ItemCode);
            cmd.AddParameter("@cardCode", specialPricePeriodDiscount.BpCardCode);
            // Quantity is sent as an invariant-culture string so the decimal separator does not
            // depend on the current culture.
            cmd.AddParameter("@quantity", quantity.ToString(CultureInfo.InvariantCulture));
            cmd.AddParameter("@ssp1LineNum", specialPricePeriodDiscount.LineNum);

            IDataLayerRecord rec = DataLayer.GetRecord(cmd);

            if (!rec.HasRow)
            {
                GC.Collect();

                _cachedSpecialPriceVolumenDiscount.Add(cacheKey, null);
                return null;
            }

            double discount = rec.GetValueAsDouble("Discount");
            // Applies the tier discount to the period price, e.g. 90 with 20 gives 72.
            double specialPrice = specialPricePeriodDiscount.Price - ((specialPricePeriodDiscount.Price * (discount / 100)));

            var current = new SpecialPriceVolumenDiscount(discount, specialPrice);
            _cachedSpecialPriceVolumenDiscount.Add(cacheKey, current);

            return current;
        }

        /// <summary>
        /// Shared by both GetSpecialPrice overloads; codeForCardCodeField is either a real card
        /// code or "*" plus a price list number.
        /// </summary>
        private static SpecialPrice GetSpecialPriceData(string codeForCardCodeField, string itemCode)
        {
            if (_cachedSpecialPrices == null)
                _cachedSpecialPrices = new Dictionary<string, SpecialPrice>();

            string cacheKey = codeForCardCodeField + "|" + itemCode;
            if (_cachedSpecialPrices.ContainsKey(cacheKey))
                return _cachedSpecialPrices[cacheKey];

            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.Price, ");
            sql.Append("T0.Currency, ");
            sql.Append("T0.Discount, ");
            sql.Append("T0.ListNum, ");
            sql.Append("T0.AutoUpdt, ");
            sql.Append("T0.EXPAND ");
            sql.AppendFormat("FROM {0} T0 ", "OSPP");
            sql.Append("WHERE T0.CardCode = @cardCode ");
            sql.Append("AND T0.ItemCode = @itemCode");

            var cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@itemCode", itemCode);
            cmd.AddParameter("@cardCode", codeForCardCodeField);

            IDataLayerRecord record = DataLayer.GetRecord(cmd);

            if (!record.HasRow)
            {
                GC.Collect();
                // A stored null makes later calls return null from the cache without querying.
                _cachedSpecialPrices.Add(cacheKey, null);
                return null;
            }

            int priceList = record.GetValueAsInteger("ListNum");
            double discount = record.GetValueAsDouble("Discount");
            double price = record.GetValueAsDouble("Price");
            string currency = record.GetValueAsString("Currency");
            bool autoUpdt = record.GetValueAsString("AutoUpdt") == "Y";
            bool expand = record.GetValueAsString("EXPAND") == "Y";

            double priceBeforeDiscount;
            // As in the preload: with list 0 the pre-discount price is reconstructed from the
            // discount, otherwise it comes from the item's price on that list.
            if (priceList == 0)
                priceBeforeDiscount = price / ((100 - discount) / 100);
            else
            {
                Item item = ItemController.GetItem(itemCode);
                priceBeforeDiscount = item.ItemPrices[priceList].Price;
            }
            GC.Collect();

            var current = new SpecialPrice(codeForCardCodeField, priceList, discount, price, priceBeforeDiscount, currency, autoUpdt, expand);
            _cachedSpecialPrices.Add(cacheKey, current);
            return current;
        }
    }
}
