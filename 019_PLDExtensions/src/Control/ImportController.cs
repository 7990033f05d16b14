using System;
using System.Globalization;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.DI.Services;

namespace PLDExtensions.Control
{
    public static class ImportController
    {
        private const string LessThanChar = "<";
        private const string GreaterThanChar = ">";

        private const string LessThanCode = "&lt;";
        private const string GreaterThanCode = "&gt;";

        public static string Import(string filename)
        {
            var reportService = new B1ReportService();

            // convert the report from xml to useable layout
            var reportLayout = reportService.GetReportLayoutFromXmlFile(filename);
            // The imported layout is always saved as a new entry owned by the current user.
            reportLayout.Author = Addon.CurrentUsername;
            // The invariant-culture timestamp, e.g. 2024-01-31-14:05:09, keeps names from separate
            // imports distinct to the second.
            reportLayout.Name = String.Format("Imported Report (Please Rename) {0}",
                                              DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss",
                                                                    CultureInfo.InvariantCulture));

            // sometimes the html in SAP B1 is lost in conversion, fix it..
            var items = reportLayout.ReportLayoutItems;
            for (var i = 0; i < items.Count; i++)
            {
                var stringValue = items.Item(i).String;

                // Item text containing the escaped forms &lt; and &gt; is turned back into literal
                // angle brackets before saving.
                if (stringValue.Contains(LessThanCode))
                {
                    // Replace acts on the current item text, so after the first replacement the
                    // second check still sees the updated value.
                    items.Item(i).String = items.Item(i).String.Replace(LessThanCode, LessThanChar);
                }

                if (stringValue.Contains(GreaterThanCode))
                {
                    items.Item(i).String = items.Item(i).String.Replace(GreaterThanCode, GreaterThanChar);
                }
            }

            // save it
            reportService.AddReportLayout(reportLayout);

            // The type code tells the caller which combo box entry to select.
            return reportLayout.TypeCode;
        }
    }
}
