/*
 * Lists the two viewer choices, internal and external. Each key is the integer value of a
 * ReportViewerType member in invariant-culture text, paired with a translated caption, and
 * CrystalReportDisplayer switches on the same members.
 */
using System.Collections.Generic;
using System.Globalization;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public class CrystalReportViewerTypeController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            return new Dictionary<string, string>
                   {
                       { ((int)ReportViewerType.InternalViewer).ToString(CultureInfo.InvariantCulture), Translation.Internal },
                       { ((int)ReportViewerType.ExternalViewer).ToString(CultureInfo.InvariantCulture), Translation.External },
                   };
        }
    }
}
