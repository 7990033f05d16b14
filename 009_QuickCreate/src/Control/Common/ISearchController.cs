/*
 * Contract that each provider's search controller fulfils: run a search, and report a hit's
 * company status.
 */
using System.Collections.Generic;
using QuickCreate.Model;

namespace QuickCreate.Control.Common
{
    public interface ISearchController
    {
        List<SearchResult> PerformSearch(Search searchCriteria);
        KeyValuePair<bool, string> GetCompanyStatus(SearchResult result);
    }
}
