/*
 * Wraps a DI Field so callers can read and write its Value as a string, DateTime, B1Time, int,
 * double, decimal or Y/N bool, and read its metadata. Each typed getter converts InnerField.Value
 * on every access, and each setter writes straight back to it, so no value is cached. The decimal
 * view is layered on the double view rather than on the field itself. The wrapped field is fixed
 * at construction and cleared only by the finalizer.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    public class B1UserTableField
    {
        #region Properties

        public string DefaultValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerField.DefaultValue; }
        }

        public string ValueAsString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return InnerField.Value.ToString();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                InnerField.Value = value;
            }
        }

        public B1Time ValueAsB1Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The whole DateTime read from the field, date and time, is passed to B1Time.
                return new B1Time(Convert.ToDateTime(InnerField.Value));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field receives whatever DateTime B1Time.GetAsDateTime produces.
                InnerField.Value = value.GetAsDateTime();
            }
        }

        public DateTime ValueAsDateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Convert.ToDateTime(InnerField.Value);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                InnerField.Value = value;
            }
        }

        public DateTime ValueAsDateTimeEx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var dt = Convert.ToDateTime(InnerField.Value);
                // 1899-12-30 is the OLE Automation date for 0, so a field holding it reads as
                // DateTime.MinValue and any other date passes through. The setter does not reverse
                // this: writing DateTime.MinValue stores MinValue, not 1899-12-30.
                if (dt == new DateTime(1899, 12, 30))
                {
                    return DateTime.MinValue;
                }
                return dt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                InnerField.Value = value;
            }
        }

        public int ValueAsInteger
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Invariant culture makes a string such as "42" parse the same under any thread
                // culture; a boxed double is rounded to nearest even, so 2.5 gives 2 and 3.5 gives
                // 4.
                return Convert.ToInt32(InnerField.Value, CultureInfo.InvariantCulture);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                InnerField.Value = value;
            }
        }

        public double ValueAsDouble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // With invariant culture "1.5" reads as 1.5 even where the thread culture uses a
                // comma separator.
                return Convert.ToDouble(InnerField.Value, CultureInfo.InvariantCulture);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                InnerField.Value = value;
            }
        }

        public decimal ValueAsDecimal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reads through the double view, so the decimal can hold no more than the double
                // did; Convert.ToDecimal(double) keeps at most 15 significant digits.
                return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Narrowed to double before storing, so a decimal such as 0.1m reaches the field
                // as the nearest double.
                ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        public bool ValueAsBool
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only an exact uppercase "Y" is true; "y", "N" and an empty string all read as
                // false.
                return InnerField.Value.ToString() == "Y";
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Writes the same single letters the getter tests, so a value set here reads back
                // unchanged.
                InnerField.Value = value ? "Y" : "N";
            }
        }

        public string LinkedTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerField.LinkedTable; }
        }

        public BoYesNoEnum Mandatory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerField.Mandatory; }
        }

        public ValidValues ValidValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerField.ValidValues; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerField.Description; }
        }

        public int Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerField.Size; }
        }

        public object Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return InnerField.Value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                InnerField.Value = value;
            }
        }

        /// <summary>
        /// Assigned only by the constructor and set to null by the finalizer; every property reads
        /// through it.
        /// </summary>
        public Field InnerField { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        #endregion Properties

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1UserTableField(Field field)
        {
            InnerField = field;
        }

        #endregion Constructors

        #region Finalizer

        [MethodImpl(MethodImplOptions.NoInlining)]
        ~B1UserTableField()
        {
            // Runs on the finalizer thread: drops this wrapper's reference to the field and then
            // requests a full garbage collection.
            InnerField = null;
            GC.Collect();
        }

        #endregion Finalizer
    }
}
