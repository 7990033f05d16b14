using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Elderix.Crystal.Model;

namespace Elderix.Crystal.Control
{
    /// <summary>
    /// Loads report documents, switches their database connection and sets their parameters.
    /// </summary>
    public static class CrystalReportController
    {
        /// <summary>
        /// Loads the report file. With switchConnection the tables of the report and its subreports are
        /// pointed at the given server and database (else the connection stored in the report stays);
        /// useDataSourceInfo applies the full connection information to every table (server, database,
        /// credentials, integrated security and the table location in that database) instead of only the
        /// logon. The parameters found in the report are then set.
        /// </summary>
        public static ReportDocument GetReportDocument(string reportFile, string server, string database, string username, string password,
                                                       bool integratedSecurity, bool useDataSourceInfo, bool switchConnection,
                                                       Dictionary<string, object> parameters, DatabaseSource databaseSource)
        {
            var report = new ReportDocument();
            try
            {
                report.Load(reportFile);

                if (switchConnection)
                {
                    if (useDataSourceInfo)
                    {
                        ApplyConnection(report, server, database, username, password, integratedSecurity, databaseSource);
                        foreach (ReportDocument subreport in report.Subreports)
                        {
                            ApplyConnection(subreport, server, database, username, password, integratedSecurity, databaseSource);
                        }
                    }
                    else
                    {
                        report.SetDatabaseLogon(username, password, server, database);
                    }
                }

                SetParameters(report, parameters);
                return report;
            }
            catch
            {
                report.Close();
                report.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Sets each parameter of the report (and of its subreports) that the dictionary names; names are
        /// compared without case and names the report lacks are skipped. A text value is converted to the
        /// parameter's kind (number, currency, boolean, date, time).
        /// </summary>
        public static void SetParameters(ReportDocument report, Dictionary<string, object> parameters)
        {
            if (report == null || parameters == null || parameters.Count == 0)
            {
                return;
            }

            foreach (var field in report.ParameterFields.ToList())
            {
                var key = parameters.Keys.FirstOrDefault(k => string.Equals(k, field.Name, StringComparison.OrdinalIgnoreCase));
                if (key == null)
                {
                    continue;
                }
                report.SetParameterValue(field.Name, ConvertValue(parameters[key], field.ParameterValueType), field.ReportName);
            }
        }

        private static void ApplyConnection(ReportDocument report, string server, string database, string username, string password,
                                            bool integratedSecurity, DatabaseSource databaseSource)
        {
            foreach (Table table in report.Database.Tables)
            {
                var logOnInfo = table.LogOnInfo;
                logOnInfo.ConnectionInfo.ServerName = server;
                logOnInfo.ConnectionInfo.DatabaseName = database;
                logOnInfo.ConnectionInfo.UserID = username;
                logOnInfo.ConnectionInfo.Password = password;
                logOnInfo.ConnectionInfo.IntegratedSecurity = integratedSecurity;
                table.ApplyLogOnInfo(logOnInfo);

                table.Location = databaseSource == DatabaseSource.ServerWithSchema
                    ? "\"" + database + "\".\"" + table.Name + "\""
                    : database + ".dbo." + table.Name;
            }
        }

        private static object ConvertValue(object value, ParameterValueKind kind)
        {
            var text = value as string;
            if (text == null)
            {
                return value;
            }

            switch (kind)
            {
                case ParameterValueKind.NumberParameter:
                case ParameterValueKind.CurrencyParameter:
                    decimal number;
                    return decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? (object)number : text;
                case ParameterValueKind.BooleanParameter:
                    if (text == "1" || text.Equals("Y", StringComparison.OrdinalIgnoreCase)) return true;
                    if (text == "0" || text.Equals("N", StringComparison.OrdinalIgnoreCase)) return false;
                    bool flag;
                    return bool.TryParse(text, out flag) ? (object)flag : text;
                case ParameterValueKind.DateParameter:
                case ParameterValueKind.DateTimeParameter:
                case ParameterValueKind.TimeParameter:
                    DateTime date;
                    if (DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
                    return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? (object)date : text;
                default:
                    return text;
            }
        }
    }
}
