/*
 * Holds one line of the configuration wizard as strings rather than loaded objects: a report
 * definition entry and one action entry per event. Unlike ReportConfigurationLine it has no SMS or
 * fax entry, and all values are fixed after construction.
 */
namespace B1Print.Model
{
    public class ReportConfigurationWizardLine
    {
        public string CrystalReportDefinition { get; private set; }
        public string PrintAction { get; private set; }
        public string PreviewAction { get; private set; }
        public string EmailAction { get; private set; }
        public string AddAction { get; private set; }
        public string PdfAction { get; private set; }
        public string WordAction { get; private set; }
        public string ExcelAction { get; private set; }
        public string DocumentPrintingAction { get; private set; }

        /// <summary>
        /// All nine values are strings in the same order as the properties; nothing checks that
        /// they are set or refer to existing records.
        /// </summary>
        public ReportConfigurationWizardLine(string crystalReportDefinition, string printAction, string previewAction,
                                             string emailAction, string addAction, string pdfAction,
                                             string wordAction, string excelAction, string documentPrintingAction)
        {
            CrystalReportDefinition = crystalReportDefinition;
            PrintAction = printAction;
            PreviewAction = previewAction;
            EmailAction = emailAction;
            AddAction = addAction;
            PdfAction = pdfAction;
            WordAction = wordAction;
            ExcelAction = excelAction;
            DocumentPrintingAction = documentPrintingAction;
        }
    }
}
