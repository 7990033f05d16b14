/*
 * Wraps one string and reads it as a bool, int, decimal, date or plain text on demand, so its type
 * is whatever its text parses as when asked. The Is checks and Get conversions catch parse
 * failures and fall back to false or zero. Only GetDateTimeValue lets an exception out, so callers
 * test IsDateTime first.
 */
using System;
using System.Globalization;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class Value
    {
        /// <summary>
        /// Shared instances returned by the logical and comparison expressions.
        /// </summary>
        public static readonly Value FalseValue = new Value("false");
        public static readonly Value TrueValue = new Value("true");

        private readonly string _value;
        public Value(string val)
        {
            _value = val;
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case; any other text yields false
        /// instead of throwing.
        /// </summary>
        public bool GetBoolValue()
        {
            try
            {
                return Convert.ToBoolean(_value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the invariant culture: "12" and "-3" pass, while "12.0" and values outside the int
        /// range fail.
        /// </summary>
        public bool IsInt()
        {
            if (string.IsNullOrEmpty(_value))
                return false;
            try
            {
                Convert.ToInt32(_value, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// A comma is read as a decimal point, so "2,5" counts as 2.5 and "1,000" as 1. The double
        /// fallback admits forms the decimal parse rejects, such as "1e3".
        /// </summary>
        public bool IsDecimal()
        {
            if (string.IsNullOrEmpty(_value))
                return false;
            try
            {
                Convert.ToDecimal(_value.Replace(",", "."), CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            try
            {
                Convert.ToDouble(_value.Replace(",", "."), CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        public int GetIntValue()
        {
            try
            {
                return Convert.ToInt32(_value, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Same parse order as IsDecimal. "1e3" becomes 1000 through the double path, and a double
        /// too large for decimal makes the cast throw, which falls through to zero.
        /// </summary>
        public decimal GetDecimalValue()
        {
            try
            {
                return Convert.ToDecimal(_value.Replace(",", "."), CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            try
            {
                return (decimal)Convert.ToDouble(_value.Replace(",", "."), CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return decimal.Zero;
        }

        public override string ToString()
        {
            return _value;
        }

        public string GetStringValue()
        {
            return _value;
        }

        /// <summary>
        /// Only the exact yyyy-MM-dd layout passes; text with a time part or another separator
        /// fails.
        /// </summary>
        public bool IsDateTime()
        {
            try
            {
                DateTime.ParseExact(_value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        public DateTime GetDateTimeValue()
        {
            return DateTime.ParseExact(_value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
