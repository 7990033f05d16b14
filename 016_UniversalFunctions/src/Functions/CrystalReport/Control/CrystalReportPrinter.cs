/*
 * Sends a loaded report to a printer, using the named printer (or the system default when the name
 * is empty) and the requested copy count. Any failure is rethrown as PrintReportException with a
 * translated message that includes the original error text.
 */
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public static class CrystalReportPrinter
    {
        public static void Print(CrystalDecisions.CrystalReports.Engine.ReportDocument doc, string printReportPrinter, int numberOfCopies)
        {
            try
            {
                var pSettings = new System.Drawing.Printing.PrinterSettings();

                if (printReportPrinter != string.Empty)
                {
                    pSettings.PrinterName = printReportPrinter;
                }
                // A count of one or less keeps the default copies. Larger counts are converted to
                // short, which throws above 32767, and that is then reported as a print error.
                if (numberOfCopies > 1)
                {
                    pSettings.Copies = System.Convert.ToInt16(numberOfCopies);
                }
                var pgSettings = new System.Drawing.Printing.PageSettings(pSettings);
                doc.PrintToPrinter(pSettings, pgSettings, false);
            }
            catch (System.Exception ex)
            {
                throw new PrintReportException(Translation.ErrorDuringPrintOfReport + " (" + ex.Message + ")", ex);
            }
        }
    }
}
