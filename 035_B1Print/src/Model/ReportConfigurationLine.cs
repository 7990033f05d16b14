/*
 * Ties one report definition to the action to run for each report event: print, preview, email,
 * add, PDF, Word, Excel, document printing, SMS and fax. A slot left null means the line does not
 * react to that event, which ShouldReactOnEvent checks. Every property can be reassigned, and the
 * parameterless constructor leaves all slots null.
 */
using System;

namespace B1Print.Model
{
    public class ReportConfigurationLine
    {
        public int DocEntry { get; set; }
        public CrystalReportDefinition CrystalReportDefinition { get; set; }
        public ReportAction PrintAction { get; set; }
        public ReportAction PreviewAction { get; set; }
        public ReportAction EmailAction { get; set; }
        public ReportAction AddAction { get; set; }
        public ReportAction PdfAction { get; set; }
        public ReportAction WordAction { get; set; }
        public ReportAction ExcelAction { get; set; }
        public ReportAction DocumentPrintingAction { get; set; }
        public ReportAction SmsAction { get; set; }
        public ReportAction FaxAction { get;set; }

        /// <summary>
        /// Arguments are positional in the same order as the properties above, so swapping two
        /// actions in a call silently moves them to the wrong events.
        /// </summary>
        public ReportConfigurationLine(int docEntry, CrystalReportDefinition crystalReportDefinition, ReportAction printAction, ReportAction preveiwAction, ReportAction emailAction, ReportAction addAction, ReportAction pdfAction, ReportAction wordAction, ReportAction excelAction, ReportAction documentPrintingAction, ReportAction smsAction, ReportAction faxAction)
        {
            DocEntry = docEntry;
            CrystalReportDefinition = crystalReportDefinition;
            PrintAction = printAction;
            PreviewAction = preveiwAction;
            EmailAction = emailAction;
            AddAction = addAction;
            PdfAction = pdfAction;
            WordAction = wordAction;
            ExcelAction = excelAction;
            DocumentPrintingAction = documentPrintingAction;
            SmsAction = smsAction;
            FaxAction = faxAction;
        }

        public ReportConfigurationLine()
        {
        }

        /// <summary>
        /// Maps the event to its action slot and reports whether that slot is set; e.g. EmailButton
        /// with a non-null EmailAction returns true, and with a null one false. Any event value
        /// outside the ten listed cases throws ArgumentOutOfRangeException instead of returning
        /// false, so adding a ReportEvent member needs a new case here.
        /// </summary>
        public bool ShouldReactOnEvent(ReportEvent reportEvent)
        {
            switch (reportEvent)
            {
                case ReportEvent.PrintButton:
                    return PrintAction != null;
                case ReportEvent.PrintPreviewButton:
                    return PreviewAction != null;
                case ReportEvent.AddDocument:
                    return AddAction != null;
                case ReportEvent.EmailButton:
                    return EmailAction != null;
                case ReportEvent.PdfButton:
                    return PdfAction != null;
                case ReportEvent.WordButton:
                    return WordAction != null;
                case ReportEvent.ExcelButton:
                    return ExcelAction != null;
                case ReportEvent.DocumentPrinting:
                    return DocumentPrintingAction != null;
                case ReportEvent.SmsButton:
                    return SmsAction != null;
                    case ReportEvent.FaxButton: 
                    return FaxAction != null ;
                default:
                    throw new ArgumentOutOfRangeException("reportEvent");
            }
        }
    }
}
