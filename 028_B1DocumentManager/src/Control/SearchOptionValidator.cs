/*
 * Validates SearchOptions before a search runs. It returns false and appends one bracketed,
 * translated message to errors for each rule that fails.
 */
using System;
using B1DocumentManager.Model;
using B1DocumentManager.LRF;

namespace B1DocumentManager.Control
{
    public static class SearchOptionValidator
    {
        public static bool Validate(SearchOptions searchOptions, out string errors)
        {
            bool retVal = true;

            errors = string.Empty;

            // A ToDate of DateTime.MinValue means no end date, so the date order is not checked in
            // that case.
            if (searchOptions.FromDate > searchOptions.ToDate && searchOptions.ToDate != DateTime.MinValue)
            {
                retVal = false;
                errors += string.Format("[{0}] ", Translation.FromDateIsLaterThanToDate);
            }

            // When file search is off, at least one object type is required, even if SAP Business
            // One search is on.
            if ((!searchOptions.SearchInFiles && !searchOptions.SearchInSapBusinessOne) ||
                (!searchOptions.SearchInFiles && searchOptions.ObjectTypesToIncludeInSearch.Count == 0))
            {
                retVal = false;
                errors += string.Format("[{0}] ", Translation.ChooseAtLeastOneThingToSearchFor);
            }

            return retVal;
        }
    }
}
