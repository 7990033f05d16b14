using System;

namespace SBO.UI.FormItems
{
    /// <summary>
    ///     Represents an individual SAP B1 datasource row.
    /// </summary>
    public class B1DBDatasourceRow
    {
        /// <summary>
        /// A row holds no copy of its values; it is a fixed offset into the datasource, and reads
        /// and writes go straight to that offset.
        /// </summary>
        private readonly B1DBDatasource _b1DbDatasource;
        private readonly int _offset;

        /// <summary>
        ///     Gets the offset.
        /// </summary>
        /// <value>
        ///     The offset.
        /// </value>
        public int Offset
        {
            get { return _offset; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="B1DBDatasourceRow" /> class.
        /// </summary>
        /// <param name="b1DbDatasource">The SAP B1 datasource.</param>
        /// <param name="offset">The offset.</param>
        internal B1DBDatasourceRow(B1DBDatasource b1DbDatasource, int offset)
        {
            _b1DbDatasource = b1DbDatasource;
            // The offset is never checked here; a value outside the datasource's rows reaches the
            // datasource calls unchanged.
            _offset = offset;
        }

        /// <summary>
        ///     Gets the value as a string.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public string GetValueAsString(string field)
        {
            return _b1DbDatasource.GetValueAsString(field, _offset);
        }

        /// <summary>
        ///     Gets the value as an integer.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public int GetValueAsInteger(string field)
        {
            // All typed getters and setters pass this row's offset, so a row read after the
            // datasource changes sees whatever is now at that position.
            return _b1DbDatasource.GetValueAsInteger(field, _offset);
        }

        /// <summary>
        ///     Gets the value as a double.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public double GetValueAsDouble(string field)
        {
            return _b1DbDatasource.GetValueAsDouble(field, _offset);
        }
        
        /// <summary>
        /// Gets the value as a decimal.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public decimal GetValueAsDecimal(string field)
        {
            // The decimal comes from the double reading, so it carries the same precision as the
            // double, not more; the culture has no effect on a numeric conversion.
            return Convert.ToDecimal(GetValueAsDouble(field), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Gets the value as a datetime.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(string field)
        {
            return _b1DbDatasource.GetValueAsDateTime(field, _offset);
        }

        /// <summary>
        ///     Gets the value as a boolean.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public bool GetValueAsBoolean(string field)
        {
            return _b1DbDatasource.GetValueAsBoolean(field, _offset);
        }

        /// <summary>
        ///     Gets the value as b1 time.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public Businesslogic.B1Time GetValueAsB1Time(string field)
        {
            return _b1DbDatasource.GetValueAsB1Time(field, _offset);
        }

        /// <summary>
        ///     Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, string value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        ///     Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, int value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        ///     Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, double value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, decimal value)
        {
            // Decimals are written as doubles, so digits beyond double precision are lost; for
            // example 0.1m is stored as the nearest double.
            SetValue(field, Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, bool value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        ///     Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, DateTime value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        ///     Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string field, Businesslogic.B1Time value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }
    }
}
