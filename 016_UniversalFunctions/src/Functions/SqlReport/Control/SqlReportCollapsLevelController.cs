/*
 * Builds the code-to-label pairs for collapse levels 0 to 10. Levels 0, 1 and 2 carry translated
 * descriptions of their grouping, and the rest show only the number. Every label starts with a
 * space.
 */
using System.Collections.Generic;
using SBO.UI;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.SqlReport.Control
{
    public static class SqlReportCollapsLevelController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            return new Dictionary<string, string>()
            {
                {"0", " 0 (" + Translation.NoGrouping + ")"},
                {"1", " 1 (" + Translation.GroupByThe1stColumn + ")"},
                {"2", " 2 (" + Translation.GroupByThe1stAndThenThe2ndColumn + ")"},
                {"3", " 3"},
                {"4", " 4"},
                {"5", " 5"},
                {"6", " 6"},
                {"7", " 7"},
                {"8", " 8"},
                {"9", " 9"},
                {"10", " 10"}
            };
        }
    }
}
