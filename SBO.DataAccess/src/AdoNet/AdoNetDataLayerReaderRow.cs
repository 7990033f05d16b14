/*
 * Turns the cells of one in-memory DataRow into typed values, by column name or by index; the
 * record class reuses the same internal static conversions. Null and DBNull read as an empty
 * string, zero, DateTime.MinValue or false. Strings are parsed with the invariant culture, dates
 * first in the yyyyMMdd form, and other values go through Convert. Column types are reported by
 * mapping the column's CLR type onto the DataLayerColumnType kinds.
 */
using System;
using System.Data;
using System.Globalization;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// One row of a result held in memory. Reads follow the recordset route's conventions: a
    /// null reads as "", 0 or DateTime.MinValue, and a boolean is true for "Y".
    /// </summary>
    internal class AdoNetDataLayerReaderRow : IDataLayerReaderRow
    {
        private readonly DataRow _row;

        public AdoNetDataLayerReaderRow(DataRow row)
        {
            _row = row;
        }

        public object GetValueAsObject(string uid)
        {
            // Returns the raw cell, so a database null comes back as DBNull.Value here and not as
            // a default.
            return _row[uid];
        }

        public string GetValueAsString(string uid)
        {
            return ToString(_row[uid]);
        }

        public int GetValueAsInteger(string uid)
        {
            return ToInteger(_row[uid]);
        }

        public double GetValueAsDouble(string uid)
        {
            return ToDouble(_row[uid]);
        }

        public decimal GetValueAsDecimal(string uid)
        {
            return ToDecimal(_row[uid]);
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            return ToDateTime(_row[uid]);
        }

        public bool GetValueAsBoolean(string uid)
        {
            return ToBoolean(_row[uid]);
        }

        public DataLayerColumnType GetColumnType(string uid)
        {
            // The type comes from the table's column definition, not from the cell, so it is the
            // same for every row, even where this row holds DBNull.
            return ToColumnType(_row.Table.Columns[uid].DataType);
        }

        public string GetValueAsString(int index)
        {
            return ToString(_row[index]);
        }

        public int GetValueAsInteger(int index)
        {
            return ToInteger(_row[index]);
        }

        public double GetValueAsDouble(int index)
        {
            return ToDouble(_row[index]);
        }

        public decimal GetValueAsDecimal(int index)
        {
            return ToDecimal(_row[index]);
        }

        public DateTime GetValueAsDateTime(int index)
        {
            return ToDateTime(_row[index]);
        }

        public bool GetValueAsBoolean(int index)
        {
            return ToBoolean(_row[index]);
        }

        public DataLayerColumnType GetColumnType(int index)
        {
            return ToColumnType(_row.Table.Columns[index].DataType);
        }

        public string GetColumnName(int index)
        {
            return _row.Table.Columns[index].ColumnName;
        }

        public string GetColumnName(string uid)
        {
            return _row.Table.Columns[uid].ColumnName;
        }

        public bool IsDbNull(string uid)
        {
            return _row.IsNull(uid);
        }

        internal static string ToString(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            // The time of day is dropped, so writing a DateTime with ToString and reading it back
            // with ToDateTime gives midnight of the same day.
            if (value is DateTime) return ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static int ToInteger(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            var text = value as string;
            // An empty string reads as 0, but any other text that is not a whole number makes
            // int.Parse throw. For example, " 12" gives 12, while "1.5" throws a FormatException.
            if (text != null) return text.Length == 0 ? 0 : int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            // Non-string values go through Convert.ToInt32. It rounds to the nearest even number
            // rather than truncating, so a decimal 2.5 gives 2 and 3.5 gives 4.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        internal static double ToDouble(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            var text = value as string;
            // NumberStyles.Float accepts a decimal point, a sign and an exponent but no thousands
            // separator. So "1.5E3" gives 1500 and "1,000" throws.
            if (text != null) return text.Length == 0 ? 0 : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        internal static decimal ToDecimal(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            var text = value as string;
            if (text != null) return text.Length == 0 ? 0 : decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        internal static DateTime ToDateTime(object value)
        {
            if (value == null || value == DBNull.Value) return DateTime.MinValue;
            var text = value as string;
            if (text != null)
            {
                if (text.Length == 0) return DateTime.MinValue;
                DateTime parsed;
                // The exact yyyyMMdd form is tried first. Text in any other form falls through to
                // DateTime.Parse, which throws if it cannot read the text.
                return DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)
                    ? parsed
                    : DateTime.Parse(text, CultureInfo.InvariantCulture);
            }

            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        internal static bool ToBoolean(object value)
        {
            if (value == null || value == DBNull.Value) return false;
            if (value is bool) return (bool)value;
            // Any value that is not a bool is read through ToString, so "y" and "Y" are true.
            // Everything else, including the text "1" and the number 1, is false.
            return ToString(value).ToUpperInvariant() == "Y";
        }

        internal static DataLayerColumnType ToColumnType(Type type)
        {
            // Only the listed CLR types are recognized. Decimal and float report Double, and any
            // other type, such as bool or Guid, reports String.
            if (type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(byte))
                return DataLayerColumnType.Integer;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return DataLayerColumnType.Double;
            if (type == typeof(DateTime))
                return DataLayerColumnType.DateTime;
            return DataLayerColumnType.String;
        }
    }
}
