/*
 * Loads a report file into a ReportDocument that is wired to the right database and has its
 * parameters applied. Server and database come from the current company, and credentials and the
 * security flag from DatabaseInformationController. For a custom connection, all of these are
 * replaced by the stored connection found under the given key. The settings then go to the shared
 * report controller. Any failure is shown in the error form and returned as null, so callers must
 * check for null before showing, printing or saving.
 */
using System;
using System.Collections.Generic;
using CrystalDecisions.CrystalReports.Engine;
using Shared.Control;
using Shared.Model;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public class CrystalReportDocumentController
    {
        public static ReportDocument GetReport(CrystalReportDatabaseSource dataSource, string reportFile, string customDataSource, Dictionary<string, object> parameters)
        {
            ReportDocument cryRpt = null;
            try
            {
                // Get Server, DB, and user name from company
                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();
                var serverName = Addon.CurrentServerName;
                var databaseName = Addon.CurrentDatabaseName;
                var username = databaseInformation.DatabaseUsername;
                var password = databaseInformation.DatabasePassword;
                var useStandardSecurityViaAdmin = databaseInformation.UseIntegratedSecurity;

                // useDataSourceInfo is true only for ThisDatabaseCompatibleConnection.
                // showReportAsSapb1UF is true for both this-database sources and is forced true
                // below for a custom connection, so it stays false only for AsInReport.
                var useDataSourceInfo = (dataSource == CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection);
                var showReportAsSapb1UF = (dataSource == CrystalReportDatabaseSource.ThisDatabase || dataSource == CrystalReportDatabaseSource.ThisDatabaseCompatibleConnection);
                // The database type follows the current session: HANA uses the code-layer source,
                // and any other server uses the direct one.
                var sapBusinessOneDatabaseType = Addon.IsHanaConnection ? Elderix.Crystal.Model.DatabaseSource.SapBusinessOneSapCodeLayer : Elderix.Crystal.Model.DatabaseSource.SapBusinessOneDirect;

                if (dataSource == CrystalReportDatabaseSource.CustomConnection)
                {
                    var key = customDataSource;

                    var additionalDatabaseInformation = AdditionalDatabaseInformationController.GetByKey(key);                         

                    if (additionalDatabaseInformation == null)
                    {
                        // A key with no stored connection is raised as an exception, so the catch
                        // below shows it in the error form instead of letting it reach the caller.
                        throw new Exception(string.Format(Translation.TheCustomReportConnectionWithCodeNoLongerExist, key));                        
                    }

                    serverName = additionalDatabaseInformation.DatabaseServer;
                    databaseName = additionalDatabaseInformation.Database;
                    useStandardSecurityViaAdmin = additionalDatabaseInformation.UseIntegratedSecurity;
                    username = additionalDatabaseInformation.DatabaseUsername;
                    password = additionalDatabaseInformation.DatabasePassword;
                    // For a custom connection the type comes from that connection's own server
                    // type, not from the current session. HANA DB maps to the code-layer source
                    // and every other server type to the direct one.
                    sapBusinessOneDatabaseType = additionalDatabaseInformation.ServerTypeAsEnum == SAPbobsCOM.BoDataServerTypes.dst_HANADB ? Elderix.Crystal.Model.DatabaseSource.SapBusinessOneSapCodeLayer : Elderix.Crystal.Model.DatabaseSource.SapBusinessOneDirect;
                    showReportAsSapb1UF = true;
                }            

                cryRpt = Elderix.Crystal.Control.CrystalReportController.GetReportDocument(
                    reportFile, 
                    serverName, 
                    databaseName, 
                    username, 
                    password, 
                    useStandardSecurityViaAdmin, 
                    useDataSourceInfo, 
                    showReportAsSapb1UF, 
                    parameters,
                    sapBusinessOneDatabaseType);
            }
            catch (Exception ex)
            {
                // Releases a document if one was assigned before the failure. Errors while closing
                // it are ignored, so the original exception is the one shown to the user.
                if (cryRpt != null)
                {
                    try
                    {
                        cryRpt.Close();
                        cryRpt.Dispose();
                        GC.Collect();
                    }
                    catch
                    {
                        // Ignore
                    }
                }
                // Null is the failure signal the caller receives after the error form has been
                // opened.
                cryRpt = null;

                CrystalErrorForm.OpenForm(ex, reportFile, new SBO.QuariFen.Model.AdditionalInformation("SAP Crystal Reports runtime engine for .NET Framework (13.x)", "Universal Function"));                
            }
            return cryRpt;
        }
    }
}
