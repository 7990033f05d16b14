/*
 * Bundles one search request: a search term, the object types to search with their filters, a date
 * range, a result limit and a notification text. The constructor stores every argument as given
 * except the term.
 */
using System;

namespace BusinessObjectSearch.Model
{
    public class SearchOptions
    {
        public SearchOptions(string searchTerm, System.Collections.Generic.List<SearchObjects> searchObjects, DateTime fromDate, DateTime toDate, int searchResultLimit, string notificationDuringSearch)
        {
            FromDate = fromDate;
            NotificationDuringSearch = notificationDuringSearch;
            SearchResultLimit = searchResultLimit;
            SearchObjects = searchObjects;
            // The term is passed through PrepareAsSqlValue, so SearchTerm holds that call's result
            // rather than the raw input.
            SearchTerm = Elderix.Utilities.StringHelper.PrepareAsSqlValue(searchTerm);
            ToDate = toDate;
        }

        public int SearchResultLimit { get; private set; }

        public DateTime FromDate { get; private set; }

        public System.Collections.Generic.List<SearchObjects> SearchObjects { get; private set; }

        public string SearchTerm { get; private set; }

        public DateTime ToDate { get; private set; }

        public string NotificationDuringSearch { get; private set; }
    }
}
