/*
 * Fetches the layout for a document code from the report service and saves it as an XML file.
 */
using SBO.DI.Services;

namespace PLDExtensions.Control
{
    public static class ExportController
    {
        public static void Export(string docCode, string filename)
        {
            var reportService = new B1ReportService();
            var reportLayout = reportService.GetReportLayout(docCode);

            reportLayout.ToXMLFile(filename);
        }
    }
}
