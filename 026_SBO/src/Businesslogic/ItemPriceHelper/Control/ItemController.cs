/*
 * Builds an Item from OITM and ITM1 by item code and caches it in a static dictionary. The company
 * main currency from OADM is cached separately. The OITM row supplies 64 property flags, item
 * group, manufacturer, last purchase price and currency, and last evaluated price. ITM1 rows then
 * add one price per price list. Prices are keyed by price list number, with -2 for the evaluated
 * price in local currency and -1 for the last purchase price.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public class ItemController
    {
        private static Dictionary<string, Item> _cachedItems;
        /// <summary>
        /// ClearCache does not reset this; it is queried again only while it is null or empty.
        /// </summary>
        private static string _cachedLocalCurrency;

        public static void ClearCache()
        {
            _cachedItems = null;
        }

        public static Item GetItem(string itemCode)
        {
            if (string.IsNullOrEmpty(itemCode))
            {
                throw new ArgumentException("itemCode was null or empty string");
            }

            if (_cachedItems == null)
            {
                _cachedItems = new Dictionary<string, Item>();
            }

            // Runs before the cache check, so the first call fetches the currency even when the
            // item is already cached.
            if (string.IsNullOrEmpty(_cachedLocalCurrency))
            {
                _cachedLocalCurrency = DataLayer.GetValueAsString("SELECT MainCurncy FROM OADM");
            }

            if (_cachedItems.ContainsKey(itemCode))
            {
                return _cachedItems[itemCode];
            }

            var sql = new StringBuilder();
            sql.Append("SELECT TOP 1 ");
            // Produces QryGroup1 through QryGroup64, each followed by ", ", so FirmCode follows
            // directly.
            for (var i = 1; i <= 64; i++)
            {
                sql.AppendFormat("T0.QryGroup{0}, ", i);
            }
            sql.Append("T0.FirmCode, ");
            sql.Append("T0.ItmsGrpCod, ");
            sql.Append("T0.LastPurPrc, ");
            sql.Append("T0.LastPurCur, ");
            sql.Append("T0.LstEvlPric ");
            sql.Append("FROM OITM T0 ");
            sql.Append("WHERE T0.ItemCode = @itemCode ");

            var dlc = new DataLayerCommand(sql.ToString());
            dlc.AddParameter("@itemCode", itemCode);

            var record = DataLayer.GetRecord(dlc);

            if (!record.HasRow)
            {
                GC.Collect();
                throw new ArgumentException(string.Format("Item with ItemCode: {0} was not found", itemCode));
            }

            var properties = new Dictionary<int, bool>();
            for (var i = 1; i <= 64; i++)
            {
                // Keys run 1 to 64; a flag is true only when the column reads exactly "Y".
                properties.Add(i, (record.GetValueAsString(string.Format("QryGroup{0}", i)) == "Y"));
            }

            var itemGroup = record.GetValueAsInteger("ItmsGrpCod");
            var manufacturer = record.GetValueAsInteger("FirmCode");

            var lastPurchasePrice = record.GetValueAsDouble("LastPurPrc");
            var lastPurchaseCurrency = record.GetValueAsString("LastPurCur");

            var moteringEvaluatedPrice = record.GetValueAsDouble("LstEvlPric");

            GC.Collect();


            // Keys -2 and -1 are filled first, so ITM1 rows with those numbers cannot replace
            // them.
            var itemPricelevelDefaults = new Dictionary<int, ItemPrice>
                {
                    {
                        -2, new ItemPrice(moteringEvaluatedPrice, _cachedLocalCurrency)
                    },
                    {
                        -1,
                        new ItemPrice(lastPurchasePrice, lastPurchaseCurrency)
                    }
                };

            sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.Price, ");
            sql.Append("T0.Currency, ");
            sql.Append("T0.PriceList ");
            sql.Append("FROM ITM1 T0 ");
            sql.Append("WHERE T0.ItemCode = @itemCode ");

            dlc = new DataLayerCommand(sql.ToString());
            dlc.AddParameter("@itemCode", itemCode);

            using (var records = DataLayer.GetRecords(dlc))
            {
                foreach (var row in records.Rows)
                {
                    var priceList = row.GetValueAsInteger("PriceList");

                    // If the same price list appears twice, the first row is kept and later ones
                    // are ignored.
                    if (!itemPricelevelDefaults.ContainsKey(priceList))
                    {
                        itemPricelevelDefaults.Add(priceList, new ItemPrice(row.GetValueAsDouble("Price"), row.GetValueAsString("Currency")));
                    }
                }
            }

            GC.Collect();

            var item = new Item(itemCode, itemGroup, manufacturer, properties, itemPricelevelDefaults);
            _cachedItems.Add(itemCode, item);
            return item;
        }

    }
}
