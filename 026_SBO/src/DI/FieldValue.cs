/*
 * Holds one field value as a boxed object together with a type tag, which the chosen constructor
 * sets. Typed getters read the value back. The numeric and date getters convert with the invariant
 * culture, so a stored string "3.5" reads back as 3.5 in any locale. The B1Time and Boolean
 * getters cast directly instead.
 */
namespace SBO.DI
{
    using SBO.Businesslogic;
    using System;
    using System.Globalization;

    public class FieldValue
    {
        public FieldValue(string value)
        {
            this.Type = FieldValueType.String;
            this.Value = value;
        }

        public FieldValue(int value)
        {
            this.Type = FieldValueType.Integer;
            this.Value = value;
        }

        public FieldValue(double value)
        {
            this.Type = FieldValueType.Double;
            this.Value = value;
        }

        public FieldValue(decimal value)
        {
            this.Type = FieldValueType.Decimal;
            this.Value = value;
        }

        public FieldValue(DateTime value)
        {
            this.Type = FieldValueType.DateTime;
            this.Value = value;
        }

        public FieldValue(B1Time value)
        {
            this.Type = FieldValueType.B1Time;
            this.Value = value;
        }

        public FieldValue(bool value)
        {
            this.Type = FieldValueType.Boolean;
            this.Value = value;
        }

        public object GetValueAsObject()
        {
            return this.Value;
        }

        public string GetValueAsString()
        {
            // Throws NullReferenceException when the instance was built from a null string.
            return this.Value.ToString();
        }

        public DateTime GetValueAsDateTime()
        {
            // Parses a stored string; a stored int or double throws InvalidCastException.
            return Convert.ToDateTime(this.Value, CultureInfo.InvariantCulture);
        }

        public int GetValueAsInteger()
        {
            return Convert.ToInt32(this.Value, CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble()
        {
            return Convert.ToDouble(this.Value, CultureInfo.InvariantCulture);
        }

        public decimal GetValueAsDecimal()
        {
            // Reads through the double getter and then converts that double to decimal, so it
            // accepts whatever the double getter accepts.
            return Convert.ToDecimal(this.GetValueAsDouble(), CultureInfo.InvariantCulture);
        }

        public B1Time GetValueAsB1Time()
        {
            // Unboxing cast: throws InvalidCastException unless a B1Time was stored.
            return (B1Time) this.Value;
        }

        public bool GetValueAsBoolean()
        {
            return (bool) this.Value;
        }

        public override string ToString()
        {
            return string.Format("Type: {0} - Value: {1}", this.Type, this.GetValueAsObject());
        }

        /// <summary>
        /// The private setter means only the constructors set the tag, so it matches the stored
        /// value's kind.
        /// </summary>
        public FieldValueType Type { get; private set; }

        private object Value { get; set; }
    }
}
