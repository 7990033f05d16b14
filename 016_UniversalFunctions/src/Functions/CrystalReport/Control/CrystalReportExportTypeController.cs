/*
 * Lists the formats a report can be exported to. Each key is the integer value of a
 * CrystalReportSaveFormat member in invariant-culture text, and each caption is fixed English
 * text. CrystalReportSaver maps these same members to Crystal export types and treats any value it
 * does not match as PDF.
 */
using System.Collections.Generic;
using System.Globalization;
using UniversalFunctions.Functions.CrystalReport.Model;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public static class CrystalReportExportTypeController
    {
        public static Dictionary<string, string> GetAsValidValues()
        {
            return new Dictionary<string, string>
                                     {
                                         { ((int) CrystalReportSaveFormat.Pdf).ToString(CultureInfo.InvariantCulture), "PDF" },
                                         { ((int) CrystalReportSaveFormat.Word).ToString(CultureInfo.InvariantCulture), "Word" },
                                         { ((int) CrystalReportSaveFormat.Excel).ToString(CultureInfo.InvariantCulture), "Excel" },
                                         { ((int) CrystalReportSaveFormat.Rtf).ToString(CultureInfo.InvariantCulture), "RTF" },
                                         { ((int) CrystalReportSaveFormat.RtfEditable).ToString(CultureInfo.InvariantCulture), "RTF (Editable)" },
                                     };
        }
    }
}
