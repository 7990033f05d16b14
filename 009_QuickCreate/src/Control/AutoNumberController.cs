/*
 * Reads numbering series for business partners (object "2", narrowed by sub type) and items
 * (object "4", with no sub type condition) from NNM1 and ONNM. Each public method passes the
 * object code and an optional sub type to ValidValues or GetDefaultSeries, where a null sub type
 * drops both the DocSubType condition and its parameter. GetSeries maps a single NNM1 row into a
 * NumberingSeries. Every query runs on the instance DataLayerHelper returns, and readers are
 * disposed by using blocks.
 */
using System.Collections.Generic;
using Elderix.Utilities;
using QuickCreate.Model;
using SBO.DataAccess;

namespace QuickCreate.Control
{
    /// <summary>
    /// The client's numbering series for business partners (object 2, sub type C or S) and items
    /// (object 4), read from NNM1 and ONNM: the choices of the series combo box, the default
    /// series and the parts a series builds the next code from.
    /// </summary>
    public static class AutoNumberController
    {
        private const string BusinessPartnerObject = "2";
        private const string ItemObject = "4";

        /// <summary>Series number to name; manual series only when asked for.</summary>
        public static Dictionary<string, string> BpValidValues(BusinessPartnerNumberSeriesType type, bool includeManual = false)
        {
            // The enum becomes its stored code, "C" or "S", before it reaches the query.
            return ValidValues(BusinessPartnerObject, BusinessPartnerNumberingSeriesTypeController.GetStringValueFromType(type), includeManual);
        }

        public static Dictionary<string, string> ItemValidValues(bool includeManual = false)
        {
            // Passing null lists item series of every DocSubType.
            return ValidValues(ItemObject, null, includeManual);
        }

        /// <summary>The object's default series, 0 when it has none.</summary>
        public static int GetBpDefaultNumberingSeries(BusinessPartnerNumberSeriesType type)
        {
            return GetDefaultSeries(BusinessPartnerObject, BusinessPartnerNumberingSeriesTypeController.GetStringValueFromType(type));
        }

        public static int GetItemDefaultNumberingSeries()
        {
            return GetDefaultSeries(ItemObject, null);
        }

        /// <summary>The series with the given number, or null when there is none.</summary>
        public static NumberingSeries GetSeries(int series)
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT Series, DocSubType, IsManual, BeginStr, NextNumber, EndStr, NumSize");
            sql.AppendFormat("FROM NNM1");
            sql.AppendFormat("WHERE Series = @series");
            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@series", series);

            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                // Only the first row read is used, and the using block still disposes the reader
                // on the early return.
                foreach (var row in reader.Rows)
                {
                    return new NumberingSeries
                    {
                        SeriesNumber = row.GetValueAsInteger("Series"),
                        BpType = row.GetValueAsString("DocSubType") == "S" ? BusinessPartnerNumberSeriesType.Supplier : BusinessPartnerNumberSeriesType.Customer,
                        IsManual = row.GetValueAsString("IsManual") == "Y",
                        PreFix = row.GetValueAsString("BeginStr"),
                        NextNumber = row.GetValueAsInteger("NextNumber").ToString(),
                        Suffix = row.GetValueAsString("EndStr"),
                        NumberSize = row.GetValueAsInteger("NumSize")
                    };
                }
            }
            // Reached when no row matches, so callers must check for null.
            return null;
        }

        private static Dictionary<string, string> ValidValues(string objectCode, string subType, bool includeManual)
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT Series, SeriesName FROM NNM1");
            // Locked series are never offered.
            sql.AppendFormat("WHERE ObjectCode = @objectCode AND Locked <> 'Y'");
            if (subType != null) sql.AppendFormat("AND DocSubType = @subType");
            if (!includeManual) sql.AppendFormat("AND IsManual <> 'Y'");
            sql.AppendFormat("ORDER BY Series");
            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@objectCode", objectCode);
            // The parameter is added under the same test as its condition, and the two must stay
            // in step.
            if (subType != null) command.AddParameter("@subType", subType);

            var result = new Dictionary<string, string>();
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    // The key is the series number as text, for example "15". Assigning through
                    // the indexer means a repeated number keeps the last name instead of throwing.
                    result[row.GetValueAsInteger("Series").ToString()] = row.GetValueAsString("SeriesName");
                }
            }
            return result;
        }

        private static int GetDefaultSeries(string objectCode, string subType)
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT DfltSeries FROM ONNM WHERE ObjectCode = @objectCode");
            if (subType != null) sql.AppendFormat("AND DocSubType = @subType");
            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@objectCode", objectCode);
            if (subType != null) command.AddParameter("@subType", subType);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
        }
    }
}
