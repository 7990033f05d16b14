/*
 * Bundles what a dashboard editor works on: the dashboard code, its XML text and a
 * DatabaseInformation object, all settable after construction.
 */
using SBO.QuariFen.Model;

namespace Shared.Model
{
    public class DashboardEditorModel
    {
        public string Code { get; set; }

        public string Xml { get; set; }

        public DatabaseInformation DatabaseInformation { get; set; }

        public DashboardEditorModel(string code, string xml, DatabaseInformation databaseInformation)
        {
            Code = code;
            Xml = xml;
            DatabaseInformation = databaseInformation;
        }
    }
}
