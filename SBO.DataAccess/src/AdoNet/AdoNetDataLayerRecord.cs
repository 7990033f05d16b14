/*
 * Answers single-value lookups against the first row of a filled DataTable, reusing the reader
 * row's conversions so that nulls and text read the same way. An empty result reads as DBNull, so
 * every getter returns its empty default. A column name that is not in the table still throws
 * ArgumentException, even when there are no rows.
 */
using System;
using System.Data;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>The first row of a result. Without a row every value reads as empty.</summary>
    internal class AdoNetDataLayerRecord : IDataLayerRecord
    {
        private readonly DataTable _table;

        public AdoNetDataLayerRecord(DataTable table)
        {
            _table = table;
        }

        public bool HasRow
        {
            get { return _table.Rows.Count != 0; }
        }

        public string GetValueAsString(string uid)
        {
            return AdoNetDataLayerReaderRow.ToString(GetValue(uid));
        }

        public int GetValueAsInteger(string uid)
        {
            return AdoNetDataLayerReaderRow.ToInteger(GetValue(uid));
        }

        public double GetValueAsDouble(string uid)
        {
            return AdoNetDataLayerReaderRow.ToDouble(GetValue(uid));
        }

        public decimal GetValueAsDecimal(string uid)
        {
            return AdoNetDataLayerReaderRow.ToDecimal(GetValue(uid));
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            return AdoNetDataLayerReaderRow.ToDateTime(GetValue(uid));
        }

        public bool GetValueAsBoolean(string uid)
        {
            return AdoNetDataLayerReaderRow.ToBoolean(GetValue(uid));
        }

        public bool IsDbNull(string uid)
        {
            // This is also true when the table has no rows, because GetValue then returns
            // DBNull.Value.
            return GetValue(uid) == DBNull.Value;
        }

        public void Close()
        {
            _table.Dispose();
        }

        public void Dispose()
        {
            Close();
        }

        private object GetValue(string uid)
        {
            // The column is checked first so that an unknown name fails even on an empty result,
            // where no row would ever be indexed.
            if (!_table.Columns.Contains(uid))
            {
                throw new ArgumentException("No column named " + uid, "uid");
            }

            return HasRow ? _table.Rows[0][uid] : DBNull.Value;
        }
    }
}
