/*
 * Builds a filtered query for error log entries from the search options and returns the matching
 * records as ErrorLogEntry objects.
 */
namespace B1Print.Control
{
    using System.Collections.Generic;

    using B1Print.Model;

    using Elderix.Utilities;

    using SBO.DataAccess;
    using System.Text;

    /// <summary>
    /// The error log controller helper.
    /// </summary>
    public static class ErrorLogControllerHelper
    {
        /// <summary>
        /// The get errors.
        /// </summary>
        public static List<ErrorLogEntry> GetErrors(LogSearchOptions logSearchOptions)
        {
            var sqlBuilder = new StringBuilder();
            // Starting with WHERE 1=1 lets each filter be appended as AND ... regardless of which
            // others are set; with no options set, the clause matches every entry.
            sqlBuilder.AppendFormat("WHERE 1=1 ");

            if (!string.IsNullOrEmpty(logSearchOptions.BpCardCode))
            {
                // Text filters pass through StringHelper.PrepareAsSqlValue and are compared as
                // N'...' literals, except the object type, which is compared without the N prefix.
                sqlBuilder.AppendFormat(" AND U_{0} = N'{1}' ", "BOY_BP", StringHelper.PrepareAsSqlValue(logSearchOptions.BpCardCode));
            }

            if (!string.IsNullOrEmpty(logSearchOptions.PrimaryKey))
            {
                sqlBuilder.AppendFormat(" AND U_{0} = N'{1}' ", "BOY_ENTRY", StringHelper.PrepareAsSqlValue(logSearchOptions.PrimaryKey));
            }

            // DateTime.MinValue means no bound. A set bound is written as yyyyMMdd in the
            // invariant culture, and both bounds are inclusive.
            if (logSearchOptions.FromDate != System.DateTime.MinValue)
            {
                sqlBuilder.AppendFormat(" AND U_{0} >= '{1}' ", "BOY_DATE", logSearchOptions.FromDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }

            if (logSearchOptions.ToDate != System.DateTime.MinValue)
            {
                sqlBuilder.AppendFormat(" AND U_{0} <= '{1}' ", "BOY_DATE", logSearchOptions.ToDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }

            if (!string.IsNullOrEmpty(logSearchOptions.ObjectType))
            {
                sqlBuilder.AppendFormat(" AND U_{0} = '{1}' ", "BOY_OBJECTID", StringHelper.PrepareAsSqlValue(logSearchOptions.ObjectType));
            }

            // ReportActionType.None and a user of 0 mean no filter; otherwise the numeric value is
            // compared, e.g. User 5 adds AND U_BOY_USER = 5.
            if (logSearchOptions.ReportActionType != ReportActionType.None)
            {
                sqlBuilder.AppendFormat(" AND U_{0} = {1} ", "BOY_ACTION", (int)logSearchOptions.ReportActionType);
            }

            if (logSearchOptions.User != 0)
            {
                sqlBuilder.AppendFormat(" AND U_{0} = {1} ", "BOY_USER", logSearchOptions.User);
            }

            return
                DataLayerHelper.GetBestPossibleDataLayerInstance()
                    .ObjectGenerator<ErrorLogEntry>()
                    .GetRecords(sqlBuilder.ToString());
        }
    }
}
