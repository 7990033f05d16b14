/*
 * Script runtime value kept as a single string. Its kind is worked out on each use by trying to
 * parse it, so one Value can count as int, decimal and string at once. The Is methods test a parse
 * and the Get methods perform it, falling back to false, 0 or decimal zero on failure;
 * GetDateTimeValue is the exception and throws instead.
 */
using System;
using System.Globalization;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class Value
    {
        #region Static members

        public static readonly Value FalseValue = new Value("false");
        public static readonly Value TrueValue = new Value("true");

        #endregion

        #region Constructors

        public Value(string val)
        {
            _value = val;
        }

        public Value(int val)
        {
            _value = val.ToString();
        }

        #endregion

        #region Private Members

        private readonly string _value;

        #endregion

        #region Public Methods

        public bool GetBoolValue()
        {
            try
            {
                // Convert.ToBoolean accepts only true or false, in any case and with surrounding
                // white space; anything else returns false through the catch.
                return Convert.ToBoolean(_value);
            }
            catch
            {
                return false;
            }
        }

        public bool IsInt()
        {
            if (string.IsNullOrEmpty(_value))
            {
                return false;
            }
                // Only whole numbers within int range pass: "12" and "-3" do, "1.0" and
                // "3000000000" do not.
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

        public bool IsDecimal()
        {
            if (string.IsNullOrEmpty(_value))
            {
                return false;
            }
                try
                {
                    // Commas become dots first, so "1,5" reads as 1.5 whatever the machine's
                    // culture.
                    Convert.ToDecimal(_value.Replace(",", "."), CultureInfo.InvariantCulture);
                    return true;
                }
                catch
                {
                }

                // Double parsing is a second attempt for forms that decimal rejects, such as the
                // exponent notation "1e3".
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
            // Unparseable text returns 0, which cannot be told apart from a real zero without
            // calling IsInt.
            return 0;
        }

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

        public bool IsDateTime()
        {
            try
            {
                // Only the exact layout of a four-digit year, two-digit month and two-digit day
                // counts; times, other separators or a null value return false.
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
            // Throws on any text that IsDateTime rejects.
            return DateTime.ParseExact(_value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
