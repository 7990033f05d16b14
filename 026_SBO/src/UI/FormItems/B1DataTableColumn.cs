/*
 * Holds one named value with a type tag, and the constructor overload chosen by the argument's
 * static type sets both. The ValueAs accessors read the value back by direct cast for string, int,
 * bool and date, and through Convert for double and decimal.
 */
using System;
using System.Globalization;
using SAPbouiCOM;
using SBO.DataAccess;

namespace SBO.UI.FormItems
{
    public class B1DataTableColumn
    {
        public enum B1ColumnValueType
        {
            String = 1,
            Integer = 2,
            Double = 3,
            Bool = 4,
            Date = 5,
            Decimal = 6
        }

        public string Uid { get; private set; }

        private object Value { get; set; }

        /// <summary>
        /// Setting Type later does not convert the stored value, so the tag and the value can
        /// disagree.
        /// </summary>
        public B1ColumnValueType Type { get; set; }

        public B1DataTableColumn(string uid, string value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.String;
        }

        public B1DataTableColumn(string uid, decimal value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Decimal;
        }

        public B1DataTableColumn(string uid, int value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Integer;
        }

        public B1DataTableColumn(string uid, double value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Double;
        }

        public B1DataTableColumn(string uid, bool value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Bool;
        }

        public B1DataTableColumn(string uid, DateTime value)
        {
            Uid = uid;
            Value = value;
            Type = B1ColumnValueType.Date;
        }

        public string ValueAsString
        {
            // A direct cast throws InvalidCastException when the stored value has another type,
            // for example ValueAsString on an int column.
            get { return (string)Value; }
        }

        public int ValueAsInteger
        {
            get { return (int)Value; }
        }

        public double ValueAsDouble
        {
            get
            {
                // Convert accepts any convertible stored value, so int, decimal and bool work too,
                // with true giving 1. A stored string is parsed with invariant culture, so "1.5"
                // gives 1.5.
                return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
            }
        }

        public decimal ValueAsDecimal
        {
            // A stored decimal goes to double and back, so only about 15 significant digits are
            // kept.
            get { return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture); }
        }

        public bool ValueAsBoolean
        {
            get { return (bool)Value; }
        }

        public DateTime ValueAsDate
        {
            get { return (DateTime)Value; }
        }
    }
}
