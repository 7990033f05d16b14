using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using B1Print.Model;
using CrystalDecisions.CrystalReports.Engine;
using Elderix.Crystal.Control;
using Elderix.Crystal.Model;
using SAPbobsCOM;
using SBO.Logging;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using Shared.Control;
using Shared.Model;

namespace B1Print.Control
{
    /// <summary>
    /// The parts of a report execution shared by the window (UI) and the batch/server (DI) paths: which
    /// action a configuration line runs for an event, and loading (and caching) the report of a line
    /// without any window.
    /// </summary>
    internal static class ReportExecutionControllerHelper
    {
        /// <summary>
        /// Keyword a stored report path may start with; it stands for the shared folder of the base
        /// configuration, so the definitions survive a move of that folder.
        /// </summary>
        public const string SharedFolderKeyword = "$[SHARED_FOLDER]";

        /// <summary>The action of the line for the event; null when the line has none.</summary>
        public static ReportAction GetActionToPerform(ReportEvent reportEvent, ReportConfigurationLine configurationLine)
        {
            switch (reportEvent)
            {
                case ReportEvent.PrintButton:
                    return configurationLine.PrintAction;
                case ReportEvent.PrintPreviewButton:
                    return configurationLine.PreviewAction;
                case ReportEvent.AddDocument:
                    return configurationLine.AddAction;
                case ReportEvent.EmailButton:
                    return configurationLine.EmailAction;
                case ReportEvent.PdfButton:
                    return configurationLine.PdfAction;
                case ReportEvent.WordButton:
                    return configurationLine.WordAction;
                case ReportEvent.ExcelButton:
                    return configurationLine.ExcelAction;
                case ReportEvent.DocumentPrinting:
                    return configurationLine.DocumentPrintingAction;
                case ReportEvent.SmsButton:
                    return configurationLine.SmsAction;
                case ReportEvent.FaxButton:
                    return configurationLine.FaxAction;
                default:
                    throw new ArgumentOutOfRangeException("reportEvent");
            }
        }

        /// <summary>Replaces the shared-folder keyword (any case) with the configured shared folder.</summary>
        public static string ReplaceSharedFolder(string path)
        {
            if (string.IsNullOrEmpty(path) || path.IndexOf(SharedFolderKeyword, StringComparison.OrdinalIgnoreCase) < 0)
            {
                return path;
            }

            string sharedFolder = (BaseConfigurationController.GetBaseConfiguration().SharedFolder ?? string.Empty).TrimEnd('\\');
            return Regex.Replace(path, Regex.Escape(SharedFolderKeyword), sharedFolder.Replace("$", "$$"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Loads the report of the line, pointed at the database its definition names, with the given
        /// parameters; the report the caller cached under the line's definition code during a batch is
        /// reused. A load failure is logged and gives a report whose document is null, as on the window path.
        /// </summary>
        public static Report GetReportToUse(ExecutionSource executionSource, ReportConfigurationLine configurationLine, Dictionary<string, object> parameters,
                                            Dictionary<string, Report> cachedReports, string eventFormType, ExternalFormPrintingData externalFormPrintingData,
                                            EventParameters eventParameters)
        {
            string reportPath = ReplaceSharedFolder(configurationLine.CrystalReportDefinition.CrystalReportFilePath);

            Report cached;
            if (cachedReports != null && cachedReports.TryGetValue(configurationLine.CrystalReportDefinition.Code, out cached) && cached.ReportDocument != null)
            {
                return cached;
            }

            ReportDocument reportDocument = null;
            try
            {
                DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();
                string server = null;
                string database = null;
                string username = databaseInformation.DatabaseUsername;
                string password = databaseInformation.DatabasePassword;
                bool integratedSecurity = false;
                bool switchConnection = false;
                bool useDataSourceInfo = false;
                DatabaseSource databaseSource = SBO.QuariFen.Addon.IsHanaConnection ? DatabaseSource.Hana : DatabaseSource.MicrosoftSqlServer;

                switch (configurationLine.CrystalReportDefinition.ReportDataSource)
                {
                    case ReportDatasource.AsInReport:
                        break;
                    case ReportDatasource.ThisDatabase:
                    case ReportDatasource.ThisDatabaseCompatibleConnection:
                        server = databaseInformation.Server;
                        database = databaseInformation.Database;
                        integratedSecurity = databaseInformation.UseIntegratedSecurity;
                        switchConnection = true;
                        useDataSourceInfo = configurationLine.CrystalReportDefinition.ReportDataSource == ReportDatasource.ThisDatabaseCompatibleConnection;
                        break;
                    case ReportDatasource.CustomConnection:
                        string code = configurationLine.CrystalReportDefinition.CustomReportDataSource;
                        AdditionalDatabaseInformation adi = AdditionalDatabaseInformationController.GetByKey(code);
                        if (adi == null)
                        {
                            throw new Exception(string.Format(LRF.Translation.TheCustomReportConnectionWithCodeNoLongerExist, code));
                        }
                        server = adi.DatabaseServer;
                        database = adi.Database;
                        integratedSecurity = adi.UseIntegratedSecurity;
                        username = adi.DatabaseUsername;
                        password = adi.DatabasePassword;
                        databaseSource = adi.ServerTypeAsEnum == BoDataServerTypes.dst_HANADB ? DatabaseSource.Hana : DatabaseSource.MicrosoftSqlServer;
                        switchConnection = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                reportDocument = CrystalReportController.GetReportDocument(reportPath, server, database, username, password, integratedSecurity,
                                                                           useDataSourceInfo, switchConnection, parameters, databaseSource);
            }
            catch (Exception ex)
            {
                Log.DefaultLog.WriteEntry(reportPath + ": " + ex, LogEntryType.Error);
                return new Report(null, canBeDisposed: true);
            }

            return new Report(reportDocument, canBeDisposed: true);
        }

        /// <summary>Closes and disposes every cached report and empties the cache.</summary>
        public static void EmptyReportCache(Dictionary<string, Report> cachedReports)
        {
            if (cachedReports == null)
            {
                return;
            }

            foreach (var report in cachedReports.Values)
            {
                if (report.ReportDocument != null)
                {
                    report.ReportDocument.Close();
                    report.ReportDocument.Dispose();
                }
            }
            cachedReports.Clear();
        }
    }
}
