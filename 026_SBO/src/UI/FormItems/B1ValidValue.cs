/*
 * Wraps one ValidValue and exposes its value and description. Value and ValueAsString return the
 * same string. ValueAsInteger parses that string with the invariant culture each time it is read.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1ValidValue
    {
        private ValidValue _innerValidValue;
        public ValidValue InnerValidValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerValidValue;}
            // The setter is public. Replacing the wrapped object changes what every getter below
            // returns.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _innerValidValue = value;}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ValidValue(ValidValue innerValidValue)
        {
            InnerValidValue = innerValidValue;
        }

        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerValidValue.Value; }
        }

        public int ValueAsInteger
        {
            // Parsed on every read, not cached. Text that is not a whole number throws
            // FormatException.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Convert.ToInt32(InnerValidValue.Value, CultureInfo.InvariantCulture); }
        }

        public string ValueAsString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerValidValue.Value; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerValidValue.Description; }
        }
    }
}
