/*
 * Gives typed access to one row of a B1DataTable, fixed by the offset passed at construction,
 * forwarding every read and write to the table at that offset by column UID or column index. The
 * getters turn the raw object into the requested type and map null or empty values to 0 or
 * DateTime.MinValue. The column helpers read type and name from the table's Columns.
 */
using System;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1DataRow
    {
        /// <summary>
        /// Row offset within the table, fixed for the life of this object and not checked against
        /// the table's row count here.
        /// </summary>
        private readonly int _offset;
        private readonly B1DataTable _innerDataTable;

        public int RowIndex
        {
            get { return _offset; }
        }

        public B1DataRow(B1DataTable innerDataTable, int offset)
        {
            _innerDataTable = innerDataTable;
            _offset = offset;
        }

        public string GetValueAsString(string columnUid)
        {
            return _innerDataTable.GetValue(columnUid, _offset).ToString();
        }

        public bool GetValueAsBoolean(string columnUid)
        {
            // True only for "Y" in either case: "y" and "Y" give true, while "Yes", "N" and ""
            // give false.
            return _innerDataTable.GetValue(columnUid, _offset).ToString().ToUpperInvariant() == "Y";
        }

        public DateTime GetValueAsDateTime(string columnUid)
        {
            var value = _innerDataTable.GetValue(columnUid, _offset);
            // Null or an empty string yields DateTime.MinValue; otherwise Convert.ToDateTime
            // parses strings with the current culture, unlike the numeric getters.
            if (value != null && (!string.IsNullOrEmpty(value.ToString())))
                return Convert.ToDateTime(value);
            else
                return DateTime.MinValue;
        }

        public int GetValueAsInteger(string columnUid)
        {
            var value = _innerDataTable.GetValue(columnUid, _offset);
            // Null or empty yields 0; otherwise the value is converted with the invariant culture,
            // so a string such as "12" gives 12 whatever the user's locale.
            return value == null || string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(string columnUid)
        {
            var value = _innerDataTable.GetValue(columnUid, _offset);
            // Same empty handling as the integer getter; strings use '.' as the decimal separator,
            // so "2.5" gives 2.5.
            return value == null || string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public decimal GetValueAsDecimal(string columnUid)
        {
            // Goes through double, so Convert.ToDecimal rounds the result to at most 15
            // significant digits.
            return Convert.ToDecimal(GetValueAsDouble(columnUid), CultureInfo.InvariantCulture);
        }

        public string GetValueAsString(int columnIndex)
        {
            return _innerDataTable.GetValue(columnIndex, _offset).ToString();
        }

        public bool GetValueAsBoolean(int columnIndex)
        {
            // Same "Y" rule as the UID overload.
            return _innerDataTable.GetValue(columnIndex, _offset).ToString().ToUpperInvariant() == "Y";
        }

        public DateTime GetValueAsDateTime(int columnIndex)
        {
            var value = _innerDataTable.GetValue(columnIndex, _offset);
            if (value != null && (!string.IsNullOrEmpty(value.ToString())))
                return Convert.ToDateTime(value);
            else
                return DateTime.MinValue;
        }

        public int GetValueAsInteger(int columnIndex)
        {
            var value = _innerDataTable.GetValue(columnIndex, _offset);
            return value == null || string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(int columnIndex)
        {
            var value = _innerDataTable.GetValue(columnIndex, _offset);
            return value == null || string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public decimal GetValueAsDecimal(int columnIndex)
        {
            return Convert.ToDecimal(GetValueAsDouble(columnIndex), CultureInfo.InvariantCulture);
        }

        public void SetValue(string columnUid, object value)
        {
            // Writes go straight to the table at this row's offset; the bool overloads pick the
            // table's SetValue overload that takes a bool.
            _innerDataTable.SetValue(columnUid, _offset, value);
        }

        public void SetValue(string columnUid, bool value)
        {
            _innerDataTable.SetValue(columnUid, _offset, value);
        }

        public void SetValue(int columIndex, object value)
        {
            _innerDataTable.SetValue(columIndex, _offset, value);
        }

        public void SetValue(int columIndex, bool value)
        {
            _innerDataTable.SetValue(columIndex, _offset, value);
        }

        public BoFieldsType GetColumnType(string uid)
        {
            // Looks up the column in the table's Columns by UID; the index overloads do the same
            // by position.
            return _innerDataTable.Columns.Item(uid).Type;
        }

        public BoFieldsType GetColumnType(int index)
        {
            return _innerDataTable.Columns.Item(index).Type;
        }

        public string GetColumnName(string uid)
        {
            return _innerDataTable.Columns.Item(uid).Name;
        }

        public string GetColumnName(int index)
        {
            return _innerDataTable.Columns.Item(index).Name;
        }
    }
}
