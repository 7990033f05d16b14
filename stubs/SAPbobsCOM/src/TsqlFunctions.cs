// Stand-in for the ERP client's DI API: T-SQL functions the add-on calls that SQLite lacks, as SQLite
// functions (DATEADD, DATEDIFF, DATEPART, YEAR, MONTH, DAY, CHARINDEX, CONVERT, LEFT and RIGHT as
// TSQL_LEFT/TSQL_RIGHT). TsqlRewriter quotes the unit and type arguments (dd -> 'dd').
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    internal static class TsqlFunctions
    {
        private static bool _registered;

        public static void Register()
        {
            if (_registered) return;
            _registered = true;
            foreach (var type in new[]
            {
                typeof(IsNumericFunction), typeof(DateAddFunction), typeof(DateDiffFunction), typeof(DatePartFunction), typeof(YearFunction),
                typeof(MonthFunction), typeof(DayFunction), typeof(CharIndexFunction), typeof(ConvertFunction), typeof(LeftFunction), typeof(RightFunction),
            })
            {
                SqliteFunction.RegisterFunction(type);
            }
        }

        /// <summary>A stored date ('yyyy-MM-dd[ HH:mm:ss]'), a T-SQL date text ('yyyyMMdd') or a DateTime; null otherwise.</summary>
        internal static DateTime? Date(object value, string style = null)
        {
            if (value is DateTime d) return d;
            var text = Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim();
            if (string.IsNullOrEmpty(text) || value is DBNull) return null;
            var formats = style == "101" ? new[] { "MM/dd/yyyy", "M/d/yyyy" } : style == "103" ? new[] { "dd/MM/yyyy", "d/M/yyyy" } : style == "104" ? new[] { "dd.MM.yyyy" }
                : new[] { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyyMMdd HH:mm:ss" };
            if (DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed)) return parsed;
            // Text that none of the formats reads gives null, so YEAR, DATEADD, DATEDIFF and the
            // others return NULL here, where SQL Server raises a conversion error.
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed) ? parsed : (DateTime?)null;
        }

        /// <summary>
        /// Any unit not listed falls to "day" here, while SQL Server rejects a datepart it does not
        /// know.
        /// </summary>
        internal static string Unit(object unit)
        {
            switch (Convert.ToString(unit, CultureInfo.InvariantCulture).ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "dayofyear";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": case "w": return "weekday";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                default: return "day";
            }
        }
    }

    [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateAddFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var date = TsqlFunctions.Date(args[2]);
            if (date == null || args[1] == null || args[1] is DBNull) return null;
            var n = Convert.ToDouble(args[1], CultureInfo.InvariantCulture);
            var d = date.Value;
            switch (TsqlFunctions.Unit(args[0]))
            {
                case "year": d = d.AddYears((int)n); break;
                case "quarter": d = d.AddMonths(3 * (int)n); break;
                case "month": d = d.AddMonths((int)n); break;
                case "week": d = d.AddDays(7 * (int)n); break;
                // Hour, minute and second add the fraction of n here, while SQL Server truncates
                // the number to an integer for every datepart.
                case "hour": d = d.AddHours(n); break;
                case "minute": d = d.AddMinutes(n); break;
                case "second": d = d.AddSeconds(n); break;
                default: d = d.AddDays((int)n); break;
            }
            return StandInDatabase.ToDbValue(d);
        }
    }

    /// <summary>The number of unit boundaries crossed between two dates, as T-SQL counts them.</summary>
    [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var from = TsqlFunctions.Date(args[1]);
            var to = TsqlFunctions.Date(args[2]);
            if (from == null || to == null) return null;
            DateTime a = from.Value, b = to.Value;
            switch (TsqlFunctions.Unit(args[0]))
            {
                case "year": return (long)(b.Year - a.Year);
                case "quarter": return (long)((b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3);
                case "month": return (long)((b.Year - a.Year) * 12 + b.Month - a.Month);
                case "week": return (long)Math.Floor((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                case "hour": return (b.Ticks / TimeSpan.TicksPerHour) - (a.Ticks / TimeSpan.TicksPerHour);
                case "minute": return (b.Ticks / TimeSpan.TicksPerMinute) - (a.Ticks / TimeSpan.TicksPerMinute);
                case "second": return (b.Ticks / TimeSpan.TicksPerSecond) - (a.Ticks / TimeSpan.TicksPerSecond);
                default: return (long)(b.Date - a.Date).TotalDays;
            }
        }
    }

    /// <summary>DATEPART; weekday counts from Sunday = 1 (the server default).</summary>
    [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class DatePartFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var date = TsqlFunctions.Date(args[1]);
            if (date == null) return null;
            var d = date.Value;
            switch (TsqlFunctions.Unit(args[0]))
            {
                case "year": return (long)d.Year;
                case "quarter": return (long)((d.Month - 1) / 3 + 1);
                case "month": return (long)d.Month;
                case "dayofyear": return (long)d.DayOfYear;
                case "week": return (long)CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                case "weekday": return (long)d.DayOfWeek + 1;
                case "hour": return (long)d.Hour;
                case "minute": return (long)d.Minute;
                case "second": return (long)d.Second;
                default: return (long)d.Day;
            }
        }
    }

    [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class YearFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return TsqlFunctions.Date(args[0])?.Year; }
    }

    [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class MonthFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return TsqlFunctions.Date(args[0])?.Month; }
    }

    [SqliteFunction(Name = "DAY", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class DayFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return TsqlFunctions.Date(args[0])?.Day; }
    }

    /// <summary>CHARINDEX(find, text[, start]): the 1-based position of find in text, 0 when absent.</summary>
    [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal class CharIndexFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args[0] is DBNull || args[1] is DBNull || args[0] == null || args[1] == null) return null;
            var find = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            var text = Convert.ToString(args[1], CultureInfo.InvariantCulture);
            var start = args.Length > 2 ? Math.Max(1, Convert.ToInt32(args[2], CultureInfo.InvariantCulture)) : 1;
            if (start > text.Length) return 0L;
            // An empty find returns start here (1 by default), while SQL Server's CHARINDEX
            // returns 0 for an empty search string.
            return (long)(text.IndexOf(find, start - 1, StringComparison.OrdinalIgnoreCase) + 1);
        }
    }

    /// <summary>CONVERT('type', value[, style]): dates, texts (dates formatted by style) and numbers.</summary>
    [SqliteFunction(Name = "CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal class ConvertFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args[1] == null || args[1] is DBNull) return null;
            var type = Convert.ToString(args[0], CultureInfo.InvariantCulture).ToLowerInvariant().Replace(" ", string.Empty);
            var style = args.Length > 2 ? Convert.ToString(args[2], CultureInfo.InvariantCulture) : null;
            var value = args[1];
            if (type.StartsWith("date") || type.StartsWith("smalldate"))
            {
                var date = TsqlFunctions.Date(value, style);
                return date == null ? null : StandInDatabase.ToDbValue(type == "date" ? date.Value.Date : date.Value);
            }
            if (type.Contains("char") || type.Contains("text"))
            {
                var text = Convert.ToString(value, CultureInfo.InvariantCulture);
                var date = style != null && Regex.IsMatch(text, @"^\d{4}-\d{2}-\d{2}") ? TsqlFunctions.Date(text) : null;
                if (date != null)
                {
                    var formats = new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "101", "MM/dd/yyyy" }, { "103", "dd/MM/yyyy" }, { "104", "dd.MM.yyyy" }, { "108", "HH:mm:ss" }, { "112", "yyyyMMdd" }, { "120", "yyyy-MM-dd HH:mm:ss" }, { "121", "yyyy-MM-dd HH:mm:ss.fff" },
                    };
                    text = date.Value.ToString(formats.TryGetValue(style, out var format) ? format : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                var length = Regex.Match(type, @"\((\d+)\)");
                // A type given without a length keeps the whole text here, while SQL Server's
                // CONVERT to varchar or nvarchar without a length cuts the result at 30
                // characters.
                return length.Success && text.Length > int.Parse(length.Groups[1].Value, CultureInfo.InvariantCulture) ? text.Substring(0, int.Parse(length.Groups[1].Value, CultureInfo.InvariantCulture)) : text;
            }
            if (type.Contains("int")) return (long)Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    [SqliteFunction(Name = "TSQL_LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class LeftFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return null;
            var text = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            // A negative count is read as 0 here and in TSQL_RIGHT, while SQL Server's LEFT and
            // RIGHT raise an error for it.
            var n = Math.Max(0, Convert.ToInt32(args[1], CultureInfo.InvariantCulture));
            return text.Length <= n ? text : text.Substring(0, n);
        }
    }

    [SqliteFunction(Name = "TSQL_RIGHT", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class RightFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return null;
            var text = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            var n = Math.Max(0, Convert.ToInt32(args[1], CultureInfo.InvariantCulture));
            return text.Length <= n ? text : text.Substring(text.Length - n);
        }
    }
}
