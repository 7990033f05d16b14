/*
 * Extension methods that convert between .NET values and the object in an IField's Value, used by
 * the Fields and UserFields helpers for every single-field read and write. Numbers are written as
 * invariant-culture strings, booleans as Y or N, and dates as DateTime.
 */
using System;
using System.Globalization;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    public static class IFieldExtensions
    {
        public static void SetValue(this IField field, string value)
        {
            field.Value = value;
        }

        public static void SetValue(this IField field, int value)
        {
            field.Value = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetValue(this IField field, double value)
        {
            // Invariant culture keeps the text independent of the thread culture, so 1.5 is
            // written as "1.5" and never as "1,5".
            field.Value = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetValue(this IField field, decimal value)
        {
            SetValue(field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public static void SetValue(this IField field, DateTime value)
        {
            field.Value = value;
        }

        public static void SetValue(this IField field, B1Time value)
        {
            field.Value = (value.GetAsDateTime());
        }

        /// <summary>
        /// The value is stored as Y or N. GetValueAsBoolean returns true only for Y, in either
        /// case, so any other stored text reads back as false.
        /// </summary>
        public static void SetValue(this IField field, bool value)
        {
            field.Value = (value) ? "Y" : "N";
        }

        public static string GetValueAsString(this IField field)
        {
            return field.Value.ToString();
        }

        public static int GetValueAsInteger(this IField field)
        {
            return Convert.ToInt32(field.Value, CultureInfo.InvariantCulture);
        }

        public static double GetValueAsDouble(this IField field)
        {
            return Convert.ToDouble(field.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value is read as a double first, so precision is limited to what a double holds.
        /// </summary>
        public static decimal GetValueAsDecimal(this IField field)
        {
            return Convert.ToDecimal(GetValueAsDouble(field), CultureInfo.InvariantCulture);
        }

        public static DateTime GetValueAsDateTime(this IField field)
        {
            var value = Convert.ToDateTime(field.Value, CultureInfo.InvariantCulture);

            // A stored value equal to this sentinel date is returned as DateTime.MinValue, and
            // GetValueAsB1Time inherits that mapping.
            if (value == new DateTime(1899, 12, 30))
                value = DateTime.MinValue;

            return value;
        }

        public static B1Time GetValueAsB1Time(this IField field)
        {
            return new B1Time(GetValueAsDateTime(field));
        }

        public static bool GetValueAsBoolean(this IField field)
        {
            return (field.Value.ToString().ToUpperInvariant() == "Y");
        }
    }
}
