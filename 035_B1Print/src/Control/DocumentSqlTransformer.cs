/*
 * Expands SQL keywords embedded in a text by running their queries. SQL(query) becomes the single
 * value the query returns, while SQLHTMLTABLE(query) and SQLHTMLTABLENOHEADER(query) become an
 * HTML table of the result, with or without a header row. Keywords are found without regard to
 * case, and GetTextToReplace cuts each one out with its balanced parentheses. The query between
 * them then runs unparsed through the data layer.
 */
namespace B1Print.Control
{
    using System;
    using System.Collections;
    using System.Text;

    using SBO;
    using SBO.DataAccess;

    /// <summary>
    /// The document sql transformer.
    /// </summary>
    internal static class DocumentSqlTransformer
    {
        #region Internal Service Logic

        /// <summary>
        /// The trans form sql.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string TransfromSql(string input)
        {
            // All SQL( keywords are expanded before either table keyword, so a SQL(...) nested in
            // a table query is evaluated and inlined before the table query runs. Each loop
            // repeats while its keyword remains anywhere in the text.
            while (input.ToUpperInvariant().Contains(SqlStartKeyword))
            {
                input = DoSqlReplacement(input);
            }

            while (input.ToUpperInvariant().Contains(SqlTableNoHeaderStartKeyword))
            {
                input = DoSqlHtmlTableReplacement(input, SqlTableNoHeaderStartKeyword, false);
            }

            while (input.ToUpperInvariant().Contains(SqlTableStartKeyword))
            {
                input = DoSqlHtmlTableReplacement(input, SqlTableStartKeyword, true);
            }

            return input;
        }

        #endregion

        #region Methods

        private static string DoSqlHtmlTableReplacement(string input, string keyword, bool includeHeader)
        {
            var textToReplace = GetTextToReplace(input, keyword);

            var sbHtml = new StringBuilder();

            // The keyword and the final character, the closing parenthesis, are stripped to leave
            // the bare query.
            var sql = textToReplace.Remove(textToReplace.Length - 1, 1).Substring(keyword.Length);

            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.NoParsing))
            {
                // A query with no rows yields an empty string in place of the keyword.
                if (reader.HasRows)
                {
                    sbHtml.AppendLine("<table class=\"defaultTable\">");

                    if (includeHeader)
                    {
                        sbHtml.AppendLine("<tr>");
                        for (var i = 0; i < reader.ColumnCount; ++i)
                        {
                            var columnName = reader.GetColumnName(i);

                            if (i == 0)
                            {
                                sbHtml.AppendLine(string.Format("<th align=\"left\">{0}</th>", columnName));
                            }
                            else if (i == reader.ColumnCount - 1)
                            {
                                sbHtml.AppendLine(string.Format("<th align=\"left\">{0}</th>", columnName));
                            }
                            else
                            {
                                sbHtml.AppendLine(string.Format("<th align=\"left\">{0}</th>", columnName));
                            }
                        }

                        sbHtml.AppendLine("</tr>");
                    }

                    foreach (var row in reader.Rows)
                    {
                        // addAlign is reset per row, not per column, so once a Double cell
                        // appears, that cell and every later cell in the row are right-aligned.
                        // For columns string, double, string, the last two are right-aligned.
                        var addAlign = false;

                        sbHtml.AppendLine("<tr>");
                        for (var i = 0; i < reader.ColumnCount; ++i)
                        {
                            string value;

                            switch (row.GetColumnType(i))
                            {

                                case DataLayerColumnType.Int:
                                    // The N format uses the current culture with two decimals, so
                                    // 1234 becomes 1,234.00 under an English culture.
                                    value = row.GetValueAsInteger(i).ToString("N");
                                    break;

                                case DataLayerColumnType.Date:
                                    value = row.GetValueAsDateTime(i).ToShortDateString();
                                    break;

                                case DataLayerColumnType.Double:
                                    addAlign = true;
                                    value = row.GetValueAsDouble(i).ToString("N");
                                    break;

                                default:
                                    value = row.GetValueAsString(i);
                                    break;
                            }


                            if (addAlign)
                            {
                                sbHtml.AppendLine(string.Format("<td align=\"right\">{0}</td>", value));
                            }
                            else
                            {
                                sbHtml.AppendLine(string.Format("<td>{0}</td>", value));
                            }

                        }

                        sbHtml.AppendLine("</tr>");
                    }

                    sbHtml.AppendLine("</table>");
                }

                var resultString = sbHtml.ToString();

                // Replace is ordinal and case-sensitive and swaps every identical copy of the
                // keyword text. GetTextToReplace keeps the keyword as written, so lowercase
                // keywords still match.
                input = input.Replace(textToReplace, resultString);

                return input;
            }
        }

        private static string DoSqlReplacement(string input)
        {
            var textToReplace = GetTextToReplace(input, SqlStartKeyword);

            // The scalar query's value, as a string, replaces every identical copy of the keyword
            // text.
            var sql = textToReplace.Remove(textToReplace.Length - 1, 1).Substring(SqlStartKeyword.Length);

            var resultString = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql, QueryParsingOptions.NoParsing);
            input = input.Replace(textToReplace, resultString);
            return input;
        }

        private static string GetTextToReplace(string input, string keyword)
        {
            // The stack only counts open parentheses, starting at one for the parenthesis that
            // ends the keyword, and the scan stops right after the character that brings it to
            // zero. E.g. from "a SQL(SELECT MAX(x) FROM t) b" it returns "SQL(SELECT MAX(x) FROM
            // t)". Parentheses inside quoted text are counted too, and if they never balance, the
            // rest of the input is returned.
            var stack = new Stack();
            stack.Push(null);
            var startIndex = input.ToUpperInvariant().IndexOf(keyword, StringComparison.Ordinal);
            var result = new StringBuilder();
            result.Append(input.Substring(startIndex, keyword.Length));

            var remainingInput = input.Substring(startIndex).Substring(keyword.Length);
            for (var i = 0; i < remainingInput.Length; i++)
            {
                var c = remainingInput[i];
                if (c.Equals('('))
                {
                    stack.Push(null);
                }
                else if (c.Equals(')'))
                {
                    stack.Pop();
                }

                result.Append(c);
                if (stack.Count == 0)
                {
                    break;
                }
            }

            return result.ToString();
        }
        #endregion
        #region Properties

        #region Constants
        /// <summary>
        /// The keywords are upper case because they are searched for in the upper-invariant copy of
        /// the input.
        /// </summary>
        private const string SqlTableStartKeyword = "SQLHTMLTABLE(";
        private const string SqlTableNoHeaderStartKeyword = "SQLHTMLTABLENOHEADER(";
        private const string SqlStartKeyword = "SQL(";
        #endregion

        #endregion
    }
}
