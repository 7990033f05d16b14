/*
 * Builds a WHERE clause from the filled-in fields of LogSearchOptions and loads the matching
 * delivery log entries through the data layer's object generator.
 */
using System.Collections.Generic;
using System.Text;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1Print.Control
{
    public class DeliveryLogControllerHelper
    {
        public static List<DeliveryLogEntry> GetDeliveries(LogSearchOptions logSearchOptions)
        {
            var sb = new StringBuilder();

            // "1=1" lets every optional filter below start with AND. If no filter is set, the
            // clause matches all rows.
            sb.AppendFormat("WHERE 1=1 ");

            if (!string.IsNullOrEmpty(logSearchOptions.BpCardCode))
            {
                sb.AppendFormat(" AND U_{0} = N'{1}' ", "BOY_BP", logSearchOptions.BpCardCode.PrepareAsSqlValue());
            }
            if (!string.IsNullOrEmpty(logSearchOptions.PrimaryKey))
            {
                sb.AppendFormat(" AND U_{0} = N'{1}' ", "BOY_ENTRY", logSearchOptions.PrimaryKey.PrepareAsSqlValue());
            }
            // A default DateTime means no bound. A set bound is inclusive and is compared as
            // yyyyMMdd text.
            if (logSearchOptions.FromDate != default(System.DateTime))
            {
                sb.AppendFormat(" AND U_{0} >= '{1}' ", "BOY_DATE", logSearchOptions.FromDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }
            if (logSearchOptions.ToDate != default(System.DateTime))
            {
                sb.AppendFormat(" AND U_{0} <= '{1}' ", "BOY_DATE", logSearchOptions.ToDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }
            if (!string.IsNullOrEmpty(logSearchOptions.ObjectType))
            {
                sb.AppendFormat(" AND U_{0} = '{1}' ", "BOY_OBJECTID", logSearchOptions.ObjectType.PrepareAsSqlValue());
            }
            // Zero in ReportActionType or User means "no filter", so the value 0 itself can never
            // be searched for. The enum is written as its integer value.
            if (logSearchOptions.ReportActionType != 0)
            {
                sb.AppendFormat(" AND U_{0} = {1} ", "BOY_ACTION", (int) logSearchOptions.ReportActionType);
            }
            if (logSearchOptions.User != 0)
            {
                sb.AppendFormat(" AND U_{0} = {1} ", "BOY_USER", logSearchOptions.User);
            }

            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<DeliveryLogEntry>().GetRecords(sb.ToString());
        }
    }
}
