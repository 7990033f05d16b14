/*
 * Names one column by its UID and the values to exclude for it; the caller's list is stored as is,
 * not copied.
 */
using System.Collections.Generic;

namespace Shared.Model
{
    public class LineSearchExcludeParameters
    {
        public LineSearchExcludeParameters(string columnUid, List<string> excludevalues)
        {
            ColumnUid = columnUid;
            Excludevalues = excludevalues;
        }

        public string ColumnUid { get; set; }

        public List<string> Excludevalues { get; set; }
    }
}
