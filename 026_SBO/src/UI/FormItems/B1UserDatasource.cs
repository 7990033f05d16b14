/*
 * Wraps a UserDataSource and offers typed views of its one string value, ValueEx. Numbers are
 * written and parsed with the invariant culture, booleans are stored as "Y" or "N", and dates as
 * yyyyMMdd text. An empty string reads back as 0, false or DateTime.MinValue, depending on the
 * view.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1UserDatasource
    {
        private readonly UserDataSource _innerUds;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserDatasource(UserDataSource innerUds)
        {
            _innerUds = innerUds;
        }

        public UserDataSource InnerUds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds; }
        }

        public string Uid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.UID; }
        }

        public int Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.Length; }
        }

        public BoDataType DataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.DataType; }
        }

        public string ValueAsString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.ValueEx; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerUds.ValueEx = value; }
        }

        public int ValueAsInteger
        {
            // An empty value gives 0. Otherwise the text must be a whole number in invariant
            // format: "42" gives 42, while "4.2" throws FormatException.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.ValueEx == string.Empty ? 0 : Convert.ToInt32(_innerUds.ValueEx, CultureInfo.InvariantCulture); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerUds.ValueEx = value.ToString(CultureInfo.InvariantCulture); }
        }

        public double ValueAsDouble
        {
            // The invariant culture means '.' is always the decimal separator. "1.5" reads as 1.5
            // whatever the thread's culture is.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.ValueEx == string.Empty ? 0 : Convert.ToDouble(_innerUds.ValueEx, CultureInfo.InvariantCulture); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerUds.ValueEx = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal ValueAsDecimal
        {
            // The value passes through double in both directions, so digits beyond double
            // precision can be lost. An empty value reads as 0 through ValueAsDouble.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture); }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        }

        public bool ValueAsBoolean
        {
            // Only an exact "Y" counts as true. "y", "N" and an empty value all read as false.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.ValueEx == "Y"; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerUds.ValueEx = value ? "Y" : "N"; }
        }

        public DateTime ValueAsDateTime
        {
            // Expects a four-digit year followed by two-digit month and day, with no separators.
            // Any other non-empty text throws FormatException.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerUds.ValueEx == string.Empty ? DateTime.MinValue : DateTime.ParseExact(_innerUds.ValueEx, "yyyyMMdd", CultureInfo.InvariantCulture); }

            // Only the date part is stored; the time of day is dropped.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerUds.ValueEx = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
        }
    }
}
