/*
 * Static tests on characters, words and block names for the script language. Names are compared
 * case-insensitively by upper-casing both sides with the invariant culture. The numeric and
 * boolean tests try a parse and treat any exception as false.
 */
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    internal static class TokenizerHelper
    {
        public const string FunctionBegin = "BEGIN";
        public const string FunctionEnd = "END";
        public const string ValidEndOfLineCharButNotRequired = ";";
        public const char NewLineConstant = '\r';

        /// <summary>
        /// Matches BEGIN or END in any letter case, e.g. begin or End.
        /// </summary>
        public static bool IsFunctionStartOrEnd(string str)
        {
            return (str.ToUpperInvariant() == FunctionBegin || str.ToUpperInvariant() == FunctionEnd);
        }

        /// <summary>
        /// True for the five block names Script, foreach, If, ElseIf and Else; StringFunction is
        /// not one of them.
        /// </summary>
        public static bool IsClassFunction(string name)
        {
            if ("Script".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("foreach".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("Else".ToUpperInvariant() == name.ToUpperInvariant())
                return true;

            return false;
        }

        /// <summary>
        /// Only If and ElseIf carry a condition expression.
        /// </summary>
        public static bool ClassShouldHaveExpression(string name)
        {
            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            return false;
        }

        /// <summary>
        /// The three names of a conditional chain; StringFunction uses this to skip one scope
        /// level.
        /// </summary>
        public static bool IsIfFunction(string name)
        {
            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
                return true;
            if ("Else".ToUpperInvariant() == name.ToUpperInvariant())
                return true;

            return false;
        }

        public static bool IsIdChar(char c)
        {
            // ASCII letters and digits plus '.', '_' and '&'; letters outside ASCII are rejected.
            if ((((c >= 'a') && (c <= 'z')) || ((c >= 'A') && (c <= 'Z')) || ((c >= '0') && (c <= '9')) || (c == '.') || (c == '_') || (c == '&')))
            {
                return true;
            }
            return false;
        }

        public static bool IsVariableChar(char c)
        {
            // Unlike IsIdChar, this accepts parentheses and the single quote but not '_' or '&'.
            if ((((c >= 'a') && (c <= 'z')) || ((c >= 'A') && (c <= 'Z')) || ((c >= '0') && (c <= '9')) || (c == '.') || (c == ')') || (c == '\'') || (c == '(')))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the character as an int and accepts 17 operator and punctuation characters: + - *
        /// / % &gt; = ! &lt; : ; ( ) , &amp; @ |.
        /// </summary>
        public static bool IsKeyChar(int c)
        {
            if (c == ((int)'+'))
            {
                return true;
            }
            if (c == ((int)'-'))
            {
                return true;
            }
            if (c == ((int)'*'))
            {
                return true;
            }
            if (c == ((int)'/'))
            {
                return true;
            }
            if (c == ((int)'%'))
            {
                return true;
            }
            if (c == ((int)'>'))
            {
                return true;
            }
            if (c == ((int)'='))
            {
                return true;
            }
            if (c == ((int)'!'))
            {
                return true;
            }
            if (c == ((int)'<'))
            {
                return true;
            }
            if (c == ((int)':'))
            {
                return true;
            }
            if (c == ((int)';'))
            {
                return true;
            }
            if (c == ((int)'('))
            {
                return true;
            }
            if (c == ((int)')'))
            {
                return true;
            }
            if (c == ((int)','))
            {
                return true;
            }
            if (c == ((int)'&'))
            {
                return true;
            }
            if (c == ((int)'@'))
            {
                return true;
            }
            if (c == ((int)'|'))
            {
                return true;
            }
            return false;
        }

        public static bool IsNumeric(string value)
        {
            // Null or empty input returns false before any parse is tried.
            if (string.IsNullOrEmpty(value))
                return false;
            try
            {
                // Parses with the current culture, so the accepted decimal and group separators
                // depend on it; e.g. "12.5" is numeric under en-US and "abc" never is.
                double.Parse(value);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsBoolean(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any case, with surrounding
                // whitespace allowed; "1" or "yes" are rejected.
                Convert.ToBoolean(value);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsBoolExpression(string value)
        {
            // Recognizes the logical words OR and AND in any case.
            if (value.ToUpperInvariant() == "OR")
                return true;
            if (value.ToUpperInvariant() == "AND")
                return true;
            return false;
        }

        public static bool ClassIsForEach(string name)
        {
            return ("foreach".ToUpperInvariant() == name.ToUpperInvariant());
        }
    }
}
