/*
 * Wraps the DI report layouts service, which is fetched once from the company service when the
 * wrapper is built and reused by every call. Each lookup, delete or default-layout method asks
 * that service for the matching parameter data interface, fills in codes and user id, and passes
 * it back to the corresponding service operation. Layouts can also be rebuilt from XML held in a
 * string or a file. A static helper reads a report type's name from RTYP with a SQL query.
 */
using System;
using System.Runtime.CompilerServices;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.DI.Services
{
    public class B1ReportService
    {
        /// <summary>
        /// Shared by every method; nothing replaces it after construction.
        /// </summary>
        private readonly ReportLayoutsService _innerReportLayoutService;

        #region Properties

        public ReportLayoutsService InnerReportLayoutsService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerReportLayoutService; }
        }

        #endregion Properties

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ReportService()
        {
            // Construction depends on Connection.SboCompany being available.
            var service = Connection.SboCompany.GetCompanyService();
            _innerReportLayoutService = (ReportLayoutsService) service.GetBusinessService(ServiceTypes.ReportLayoutsService);
            // Requests a full garbage collection once the service has been obtained.
            GC.Collect();
        }

        #endregion Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReportLayout GetReportLayout(string layoutCode)
        {
            // The parameter object is created by the same service that consumes it, and the cast
            // must match the rlsdiReportLayoutParams interface that was requested.
            var reportLayoutParams =
                (ReportLayoutParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportLayoutParams);
            reportLayoutParams.LayoutCode = layoutCode;
            return _innerReportLayoutService.GetReportLayout(reportLayoutParams);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReportLayoutParams AddReportLayout(ReportLayout reportLayout)
        {
            return _innerReportLayoutService.AddReportLayout(reportLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteReportLayout(string layoutCode)
        {
            ReportLayoutParams reportLayoutParams =
                (ReportLayoutParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportLayoutParams);
            reportLayoutParams.LayoutCode = layoutCode;
            _innerReportLayoutService.DeleteReportLayout(reportLayoutParams);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReportLayout GetDefaultReportLayout(string cardCode, string reportCode, int userId)
        {
            var defaultReportParams =
                (ReportParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiReportParams);
            defaultReportParams.CardCode = cardCode;
            defaultReportParams.ReportCode = reportCode;
            defaultReportParams.UserID = userId;

            return _innerReportLayoutService.GetDefaultReportLayout(defaultReportParams);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDefaultReportLayout(string cardCode, string reportCode, int userId, string layoutCode)
        {
            DefaultReportParams defaultReportParams =
                (DefaultReportParams)_innerReportLayoutService.GetDataInterface(ReportLayoutsServiceDataInterfaces.rlsdiDefaultReportParams);
            defaultReportParams.CardCode = cardCode;
            defaultReportParams.LayoutCode = layoutCode;
            defaultReportParams.ReportCode = reportCode;
            defaultReportParams.UserID = userId;

            _innerReportLayoutService.SetDefaultReport(defaultReportParams);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReportLayout GetReportLayoutFromXmlString(string xmlString)
        {
            // The cast throws InvalidCastException if the XML describes a data interface other
            // than a report layout.
            return (ReportLayout)_innerReportLayoutService.GetDataInterfaceFromXMLString(xmlString);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReportLayout GetReportLayoutFromXmlFile(string fileName)
        {
            return (ReportLayout)_innerReportLayoutService.GetDataInterfaceFromXMLFile(fileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetReportName(string type)
        {
            // Single quotes are doubled so a code such as O'B becomes 'O''B' inside the literal; a
            // null type concatenates as nothing, giving Code=''.
            string query = "SELECT Name FROM RTYP WHERE Code='" + type?.Replace("'", "''") + "'";
            return B1Recordset.GetStringValueFromSQL(query);
        }
    }
}
