/*
 * Describes a line search: the item to search, the search field, a hash column, the columns
 * searched and optional columns with values to exclude.
 */
using System.Collections.Generic;

namespace Shared.Model
{
    public class LineSearchParameters
    {
        /// <summary>
        /// ExcludeColumns stays null unless a list is passed, and the parameterless constructor
        /// leaves every property null.
        /// </summary>
        public LineSearchParameters(string itemUid, string searchField, string hashcolumn, List<string> searchColumns, List<LineSearchExcludeParameters> excludeColumns = null)
        {
            ExcludeColumns = excludeColumns;
            SearchColumns = searchColumns;
            Hashcolumn = hashcolumn;
            ItemUid = itemUid;
            SearchField = searchField;
        }

        public LineSearchParameters()
        {
        }

        public string ItemUid { get; set; }

        public string Hashcolumn { get; set; }

        public string SearchField { get; set; }

        public List<string> SearchColumns { get; set; }

        public List<LineSearchExcludeParameters> ExcludeColumns { get; set; }
    }
}
