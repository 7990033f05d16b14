using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elderix.Utilities
{
    /// <summary>
    /// String helpers; each can be called as StringHelper.X(value) or as value.X().
    /// </summary>
    public static class StringHelper
    {
        public const string Yes = Constant.Yes;
        public const string No = Constant.No;

        /// <summary>
        /// Put between the account segments in SQL and replaced by the company's own separator
        /// afterwards.
        /// </summary>
        public const string AccountSeperatorKeyword = "_ELDERIX_ACCOUNT_SEPERATOR_KEYWORD_";

        /// <summary>
        /// Cuts the text to at most maxLength characters. When it is cut, the suffix ends the
        /// result and counts towards the length, e.g. ("abcdef", 5, "..") gives "abc..".
        /// </summary>
        public static string ShortenString(this string value, int maxLength, string suffix = "")
        {
            if (value == null || value.Length <= maxLength)
            {
                return value;
            }

            suffix = suffix ?? string.Empty;
            if (suffix.Length >= maxLength)
            {
                return suffix.Substring(0, maxLength);
            }

            return value.Substring(0, maxLength - suffix.Length) + suffix;
        }

        /// <summary>
        /// Makes the text safe inside a quoted SQL literal by doubling single quotes. Null gives
        /// an empty string.
        /// </summary>
        public static string PrepareAsSqlValue(this string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// The date as an SQL date literal body (yyyyMMdd), independent of the culture.
        /// </summary>
        public static string PrepareAsSqlValue(this DateTime value)
        {
            return value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lower-cases the text and capitalises the first letter of each space-separated word:
        /// "  new  YORK " becomes "New York".
        /// </summary>
        public static string ToFirstCase(string value)
        {
            if (value == null)
            {
                return null;
            }

            var words = value.ToLowerInvariant()
                             .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                             .Select(word => word.Substring(0, 1).ToUpperInvariant() + word.Substring(1));
            return string.Join(" ", words);
        }

        public static bool IsNotEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Turns the keyword $PIPE$ (any casing) back into "|"; it stands for a pipe inside texts
        /// that use "|" as separator.
        /// </summary>
        public static string ReplacePipe(this string value)
        {
            return value == null ? null : Regex.Replace(value, Regex.Escape("$PIPE$"), "|", RegexOptions.IgnoreCase);
        }
    }
}
