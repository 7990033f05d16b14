/*
 * Sets the Printed flag to 'Y' on a document row, choosing the statement by table. A fixed list of
 * tables is left untouched, pick lists are updated by AbsEntry, and any other table name that
 * passes an identifier check is updated by DocEntry.
 */
using System.Text.RegularExpressions;
using SBO.DataAccess;
using SBO.Logging;

namespace B1Print.Control
{
    public static class MarkAsPrintedController
    {
        public static void MarkAsPrinted(int docEntry, string table)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: MarkAsPrinted - Begin", ExtendedLogCategory.DataAccess);

            // A non-positive entry or a missing table updates nothing and returns before the End
            // log entry.
            if (docEntry <= 0 || string.IsNullOrEmpty(table))
            {
                return;
            }

            switch (table)
            {
                // These tables are skipped, but the End entry is still logged.
                case "OOPR":
                case "OCLG":
                case "OSLT":
                case "OITT":
                case "OINS":
                case "OCRD":
                case "OSCL":
                    break;
                case "OPKL":
                    MarkPickListAsPrinted(docEntry);
                    break;
                default:
                    // Names failing the pattern are skipped silently, because the name is
                    // formatted into the SQL text.
                    if (Regex.IsMatch(table, @"^@?[A-Za-z0-9_]+$"))
                    {
                        DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(string.Format("UPDATE {0} SET {1} = 'Y' WHERE DocEntry = {2}", table, "Printed", docEntry));
                    }
                    break;
            }

            Log.WriteExtendedDefaultLogEntry("B1P&D: MarkAsPrinted - End", ExtendedLogCategory.DataAccess);
        }

        /// <summary>
        /// Public entry for pick lists, whose rows are keyed by AbsEntry rather than DocEntry.
        /// Unlike MarkAsPrinted, it neither checks its argument nor logs.
        /// </summary>
        public static void MarkPickListAsPrinted(int absEntry)
        {
            DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(string.Format("UPDATE {0} SET {1} = 'Y' WHERE AbsEntry = {2}", "OPKL", "Printed", absEntry));
        }
    }
}
