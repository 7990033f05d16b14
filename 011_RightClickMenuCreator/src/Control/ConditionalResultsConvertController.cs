/*
 * Packs condition results into one delimited string and splits such strings back, with '#' ending
 * each entry, '|' ending each field and a backslash before either marking it as literal text.
 */
using System.Collections.Generic;
using System.Text;

namespace RightClickMenuCreator.Control
{
    class ConditionalResultsConvertController
    {
        internal const char LineSplitter = '#';
        internal const char FieldSplitter = '|';

        /// <summary>
        /// Splits on splitOn, ignoring any occurrence directly preceded by a backslash, and
        /// unescapes only that delimiter, so escapes of the other one survive for a second split.
        /// Example with '|': "a|b\|c|" gives "a" and "b|c"; a trailing delimiter adds no empty
        /// entry, and an empty input gives an empty list.
        /// </summary>
        internal List<string> ExtractSqlConditionResultsFromString(string conditionalResultsString, char splitOn)
        {
            List<string> strings = new List<string>();
            int i = 0;
            while (i < conditionalResultsString.Length)
            {
                int begin = i;
                while (true)
                {
                    i = conditionalResultsString.IndexOf(splitOn, i);
                    if (!(i > 0 && conditionalResultsString[i - 1] == '\\'))
                        break;

                    i++;
                }

                if (i < 0)
                    i = conditionalResultsString.Length;

                string s = conditionalResultsString.Substring(begin, i - begin);
                s = s.Replace("\\" + splitOn.ToString(), splitOn.ToString());

                strings.Add(s);
                if (i < conditionalResultsString.Length)
                    i++;
            }
            return strings;
        }

        internal StringBuilder CreateConditionResultStringEntry(string conditionResult, string function, string functionToExecute)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("{0}|", EscapeString(conditionResult));
            stringBuilder.AppendFormat("{0}|", EscapeString(function));
            // The '|' before '#' means that splitting "x|f|g|" on '|' yields exactly the three
            // fields.
            stringBuilder.AppendFormat("{0}|#", EscapeString(functionToExecute));
            return stringBuilder;
        }

        private string EscapeString(string stringToEscape)
        {
            stringToEscape = stringToEscape.Replace(FieldSplitter.ToString(), "\\" + FieldSplitter);
            stringToEscape = stringToEscape.Replace(LineSplitter.ToString(), "\\" + LineSplitter);
            return stringToEscape;
        }
    }
}
