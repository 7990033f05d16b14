/*
 * Looks up a business partner's price list, discount group object and discount relation in OCRD by
 * card code, and keeps each result in a static dictionary so later calls for the same code skip
 * the query. The dictionary is created on first use, and ClearCache drops it so the next lookup
 * queries again. Unknown codes throw and are not cached.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic.ItemPriceHelper.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public static class BusinessPartnerController
    {
        /// <summary>
        /// Null until the first lookup or after ClearCache; keys use the default ordinal,
        /// case-sensitive string comparison, so "c1" and "C1" are cached separately.
        /// </summary>
        private static Dictionary<string, BusinessPartner> _cachedBusinesspartners;

        public static void ClearCache()
        {
            _cachedBusinesspartners = null;
        }

        public static BusinessPartner GetBusinessPartner(string bpCardCode)
        {
            if (string.IsNullOrEmpty(bpCardCode))
            {
                throw new ArgumentException("bpCardCode was null or empty string");
            }

            if (_cachedBusinesspartners == null)
            {
                _cachedBusinesspartners = new Dictionary<string, BusinessPartner>();
            }

            if (_cachedBusinesspartners.ContainsKey(bpCardCode))
            {
                // A cache hit returns the same instance built earlier, so changes a caller makes
                // to it are seen by every later caller.
                return _cachedBusinesspartners[bpCardCode];
            }

            var dlc = new DataLayerCommand(
                "SELECT TOP 1 T0.ListNum, T0.DscntObjct, T0.DscntRel FROM OCRD T0 WHERE T0.CardCode = @cardCode ");
            dlc.AddParameter("@cardCode", bpCardCode);

            var record = DataLayer.GetRecord(dlc);

            if (!record.HasRow)
            {
                GC.Collect();
                throw new ArgumentException(string.Format("BusinessPartner with CardCode: {0} was not found", bpCardCode));
            }

            var priceList = record.GetValueAsInteger("ListNum");
            var dscntRel = record.GetValueAsString("DscntRel");
            // The stored integer is cast straight to the enum, and the cast does no range check,
            // so an unexpected number gets through here and only fails later in
            // DiscountGroupController.
            var discountGroupObject = (DiscountGroupObject)record.GetValueAsInteger("DscntObjct");

            GC.Collect();

            var businessPartner = new BusinessPartner(bpCardCode, priceList, discountGroupObject, dscntRel);
            // Safe to Add, since the ContainsKey check above has already ruled out an existing
            // key.
            _cachedBusinesspartners.Add(bpCardCode, businessPartner);
            return businessPartner;
        }

        /// <summary>
        /// Doubles each single quote for embedding in a SQL literal, so a'b becomes a''b.
        /// </summary>
        private static string PrepareAsSqlValue(string stringToPrepare)
        {
            return stringToPrepare.Replace("'", "''");
        }
    }
}
