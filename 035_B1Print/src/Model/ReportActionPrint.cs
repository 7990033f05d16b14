/*
 * Holds printer settings for a print action: printer name, copies, page range and whether a
 * printer dialog is used. Copies and page bounds are kept as strings and are not parsed or checked
 * here.
 */
namespace B1Print.Model
{
    public class ReportActionPrint
    {
        public ReportActionPrint(string printerName, string numberOfCopies, bool usePrinterDialog, string fromPage, string toPage)
        {
            PrinterName = printerName;
            NumberOfCopies = numberOfCopies;
            UsePrinterDialog = usePrinterDialog;
            ToPage = toPage;
            FromPage = fromPage;
        }

        public string PrinterName { get; private set; }
        public string NumberOfCopies { get; private set; }
        public string FromPage { get; private set; }
        public string ToPage { get; private set; }
        public bool UsePrinterDialog { get; private set; }
    }
}
