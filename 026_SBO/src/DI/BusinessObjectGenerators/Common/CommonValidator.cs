/*
 * Checks that codes and linked values set on a business object exist in the company database. Each
 * list of allowed values is loaded through B1Recordset.GetArrayAsStrings and kept in static fields
 * for later calls. Each check reads the mapped value as text, upper-cases it and skips empty or
 * unset values. When no match is found, it adds a BusinessObjectValidationError with lengths of -1
 * to the caller's list. The caches last for the process and are shared by every caller until
 * RefreshCache clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal static class CommonValidator
    {
        /// <summary>
        /// Holds the upper-cased CardCode list from OCRD, paired with the filter used to load it.
        /// The nullable filter is null until the first load.
        /// </summary>
        private static List<String> _cachedCardCodes;
        private static CardCodeFilter? _cachedCardCodeFilter;
        /// <summary>
        /// Holds the same pairing for ItemCode values from OITM.
        /// </summary>
        private static List<String> _cachedItemCodes;
        private static ItemCodeFilter? _cachedItemCodeFilter;
        /// <summary>
        /// Holds one upper-cased value list per "table|field" key. ValidateDynamicData fills it
        /// lazily, and it is not reloaded until RefreshCache.
        /// </summary>
        private static Dictionary<string, List<string>> _dynamicValidationCache;

        /// <summary>
        /// The filter picks which CardType values count as a match. A value outside the listed
        /// cases throws ArgumentOutOfRangeException when the cache is loaded.
        /// </summary>
        internal static void ValidateCardCodeExist(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, CardCodeFilter cardCodeFilter, ref List<BusinessObjectValidationError> result)
        {

            // Upper-casing makes the lookup ignore case, so "c100" is found when the database
            // holds "C100".
            var cardCode = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();

            //Allow empty card codes
            if (String.IsNullOrEmpty(cardCode))
            {
                return;
            }

            // The cache is reloaded whenever a call uses a different filter from the one that
            // filled it.
            if (_cachedCardCodes == null || _cachedCardCodeFilter != cardCodeFilter)
            {
                // WHERE 1=1 lets each case append its condition starting with AND. None leaves the
                // query unfiltered, so every business partner matches.
                var qu = "SELECT CardCode FROM OCRD WHERE 1=1 ";

                switch (cardCodeFilter)
                {
                    case CardCodeFilter.Lead:
                        qu += "AND CardType = 'L'";
                        break;
                    case CardCodeFilter.Customer:
                        qu += "AND CardType = 'C'";
                        break;
                    case CardCodeFilter.Supplier:
                        qu += "AND CardType = 'S'";
                        break;
                    case CardCodeFilter.LeadOrCustomer:
                        qu += "AND (CardType = 'L' OR CardType = 'C')";
                        break;
                    case CardCodeFilter.CustomerOrSupplier:
                        qu += "AND (CardType = 'C' OR CardType = 'S')";
                        break;
                    case CardCodeFilter.LeadOrSupplier:
                        qu += "AND (CardType = 'L' OR CardType = 'S')";
                        break;
                    case CardCodeFilter.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("cardCodeFilter");
                }

                // Stored codes are upper-cased once at load, so Contains is a plain ordinal match.
                // The filter is saved only after the query returns, so a failed load keeps the old
                // state and retries on the next call.
                _cachedCardCodes = B1Recordset.GetArrayAsStrings(qu).Select(x => x.ToUpperInvariant()).ToList();
                // Only one list is kept. Filters Customer, then Supplier, then Customer run the
                // query three times.
                _cachedCardCodeFilter = cardCodeFilter;

            }

            // Contains scans the list linearly. The error records the upper-cased code rather than
            // the value as entered.
            if (!_cachedCardCodes.Contains(cardCode))
            {

                result.Add(
                    new BusinessObjectValidationError(
                    ValidationErrorType.CardCodeDoesNotExist,
                    String.Format(sourceLocationDetails + " - Tested CardCode '{0}' was not found in the database when setting property '{1}'", cardCode, map.B1BusinessObjectPropertyInformation.PropertyName),
                    null,
                    businessObject,
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName,
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    cardCode,
                    -1,
                    -1,
                    map.PropertyInfo.Name)
                    );
            }
        }

        /// <summary>
        /// Works like ValidateCardCodeExist, but against OITM with the flag chosen by the item
        /// filter.
        /// </summary>
        internal static void ValidateItemCodeExist(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, ItemCodeFilter itemCodeFilter, ref List<BusinessObjectValidationError> result)
        {

            var itemCode = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();

            //Allow empty item codes
            if (String.IsNullOrEmpty(itemCode))
            {
                return;
            }


            // As with card codes, the cache is reloaded when the filter changes.
            if (_cachedItemCodes == null || _cachedItemCodeFilter != itemCodeFilter)
            {
                // None selects every item. Each other filter requires its single flag to be 'Y'.
                var qu = "SELECT ItemCode FROM OITM WHERE 1=1 ";

                switch (itemCodeFilter)
                {
                    case ItemCodeFilter.Inventory:
                        qu += "AND InvntItem='Y'";
                        break;
                    case ItemCodeFilter.Sales:
                        qu += "AND SellItem='Y'";
                        break;
                    case ItemCodeFilter.Purchase:
                        qu += "AND PrchseItem='Y'";
                        break;
                    case ItemCodeFilter.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("itemCodeFilter");
                }

                _cachedItemCodes = B1Recordset.GetArrayAsStrings(qu).Select(x => x.ToUpperInvariant()).ToList();
                _cachedItemCodeFilter = itemCodeFilter;

            }

            // A missing code yields ItemCodeDoesNotExist with -1 for both lengths.
            if (!_cachedItemCodes.Contains(itemCode))
            {

                result.Add(
                    new BusinessObjectValidationError(
                    ValidationErrorType.ItemCodeDoesNotExist,
                    String.Format(sourceLocationDetails + " - Tested ItemCode '{0}' was not found in the database when setting property '{1}'", itemCode, map.B1BusinessObjectPropertyInformation.PropertyName),
                    null,
                    businessObject,
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName,
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    itemCode,
                    -1,
                    -1,
                    map.PropertyInfo.Name)
                    );
            }
        }

        /// <summary>
        /// Values are compared as upper-case strings against the linked field of the linked table,
        /// one cached list per table and field.
        /// </summary>
        internal static void ValidateDynamicData(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, ref List<BusinessObjectValidationError> result)
        {

            // This is assigned only on paths that go on to the lookup. Every skip returns first.
            string stringValue;

            //Ignore zero values on integers to allow un-set values (commonly populated with UpdateRelatedProperties)

            switch (map.ValueType)
            {
                case B1ValueType.String:
                    var stringResult = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();

                    if (String.IsNullOrEmpty(stringResult))
                    {
                        return;
                    }

                    stringValue = stringResult;
                    break;
                // ReadOnly maps are read as integers like Integer ones, so zero skips them too. A
                // value of 42 becomes the text "42" for the lookup.
                case B1ValueType.ReadOnly:
                case B1ValueType.Integer:
                    var intReuslt = B1BusinessObjectController.GetValueAsInteger(map, businessObject);

                    if (intReuslt == 0)
                    {
                        return;
                    }

                    stringValue = intReuslt.ToString().ToUpperInvariant();
                    break;
                // Null counts as unset and is skipped. Here 0 is looked up, unlike in the Integer
                // case.
                case B1ValueType.NullableInteger:

                    var nullableIntReuslt = B1BusinessObjectController.GetValueAsNullableInteger(map, businessObject);
                    if (nullableIntReuslt != null)
                    {
                        stringValue = nullableIntReuslt.Value.ToString().ToUpperInvariant();

                    }
                    else
                    {
                        return;
                    }

                    break;
                // Any other value type is not checked at all.
                default:
                    return;
            }


            var tableName = map.B1BusinessObjectPropertyInformation.LinkedTable;
            // For table "T" and field "F" the key is "T|F", so maps sharing a linked field share
            // one list and one query.
            var cacheKey = tableName + "|" + map.B1BusinessObjectPropertyInformation.LinkedField;

            // The cache is keyed by table and field name, so each linked field has its own list.
            if (_dynamicValidationCache == null || !(_dynamicValidationCache.ContainsKey(cacheKey)))
            {

                var fieldName = map.B1BusinessObjectPropertyInformation.LinkedField;


                // Field and table names go straight into the SQL text, and the whole column is
                // read with no filter.
                var query = String.Format("SELECT {0} FROM {1}", fieldName, tableName);

                // The dictionary is created on the first miss, and also after RefreshCache has set
                // it to null.
                if (_dynamicValidationCache == null)
                {
                    _dynamicValidationCache = new Dictionary<string, List<string>>();
                }

                _dynamicValidationCache.Add(cacheKey, B1Recordset.GetArrayAsStrings(query).Select(x => x.ToUpperInvariant()).ToList());
            }

            // The message labels the value with the mapped .NET property name and shows the
            // upper-cased text tested.
            if (!_dynamicValidationCache[cacheKey].Contains(stringValue))
            {

                result.Add(
                    new BusinessObjectValidationError(
                    ValidationErrorType.ValueDoesNotExistInDatabase,
                    String.Format(sourceLocationDetails + " - Tested {0} '{1}' was not found in the database when setting property '{2}'", map.PropertyInfo.Name, stringValue, map.B1BusinessObjectPropertyInformation.PropertyName),
                    null,
                    businessObject,
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName,
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    stringValue,
                    -1,
                    -1,
                    map.PropertyInfo.Name)
                    );
            }
        }

        /// <summary>
        /// Only the lists are cleared. The remembered filters stay, but a null list alone forces a
        /// reload. B1BusinessObjectValidator.RefreshCache calls this, so it affects every
        /// validator.
        /// </summary>
        public static void RefreshCache()
        {
            _cachedCardCodes = null;
            _cachedItemCodes = null;
            _dynamicValidationCache = null;
        }
    }
}
