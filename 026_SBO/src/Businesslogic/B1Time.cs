using System;
using System.Globalization;

namespace SBO.Businesslogic
{
    /// <summary>
    /// A time of day as the client keeps it: hours and minutes, written as "HHmm" in data sources
    /// (e.g. "0930") and as a DateTime in DI fields. Text is read as "HHmm", "Hmm" or "HH:mm";
    /// empty text is 00:00.
    /// </summary>
    public struct B1Time : IEquatable<B1Time>, IComparable<B1Time>
    {
        public B1Time(int hour, int minute)
            : this()
        {
            if (hour < 0 || hour > 23) throw new ArgumentOutOfRangeException("hour");
            if (minute < 0 || minute > 59) throw new ArgumentOutOfRangeException("minute");
            Hour = hour;
            Minute = minute;
        }

        public B1Time(DateTime value)
            : this(value.Hour, value.Minute)
        {
        }

        public B1Time(string value)
            : this()
        {
            var text = (value ?? string.Empty).Trim().Replace(":", string.Empty);
            if (text.Length == 0) return;
            int number;
            if (text.Length > 4 || !int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("Not a time of day (HHmm): " + value);
            }
            this = new B1Time(number / 100, number % 100);
        }

        public int Hour { get; private set; }

        public int Minute { get; private set; }

        public static B1Time GetB1TimeFromString(string value)
        {
            return new B1Time(value);
        }

        /// <summary>
        /// The time on DateTime's first day, the form DI time fields take.
        /// </summary>
        public DateTime GetAsDateTime()
        {
            return DateTime.MinValue.AddHours(Hour).AddMinutes(Minute);
        }

        /// <summary>
        /// "HHmm", the form the client's data sources hold.
        /// </summary>
        public override string ToString()
        {
            return Hour.ToString("00", CultureInfo.InvariantCulture) + Minute.ToString("00", CultureInfo.InvariantCulture);
        }

        public bool Equals(B1Time other)
        {
            return Hour == other.Hour && Minute == other.Minute;
        }

        public override bool Equals(object obj)
        {
            return obj is B1Time && Equals((B1Time)obj);
        }

        public override int GetHashCode()
        {
            return Hour * 60 + Minute;
        }

        public int CompareTo(B1Time other)
        {
            return GetHashCode().CompareTo(other.GetHashCode());
        }

        public static bool operator ==(B1Time left, B1Time right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(B1Time left, B1Time right)
        {
            return !left.Equals(right);
        }
    }
}
