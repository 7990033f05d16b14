/*
 * Supplies the fixed vocabulary and character classes a script tokenizer relies on: block
 * delimiters, block names, identifier and operator characters, and tests for numeric and boolean
 * literals. Each name comparison upper-cases both sides with the invariant culture, so keywords
 * are matched in any casing.
 */
using System;

namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    static class TokenizerHelper
    {
        public const string FunctionBegin = "BEGIN";
        public const string FunctionEnd = "END";
        public const string ValidEndOfLineCharButNotRequired = ";";
        /// <summary>
        /// Only a carriage return; a line feed that follows it does not match this constant.
        /// </summary>
        public const char NewLineConstant = '\r'; //13;
        public static bool IsFunctionStartOrEnd(string str)
        {
            // Only whole-word matches count, so "BEGINS" gives false.
            return str.ToUpperInvariant() == FunctionBegin || str.ToUpperInvariant() == FunctionEnd;
        }

        /// <summary>
        /// True for If, ElseIf, Else, While and Script in any casing; every other name, including
        /// an empty one, gives false.
        /// </summary>
        public static bool IsClassFunction(string name)
        {
            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            if ("Else".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            if ("While".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            if ("Script".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only these three block names carry a condition, so Else and Script give false.
        /// </summary>
        public static bool ClassShouldHaveExpression(string name)
        {
            if ("While".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            if ("If".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            if ("ElseIf".ToUpperInvariant() == name.ToUpperInvariant())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ASCII letters and digits plus '_', '.' and '&amp;' form identifiers, so "a.b" reads as
        /// one token; non-ASCII letters such as 'é' are rejected.
        /// </summary>
        public static bool IsIdChar(char c)
        {
            if (c >= 'a' && c <= 'z')
            {
                return true;
            }
            if (c >= 'A' && c <= 'Z')
            {
                return true;
            }
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            switch (c)
            {
                case '_':
                case '.':
                case '&':
                    return true;
            }
            return false;
        }

        /// <summary>
        /// '&amp;' is also an identifier character, so the order in which a tokenizer applies the
        /// two tests decides how it is read.
        /// </summary>
        public static bool IsKeyChar(int c)
        {
            if (c == '+') return true;
            if (c == '-') return true;
            if (c == '*') return true;
            if (c == '/') return true;
            if (c == '%') return true;
            if (c == '>') return true;
            if (c == '=') return true;
            if (c == '!') return true;
            if (c == '<') return true;
            if (c == ':') return true;
            if (c == ';') return true;
            if (c == '(') return true;
            if (c == ')') return true;
            if (c == ',') return true;
            if (c == '&') return true;
            if (c == '@') return true;
            if (c == '|') return true;
            return false;
        }

        public static bool IsNumeric(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            try
            {
                // Parsing uses the current culture, so whether "1,5" counts as numeric depends on
                // machine settings; "1e3" and " 2 " also pass.
                double.Parse(value);
                return true;
            }
            catch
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
                // Convert.ToBoolean accepts "true" or "false" in any casing with surrounding
                // spaces; "1" or "yes" give false here.
                Convert.ToBoolean(value);
                return true;
            }
            catch
            {

            }

            return false;
        }

        public static bool IsBoolExpression(string value)
        {
            // Recognises only the word operators OR and AND, in any casing.
            if (value.ToUpperInvariant() == "OR")
            {
                return true;
            }
            if (value.ToUpperInvariant() == "AND")
            {
                return true;
            }
            return false;
        }

        public static bool IsDeclare(string value)
        {
            // True only for the keyword DECLARE, in any casing.
            if (value.ToUpperInvariant() == "DECLARE")
                return true;
            return false;
        }
    }
}
