/*
 * Decides whether a master-data record is active on a given day from its valid and frozen flags
 * and date ranges. The business-partner and item overloads that take these values pass them
 * straight to IsActive. The overloads that take a code first read them from one database row
 * through IsDataActive, and they differ only in the table and key column they pass. Overloads
 * without a date check against DateTime.Today. Dates in year 1899 count as unset. A record is
 * active when it is not frozen and, if its valid flag is set, the day falls inside its valid
 * range.
 */
using System;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public class MasterDataLogic
    {
        /// <summary>
        /// Check validity of the business partner using todays date
        /// </summary>
        public static bool IsBusinessPartnerActive(bool validChecked, DateTime validFrom, DateTime validTo, bool frozenChecked, DateTime frozenFrom, DateTime frozenTo)
        {
            return IsBusinessPartnerActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, DateTime.Today);
        }

        /// <summary>
        /// Check validity of the business partner using a spesific date
        /// </summary>
        public static bool IsBusinessPartnerActive(bool validChecked, DateTime validFrom, DateTime validTo, bool frozenChecked, DateTime frozenFrom, DateTime frozenTo, DateTime dateToCheck)
        {
            return IsActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, dateToCheck);
        }

        /// <summary>
        /// Check validity of the Item using todays date
        /// </summary>
        public static bool IsItemActive(bool validChecked, DateTime validFrom, DateTime validTo, bool frozenChecked, DateTime frozenFrom, DateTime frozenTo)
        {
            return IsItemActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, DateTime.Today);
        }

        /// <summary>
        /// Check validity of the Item using a spesific date
        /// </summary>
        public static bool IsItemActive(bool validChecked, DateTime validFrom, DateTime validTo, bool frozenChecked, DateTime frozenFrom, DateTime frozenTo, DateTime dateToCheck)
        {
            return IsActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, dateToCheck);
        }

        /// <summary>
        /// Frozen takes priority over valid: the result is true only when isFrozen is false and
        /// isValid is true. Both kinds of bound are inclusive, and the comparisons include the time
        /// of day, so a start bound with a time after midnight does not cover a dateToCheck at
        /// midnight on that same day.
        /// </summary>
        private static bool IsActive(bool validChecked, DateTime validFrom, DateTime validTo, bool frozenChecked, DateTime frozenFrom, DateTime frozenTo, DateTime dateToCheck)
        {
            // Dates in year 1899 become MinValue here, so every branch below treats them the same
            // as an unset bound.
            validFrom = CheckValidDateTimeMinValue(validFrom);
            validTo = CheckValidDateTimeMinValue(validTo);
            frozenFrom = CheckValidDateTimeMinValue(frozenFrom);
            frozenTo = CheckValidDateTimeMinValue(frozenTo);

            bool isFrozen = false;

            if (frozenChecked)
            {
                // A frozen flag with no dates at all freezes the record on every day.
                if (frozenFrom == DateTime.MinValue && frozenTo == DateTime.MinValue)
                    isFrozen = true;
                else if (frozenFrom == DateTime.MinValue)
                {
                    // With only an end date, the record is frozen on every day up to and including
                    // that date.
                    if (frozenTo >= dateToCheck)
                        isFrozen = true;
                }
                else if (frozenTo == DateTime.MinValue)
                {
                    // With only a start date, the record is frozen from that day onward.
                    if (frozenFrom <= dateToCheck)
                        isFrozen = true;
                }
                else
                {
                    // With both dates, the range is inclusive: frozen from the 5th to the 10th
                    // freezes the 10th but not the 11th.
                    if (frozenFrom <= dateToCheck && frozenTo >= dateToCheck)
                        isFrozen = true;
                }
            }

            // Starts as valid, so a cleared valid flag, or a set flag with neither date, leaves
            // the record valid.
            bool isValid = true;
            if (validChecked)
            {
                if (!(validFrom == DateTime.MinValue && validTo == DateTime.MinValue))
                {
                    // With only an end date, the record is invalid after that end date.
                    // For example, validTo 2020-01-10 makes 2020-01-11 invalid.
                    if (validFrom == DateTime.MinValue)
                    {
                        if (validTo < dateToCheck)
                            isValid = false;
                    }
                    else if (validTo == DateTime.MinValue)
                    {
                        // With only a start date, the record is invalid on any day before it.
                        if (validFrom > dateToCheck)
                            isValid = false;
                    }
                    else
                    {
                        // With both dates, the day is invalid only when it is strictly after both
                        // or strictly before both. For a range from the 1st to the 20th, the 21st
                        // is after both and fails, while the 20th passes.
                        if (validFrom < dateToCheck && validTo < dateToCheck)
                            isValid = false;
                        if (validFrom > dateToCheck && validTo > dateToCheck)
                            isValid = false;
                    }
                }
            }

            return !isFrozen & isValid;
        }

        /// <summary>
        /// Check validity of the business partner using todays date
        /// </summary>
        public static bool IsBusinessPartnerActive(string cardCode)
        {
            return IsBusinessPartnerActive(cardCode, DateTime.Today);
        }

        /// <summary>
        ///Check validity of the business partner using a spesific date
        /// </summary>
        public static bool IsBusinessPartnerActive(string cardCode, DateTime dateToCheck)
        {
            return IsDataActive(cardCode, "OCRD", "CardCode", dateToCheck);
        }

        /// <summary>
        ///Check validity of the Item using todays date
        /// </summary>
        public static bool IsItemActive(string itemCode)
        {
            return IsItemActive(itemCode, DateTime.Today);
        }

        /// <summary>
        ///Check validity of the Item using a spesific date
        /// </summary>
        public static bool IsItemActive(string itemCode, DateTime dateToCheck)
        {
            return IsDataActive(itemCode, "OITM", "ItemCode", dateToCheck);
        }

        private static bool IsDataActive(string key, string table, string primaryField, DateTime dateToCheck)
        {

            // The key goes into an N'' literal with each single quote doubled, and a null key
            // becomes an empty string. Table and column names are inserted as given, and the shown
            // callers pass literal names.
            string query = String.Format("SELECT validFor, validFrom, validTo, frozenFor, frozenFrom, frozenTo FROM {0} WHERE {1} = N'{2}'", table, primaryField, (key ?? string.Empty).Replace("'", "''"));
            // The using block disposes the record on every path, including the early return from
            // inside it.
            using (IDataLayerRecord dlr = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(query, QueryParsingOptions.DoNotModify))
            {
                // When no row matches, such as for an unknown code, control falls through to
                // return false.
                if (dlr.HasRow)
                {
                    // Each flag counts as set only when the column reads exactly "Y"; any other
                    // value, including lowercase, leaves it cleared.
                    bool validChecked = dlr.GetValueAsString("validFor") == "Y";
                    DateTime validFrom = dlr.GetValueAsDateTime("validFrom");
                    DateTime validTo = dlr.GetValueAsDateTime("validTo");
                    bool frozenChecked = dlr.GetValueAsString("frozenFor") == "Y";
                    DateTime frozenFrom = dlr.GetValueAsDateTime("frozenFrom");
                    DateTime frozenTo = dlr.GetValueAsDateTime("frozenTo");

                    return IsActive(validChecked, validFrom, validTo, frozenChecked, frozenFrom, frozenTo, dateToCheck);
                }
            }
            return false;
        }

        /// <summary>
        /// Maps any date in year 1899, not just one particular day, to DateTime.MinValue, and
        /// returns every other date unchanged.
        /// </summary>
        private static DateTime CheckValidDateTimeMinValue(DateTime value)
        {
            if (value.Year == 1899)
                return DateTime.MinValue;
            return value;
        }
    }
}
