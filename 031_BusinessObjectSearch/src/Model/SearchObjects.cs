/*
 * Describes how to search one object type: strict and conditional field filters, raw advanced
 * filter strings, and flags for including lines, limiting to the current user's data and including
 * closed or frozen data. The constructor sets every value once, and the properties are read-only.
 */
using System.Collections.Generic;

namespace BusinessObjectSearch.Model
{
    public class SearchObjects
    {
        public SearchObjects(string objectType, List<SearchObjectFilter> strictFilter, List<SearchObjectFilter> conditionalFilter, List<string> advancedFilter, bool includeLines, bool currentUserDataOnly, bool includeClosedAndFrozenData)
        {
            // The lists are stored by reference, so the caller's later changes to them show
            // through here, and a null argument stays null.
            ConditionalFilter = conditionalFilter;
            AdvancedFilter = advancedFilter;
            StrictFilter = strictFilter;
            IncludeLines = includeLines;
            ObjectType = objectType;
            CurrentUserDataOnly = currentUserDataOnly;
            IncludeClosedAndFrozenData = includeClosedAndFrozenData;
        }

        public List<SearchObjectFilter> StrictFilter { get; private set; }

        public bool IncludeLines { get; private set; }

        public bool IncludeClosedAndFrozenData { get; private set; }

        public bool CurrentUserDataOnly { get; private set; }

        public List<SearchObjectFilter> ConditionalFilter { get; private set; }

        public List<string> AdvancedFilter { get; private set; }

        public string ObjectType { get; private set; }
    }
}
