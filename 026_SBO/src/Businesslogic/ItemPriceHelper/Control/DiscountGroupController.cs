/*
 * Works out the discount for a business partner and an item. It queries OSPG rows for the
 * partner's card code and discount group object type, narrowed to the item's key for that type,
 * then reduces the returned discounts to one value. For Properties, every property set on the item
 * can match, and the partner's relation code picks the average, highest, lowest or sum. For
 * Manufacturer and ItemGroup, the first returned row wins. When no rows are found, the result is
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public class DiscountGroupController
    {
        public static double GetDiscountToApply(BusinessPartner businessPartner, Item item)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.Discount ");
            sql.AppendFormat("FROM {0} T0 ", "OSPG");
            sql.Append("WHERE T0.CardCode = @cardCode ");
            // The enum's numeric value is written into the SQL text; only the card code goes in as
            // a parameter.
            sql.AppendFormat("AND T0.ObjType = {0} ", Convert.ToInt32(businessPartner.DiscountGroupObject));

            switch (businessPartner.DiscountGroupObject)
            {
                case DiscountGroupObject.Properties:
                    // With no properties on the item, no OSPG row can match, so no discount applies.
                    if (!item.Properties.Any(property => property.Value))
                    {
                        return 0;
                    }
                    else
                    {
                        sql.Append("AND (");
                        foreach (var property in item.Properties.Where(property => property.Value))
                        {
                            // Each set property adds a clause ending in " OR ", which the Remove
                            // below trims.
                            sql.AppendFormat("T0.ObjKey = {0} OR ", property.Key);
                        }
                        // Removes " OR" and keeps the final space, so properties 2 and 5 give "AND
                        // (T0.ObjKey = 2 OR T0.ObjKey = 5 )".
                        sql.Remove(sql.Length - 4, 3);
                        sql.Append(")");
                    }
                    break;
                case DiscountGroupObject.Manufacturer:
                    // The manufacturer number goes into the SQL text unquoted, as does the item
                    // group below.
                    sql.AppendFormat("AND T0.ObjKey = {0}", item.Manufacturer);
                    break;
                case DiscountGroupObject.ItemGroup:
                    sql.AppendFormat("AND T0.ObjKey = {0}", item.ItemGroup);
                    break;
                default:
                    // Any other enum value, including an unchecked cast from
                    // BusinessPartnerController, throws here before any query runs.
                    throw new ArgumentOutOfRangeException();
            }

            var discounts = new List<double>();
            var dlc = new DataLayerCommand(sql.ToString());
            dlc.AddParameter("@cardCode", businessPartner.BpCardCode);
            using (var records = DataLayer.GetRecords(dlc))
            {
                // The query has no ORDER BY, so the database decides the order of this list.
                discounts.AddRange(records.Rows.Select(row => row.GetValueAsDouble("Discount")));
            }

            GC.Collect();
            return GetDiscount(businessPartner, discounts);
        }

        private static double GetDiscount(BusinessPartner businessPartner, IList<double> discounts)
        {
            // An empty list returns 0 before the relation code is checked, so an unknown relation
            // only throws once rows exist.
            if (discounts.Count > 0)
            {
                switch (businessPartner.DiscountGroupObject)
                {
                    case DiscountGroupObject.Properties:
                        switch (businessPartner.DiscountGroupRelation)
                        {
                            case "A":
                                // Average: discounts 10 and 20 give 30 / 2 = 15.
                                return GetTotal(discounts) / discounts.Count;
                            case "H":
                                return GetHighest(discounts);
                            case "L":
                                return GetLowest(discounts);
                            case "S":
                                return GetTotal(discounts);
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    case DiscountGroupObject.Manufacturer:
                    case DiscountGroupObject.ItemGroup:
                        // Only the first row counts; without an ORDER BY, the database decides
                        // which row comes first.
                        return discounts[0];
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return 0;
        }

        /// <summary>
        /// Where is evaluated lazily against the current result1, so each element is compared with
        /// the running maximum: 5, 12, 8 gives 12.
        /// </summary>
        private static double GetHighest(IEnumerable<double> discounts)
        {
            var result1 = double.MinValue;
            foreach (var discount in discounts.Where(discount => discount > result1))
            {
                result1 = discount;
            }

            return result1;
        }

        /// <summary>
        /// Running minimum, as in GetHighest: 5, 12, 8 gives 5.
        /// </summary>
        private static double GetLowest(IEnumerable<double> discounts)
        {
            var result1 = double.MaxValue;
            foreach (var discount in discounts.Where(discount => discount < result1))
            {
                result1 = discount;
            }

            return result1;
        }

        private static double GetTotal(IEnumerable<double> discounts)
        {
            return discounts.Sum();
        }
    }
}
