/*
 * Renders a stored DevExpress dashboard to a PNG or PDF file without showing it. SaveFile picks
 * the exporter from the requested format. Both exporters rebuild the dashboard through
 * GetDashboardViewerPrepared, which reads its Base64-encoded XML from ExtendedDataStore by key and
 * loads it into an offscreen 1600 by 1200 viewer. The data connection is supplied when the
 * dashboard asks for it, from the connection information stored with the dashboard record.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.DashboardCommon;
using DevExpress.DashboardWin;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using SBO.QuariFen.Model;
using SBO.Logging;
using Shared.Control;
using Shared.Model;

namespace Shared.Control
{
    public class DashboardExportController
    {
        public void SaveDashboardAsImage(string dashboardKey, string path)
        {
            var settings = new ImageExportOptions(ImageFormat.Png);
            var dashboardViewerPrepared = GetDashboardViewerPrepared(dashboardKey);
            dashboardViewerPrepared.ExportToImage(path, settings);
        }

        public void SaveDashboardAsPdf(string dashboardKey, string path)
        {
            var dashboardViewerPrepared = GetDashboardViewerPrepared(dashboardKey);
            dashboardViewerPrepared.ExportToPdf(path);
        }

        public void SaveFile(string dashboardKey, string path, B1DashboardSaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case B1DashboardSaveFormat.Png:
                    SaveDashboardAsImage(dashboardKey, path);
                    break;
                case B1DashboardSaveFormat.Pdf:
                    SaveDashboardAsPdf(dashboardKey, path);
                    break;
                default:
                    // Any format other than Png and Pdf is rejected, with the value carried in the
                    // exception.
                    throw new ArgumentOutOfRangeException("saveFormat", saveFormat, null);
            }
        }

        private static DashboardViewer GetDashboardViewerPrepared(string dashboardKey)
        {
            var database = new ExtendedDataStore();
            var dashboardXmlAsB64 = database.GetData(dashboardKey);
            // Null or empty stored data is treated as a deleted dashboard.
            if (string.IsNullOrEmpty(dashboardXmlAsB64))
            {
                throw new Exception(string.Format("Could not find the dashboard with key: {0}. It has been deleted from the database.", dashboardKey));
            }
            var dashboard = new DevExpress.DashboardCommon.Dashboard();
            // FromBase64String throws FormatException on malformed text before LoadFromXml runs.
            using (var stream = new MemoryStream(Convert.FromBase64String(dashboardXmlAsB64)))
            {
                dashboard.LoadFromXml(stream);
            }

            var printableDashboard = new DashboardViewer
            {
                Height = 1200,
                Width = 1600
            };
            // Custom SQL queries in the dashboard are accepted without the viewer's own
            // validation.
            printableDashboard.ValidateCustomSqlQuery += (sender, args) => args.Valid = true;

            // Raised when a data source is about to connect. The handler fetches the dashboard
            // record again by key and its connection information by the stored key. When both
            // exist, it sets MS SQL parameters that use Windows authentication or the stored SQL
            // login. If either lookup returns null, the dashboard's own parameters stay.
            printableDashboard.ConfigureDataConnection += (sender, e) =>
            {
                var configuration = DashboardController.Instance.GetByCode(dashboardKey, false);
                if (configuration != null)
                {
                    var databaseInformationFromKey = DashboardConnectionInformationController.GetDatabaseInformationFromKey(configuration.DatabaseInformation);
                    if (databaseInformationFromKey != null)
                    {
                        if (databaseInformationFromKey.UseIntegratedSecurity)
                        {
                            e.ConnectionParameters = new MsSqlConnectionParameters(databaseInformationFromKey.Server, databaseInformationFromKey.Database, string.Empty, string.Empty, MsSqlAuthorizationType.Windows);
                        }
                        else
                        {
                            e.ConnectionParameters = new MsSqlConnectionParameters(databaseInformationFromKey.Server, databaseInformationFromKey.Database, databaseInformationFromKey.DatabaseUsername, databaseInformationFromKey.DatabasePassword, MsSqlAuthorizationType.SqlServer);
                        }
                    }
                }
            };

            // A connection failure is turned into an exception thrown from this handler, with the
            // event arguments appended to the message.
            printableDashboard.ConnectionError += (sender, args) => { throw new Exception("Error connecting to the data source specified in the dashboard: " + args); };
            printableDashboard.CustomParameters += (sender, args) => { };
            printableDashboard.EnableWaitForm = false;
            printableDashboard.Dashboard = dashboard;

            return printableDashboard;
        }
    }

}
