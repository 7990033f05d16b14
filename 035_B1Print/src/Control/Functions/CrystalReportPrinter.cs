/*
 * Prints a Crystal Reports document to a printer. If a ready PrinterSettings object is passed, it
 * is used as is. Otherwise a new one is filled from the printer name, copy count and page range.
 * Page settings are then built from whichever settings were chosen, and any engine error is
 * rethrown with a hint about the report definition.
 */
using System;
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports.Engine;

namespace B1Print.Control.Functions
{
    public static class CrystalReportPrinter
    {
        // Print report to actual printer using print settings
        public static void Print(ReportDocument reportDocument, string printerName, int numberOfCopies, int fromPage, int toPage, PrinterSettings onTheFlyPrinterSettings)
        {
            // Create printer settings
            var printerSettings = new PrinterSettings();

            // Use persisted print settings and override printer name if so configured
            if (onTheFlyPrinterSettings != null)
                printerSettings = onTheFlyPrinterSettings;

            // Use specified printer and configured settings
            else
            {
                // An empty or null name keeps the default printer that a new PrinterSettings
                // starts with.
                if (!String.IsNullOrEmpty(printerName))
                    printerSettings.PrinterName = printerName;

                // Only counts above one are applied, so 0 or a negative count prints one copy.
                // Convert.ToInt16 throws OverflowException above 32767.
                if (numberOfCopies > 1)
                    printerSettings.Copies = Convert.ToInt16(numberOfCopies);

                // The range is applied only when both bounds are positive and ordered. For
                // example, 2 and 5 print pages 2 to 5, while 5 and 2, or 0 and 3, print every
                // page.
                if (fromPage > 0 && toPage > 0 && toPage >= fromPage)
                {
                    printerSettings.FromPage = fromPage;
                    printerSettings.ToPage = toPage;
                    printerSettings.PrintRange = PrintRange.SomePages;
                }
            }

            // Create page settings
            var pageSettings = new PageSettings(printerSettings);

            // Print report
            try
            {
                reportDocument.PrintToPrinter(printerSettings, pageSettings, false);
            }
            catch (Exception ex)
            {
                // The engine's message is appended to the hint, and the engine exception is kept
                // as the inner exception.
                throw new Exception("Error printing from Crystal Report. Please check the Crystal Report and its report definition (possible missing paramteres): " + ex.Message, ex);
            }
        }
    }
}
