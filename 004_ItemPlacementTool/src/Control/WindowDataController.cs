/*
 * Holds a fixed table of layout data for the system forms the tool supports, and answers whether a
 * form type is covered and with what data. Each row pairs a form type with two more item id
 * strings, a table name and five integers whose meaning lies in WindowData. Every lookup rebuilds
 * the table and scans it for an exact form type match. RemoveTabController uses IsActiveForForm to
 * decide whether a non-UDO form gets the remove-tab option.
 */
using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public static class WindowDataController
    {
        /// <summary>
        /// Builds a new list of all forty WindowData objects on every call. Rows are therefore
        /// never shared between calls, and a change to one returned object is not seen by the next
        /// lookup.
        /// </summary>
        private static IEnumerable<WindowData> GetWindowData()
        {
            // Several form types share one table name and identical numbers, e.g. 133, 60090,
            // 60091, 65302 to 65305 and 65307 all use OINV. Only the form type in the first
            // position tells those rows apart. No form type appears twice, so a form type lookup
            // has at most one match.
            var windowsData = new List<WindowData>
                                  {
                                      new WindowData("134", "3", "9", "OCRD", 10, 130, 143, 455, 26),
                                      new WindowData("651", "65", "51", "OCLG", 11, 090, 137, 280, 23),
                                      new WindowData("1250000100", "1250000025", "1320000072", "OOAT", 10, 105, 143, 160, 10),
                                      new WindowData("149", "112", "139", "OQUT", 10, 120, 143, 320, 15),
                                      new WindowData("139", "112", "139", "ORDR", 10, 120, 143, 320, 14),
                                      new WindowData("140", "112", "139", "ODLN", 10, 120, 143, 320, 14),
                                      new WindowData("180", "112", "139", "ORDN", 10, 120, 143, 320, 14),
                                      new WindowData("65308", "112", "139", "ODPI", 10, 120, 143, 320, 14), // AR Down Payment
                                      new WindowData("65300", "112", "139", "ODPI", 10, 120, 143, 320, 14), // AR UDO Finance Charge
                                      new WindowData("133", "112", "139", "OINV", 10, 120, 143, 320, 14),
                                      new WindowData("60090", "112", "139", "OINV", 10, 120, 143, 320, 14),
                                      new WindowData("179", "112", "139", "ORIN", 10, 120, 143, 320, 14),
                                      new WindowData("60091", "112", "139", "OINV", 10, 120, 143, 320, 14),
                                      new WindowData("65302", "112", "139", "OINV", 10, 120, 143, 320, 14), // AR Invoice custom 1
                                      new WindowData("65303", "112", "139", "OINV", 10, 120, 143, 320, 14), // AR Invoice custom 2
                                      new WindowData("65304", "112", "139", "OINV", 10, 120, 143, 320, 14), // AR Invoice custom 3
                                      new WindowData("65305", "112", "139", "OINV", 10, 120, 143, 320, 14), // AR Invoice custom 4
                                      new WindowData("65307", "112", "139", "OINV", 10, 120, 143, 320, 14), // SD Invoice Creation Form

                                      new WindowData("1470000200", "112", "139", "OPRQ", 10, 120, 143, 320, 14),
                                      new WindowData("540000988", "112", "139", "OPQT", 10, 120, 143, 320, 14),
                                      new WindowData("142", "112", "139", "OPOR", 10, 120, 143, 320, 14),
                                      new WindowData("143", "112", "139", "OPDN", 10, 120, 143, 320, 14),
                                      new WindowData("182", "112", "139", "ORPD", 10, 120, 143, 320, 14),
                                      new WindowData("65309", "112", "139", "ODPO", 10, 120, 143, 320, 14), // AP Down Payment
                                      new WindowData("65301", "112", "139", "ODPO", 10, 120, 143, 320, 14), // AP UDO Finance Charge

                                      new WindowData("141", "112", "139", "OPCH", 10, 120, 143, 320, 14),
                                      new WindowData("181", "112", "139", "ORPC", 10, 120, 143, 320, 14),
                                      new WindowData("60092", "112", "139", "OPCH", 10, 120, 143, 320, 14),
                                      new WindowData("65306", "112", "139", "OPCH", 10, 120, 143, 320, 14), // AP Invoice custom 1

                                      new WindowData("150", "3", "9", "OITM", 10, 130, 143, 440, 27),
                                      new WindowData("720", "1320000079", "1320000080", "OIGE", 10, 100, 130, 270, 10),
                                      new WindowData("721", "1320000079", "1320000080", "OIGN", 10, 100, 130, 270, 10),
                                      new WindowData("940", "1320000081", "1320000082", "OWTR", 10, 100, 130, 300, 7),
                                      new WindowData("65211", "35", "36", "OWOR", 10, 130, 143, 320, 12),
                                      new WindowData("320", "4", "7", "OOPR", 10, 130, 143, 300, 11),
                                      new WindowData("60110", "146", "158", "OSCL", 10, 115, 165, 340, 8),
                                      new WindowData("60150", "106", "39", "OINS", 10, 134, 122, 340, 11),
                                      new WindowData("60126", "48", "51", "OCTR", 10, 120, 120, 280, 11),
                                      new WindowData("60120", "33", "34", "OSLT", 10, 100, 100, 220, 6),
                                      new WindowData("60100", "26", "143", "OHEM", 10, 115, 90, 470, 16), // Properties one for Employee
                                  };
            return windowsData;
        }

        /// <summary>
        /// Performs the same linear scan as IsActiveForForm but returns the matching row, for
        /// callers that need its values rather than a yes or no.
        /// </summary>
        public static WindowData GetWindowData(string formType)
        {
            // Exact, case-sensitive match on FormType; returns null for a form type not in the
            // table.
            return (from windowData in GetWindowData()
                    where windowData.FormType == formType
                    select windowData).FirstOrDefault();
        }

        public static bool IsActiveForForm(string formUid)
        {
            // The argument is compared with FormType, so it must be a form type string as stored
            // in the table: "139" returns true, while "UDO_X" or an unlisted form returns false.
            return GetWindowData().Any(windowData => windowData.FormType == formUid);
        }
    }
}
