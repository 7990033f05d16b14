// Stand-in for the ERP client's DI API: turns the T-SQL forms the add-on sends into SQLite.
// Only forms SQLite lacks are touched: sp_executesql wrapping, TOP, ISNULL, GETDATE, N'' literals,
// LEN, SUBSTRING, NOLOCK hints, dbo. prefixes, #temp tables (SELECT ... INTO #t), CAST to DATE/DATETIME, '+' between strings,
// quoted numbers compared to MONTH/YEAR/DAY, and the
// arguments of the T-SQL functions TsqlFunctions adds (DATEADD(dd, ...) -> DATEADD('dd', ...)).
// Also the ROWLOCK hint, nvarchar(max); CREATE TABLE #t makes a temp table; sys.objects lists the stored procedures (TsqlProcedures);
// UPDATE t SET t.col = ... loses the table before its columns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SAPbobsCOM
{
    internal static class TsqlRewriter
    {
        private const char Mark = '\u0001';

        /// <summary>information_schema.columns over SQLite's catalog, with SQL Server type names.</summary>
        private const string InformationSchemaColumns =
            "(SELECT m.name AS table_name, p.name AS column_name, " +
            "CASE WHEN upper(p.type) LIKE 'TEXTDATE%' THEN 'datetime' WHEN upper(p.type) LIKE 'INTEGER%' THEN 'int' " +
            "WHEN upper(p.type) LIKE 'REAL%' THEN 'numeric' WHEN upper(p.type) LIKE 'NTEXT%' THEN 'ntext' " +
            "WHEN p.type = '' OR upper(p.type) LIKE 'COLLATE%' THEN 'nvarchar' " +
            "WHEN instr(p.type, '(') > 0 THEN lower(substr(p.type, 1, instr(p.type, '(') - 1)) ELSE lower(p.type) END AS data_type " +
            "FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table')";

        /// <summary>The SQLite form of sql; stringParameters names the bound parameters that hold text.</summary>
        public static string Rewrite(string sql, ICollection<string> stringParameters = null)
        {
            if (sql == null) return string.Empty;
            var literals = new List<string>();
            var masked = Mask(sql.Trim(), literals);

            var exec = Regex.Match(masked, @"^\s*EXEC(UTE)?\s+sp_executesql\s+" + Mark + @"(\d+)" + Mark, RegexOptions.IgnoreCase);
            if (exec.Success)
            {
                masked = UnwrapExecuteSql(masked, exec, literals);
            }

            masked = Regex.Replace(masked, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bNEWID\s*\(\s*\)", "lower(hex(randomblob(16)))", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bLEN\s*\(", "LENGTH(", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bSUBSTRING\s*\(", "SUBSTR(", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bWITH\s*\(\s*NOLOCK\s*\)", " ", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"(\b(?:FROM|JOIN)\s+[\w@\[\]."" ]+?)\s*\(\s*NOLOCK\s*\)", "$1 ", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bWITH\s*\(\s*(ROWLOCK|UPDLOCK|HOLDLOCK|READPAST|PAGLOCK|TABLOCK)\s*\)", " ", RegexOptions.IgnoreCase);
            // [OtherDb].[dbo].[Table] and OtherDb..Table: the stand-in's one database holds every table.
            masked = Regex.Replace(masked, @"((\[[^\]\s]+\]|\b[\w-]+)\s*\.\s*)?(\[dbo\]|\bdbo)\s*\.\s*", string.Empty, RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"(\[[^\]\s]+\]|\b\w+)\s*\.\.\s*", string.Empty);
            masked = Regex.Replace(masked, @"\binformation_schema\s*\.\s*columns\b", InformationSchemaColumns, RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bsys\s*\.\s*(objects|procedures)\b", m => { TsqlProcedures.EnsureStore(); return TsqlProcedures.SysObjects; }, RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\b(DATEADD|DATEDIFF|DATEPART)\s*\(\s*(\w+)\s*,", "$1('$2',", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\bCONVERT\s*\(\s*(\w+(\s*\(\s*(\d+|MAX)\s*(,\s*\d+\s*)?\))?)\s*,", "CONVERT('$1',", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\b(LEFT|RIGHT)\s*\(", "TSQL_$1(", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"\b(N?VARCHAR|VARBINARY)\s*\(\s*MAX\s*\)", "$1", RegexOptions.IgnoreCase);
            masked = Regex.Replace(masked, @"(?<![\w\[""#])#(\w+)", "[#$1]");
            masked = Regex.Replace(masked, @"\bSELECT\b((?:(?!\bSELECT\b|\bFROM\b).)*?)\bINTO\s+(\[#\w+\])", "CREATE TEMP TABLE $2 AS SELECT$1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            masked = Regex.Replace(masked, @"\bCREATE\s+TABLE\s+(\[#\w+\])", "CREATE TEMP TABLE $1", RegexOptions.IgnoreCase);
            masked = RewriteUpdateSet(masked);
            masked = RewriteDateCasts(masked);
            NumberLiteralsComparedToDateParts(masked, literals);
            masked = RewriteConcatenation(masked, stringParameters ?? new string[0]);
            masked = RewriteTop(masked);
            masked = StripOuterBrackets(masked);

            for (var i = 0; i < literals.Count; i++)
            {
                literals[i] = DateLiteral(literals[i]);
            }
            return Unmask(masked, literals);
        }

        /// <summary>Replaces each string literal by a numbered mark; N'..' loses its N.</summary>
        private static string Mask(string sql, List<string> literals)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'')
                {
                    var start = i;
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == '\'')
                            {
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        i++;
                    }
                    // Drop the N of N'..' (unicode literal), kept by SQLite as a column name otherwise.
                    if (sb.Length > 0 && (sb[sb.Length - 1] == 'N' || sb[sb.Length - 1] == 'n') &&
                        (sb.Length == 1 || !IsIdentifierChar(sb[sb.Length - 2])))
                    {
                        sb.Length--;
                    }
                    literals.Add(sql.Substring(start, Math.Min(i, sql.Length - 1) - start + 1));
                    sb.Append(Mark).Append(literals.Count - 1).Append(Mark);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A T-SQL date literal ('yyyyMMdd', optionally with a time) written as the stand-in stores
        /// dates ('yyyy-MM-dd[ HH:mm:ss]'), so that comparisons with date columns hold.
        /// </summary>
        private static string DateLiteral(string literal)
        {
            var m = Regex.Match(literal, @"^'(\d{8})(?: (\d{2}:\d{2}:\d{2})(?:[:.]\d{1,3})?)?'$");
            if (!m.Success) return literal;
            DateTime date;
            if (!DateTime.TryParseExact(m.Groups[1].Value + (m.Groups[2].Success ? " " + m.Groups[2].Value : " 00:00:00"), "yyyyMMdd HH:mm:ss",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out date) || date.Year < 1753)
            {
                return literal;
            }
            return "'" + StandInDatabase.ToDbValue(date) + "'";
        }

        private static string Unmask(string masked, List<string> literals)
        {
            return Regex.Replace(masked, Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        private static bool IsIdentifierChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
        }

        private static string Unquote(string literal)
        {
            return literal.Substring(1, literal.Length - 2).Replace("''", "'");
        }

        /// <summary>A statement that is one bracketed query, "(SELECT ...)", is the query.</summary>
        private static string StripOuterBrackets(string masked)
        {
            var text = masked.Trim().TrimEnd(';').TrimEnd();
            if (!text.StartsWith("(") || !text.EndsWith(")")) return masked;
            var depth = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')' && --depth == 0 && i < text.Length - 1) return masked;
            }
            return text.Substring(1, text.Length - 2);
        }

        /// <summary>The body of an EXEC sp_executesql call with its parameters written in; null for other SQL.</summary>
        public static string Unwrap(string sql)
        {
            if (sql == null) return null;
            var literals = new List<string>();
            var masked = Mask(sql.Trim(), literals);
            var exec = Regex.Match(masked, @"^\s*EXEC(UTE)?\s+sp_executesql\s+" + Mark + @"(\d+)" + Mark, RegexOptions.IgnoreCase);
            return exec.Success ? Unmask(UnwrapExecuteSql(masked, exec, literals), literals) : null;
        }

        /// <summary>
        /// EXEC sp_executesql N'body', N'@a nvarchar(3),@b datetime', @a=N'x', @b='20240101':
        /// the body with each parameter written in as a literal.
        /// </summary>
        private static string UnwrapExecuteSql(string masked, Match exec, List<string> literals)
        {
            var bodySql = Unquote(literals[int.Parse(exec.Groups[2].Value, CultureInfo.InvariantCulture)]);
            var rest = masked.Substring(exec.Length);

            var declarations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var decl = Regex.Match(rest, @"^\s*,\s*" + Mark + @"(\d+)" + Mark);
            if (decl.Success)
            {
                var text = Unquote(literals[int.Parse(decl.Groups[1].Value, CultureInfo.InvariantCulture)]);
                foreach (Match d in Regex.Matches(text, @"(@\w+)\s+(\w+)"))
                {
                    declarations[d.Groups[1].Value] = d.Groups[2].Value;
                }
                rest = rest.Substring(decl.Length);
                foreach (Match a in Regex.Matches(rest, @"(@\w+)\s*=\s*(" + Mark + @"\d+" + Mark + @"|[-+]?[0-9.]+(E[-+]?\d+)?|NULL)", RegexOptions.IgnoreCase))
                {
                    var name = a.Groups[1].Value;
                    var value = Unmask(a.Groups[2].Value, literals);
                    string type;
                    if (declarations.TryGetValue(name, out type) && type.StartsWith("date", StringComparison.OrdinalIgnoreCase) && value.StartsWith("'"))
                    {
                        DateTime date;
                        var raw = Unquote(value);
                        if (DateTime.TryParseExact(raw, new[] { "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss:fff" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            value = "'" + StandInDatabase.ToDbValue(date) + "'";
                        }
                    }
                    values[name] = value;
                }
            }

            // The body is masked again and each @name outside literals becomes its value.
            var bodyLiterals = new List<string>();
            var body = Mask(bodySql, bodyLiterals);
            foreach (var name in values.Keys.OrderByDescending(k => k.Length))
            {
                var literal = values[name];
                var index = bodyLiterals.Count;
                bodyLiterals.Add(literal);
                body = Regex.Replace(body, Regex.Escape(name) + @"(?![\w@#$])", Mark + index.ToString(CultureInfo.InvariantCulture) + Mark, RegexOptions.IgnoreCase);
            }
            literals.Clear();
            literals.AddRange(bodyLiterals);
            return body;
        }

        /// <summary>SELECT [DISTINCT] TOP n / TOP (n) ... becomes SELECT ... LIMIT n at the end of that select.</summary>
        private static string RewriteTop(string sql)
        {
            var regex = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s*(\(\s*(\d+)\s*\)|(\d+))(\s+PERCENT)?\s*", RegexOptions.IgnoreCase);
            for (var guard = 0; guard < 50; guard++)
            {
                var m = regex.Match(sql);
                if (!m.Success) break;
                var n = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
                var replaced = "SELECT " + (m.Groups[1].Success ? "DISTINCT " : string.Empty);
                var start = m.Index + m.Length;
                // The select ends at the parenthesis that closes it, a ';' or the end of the text.
                var depth = 0;
                var end = start;
                for (; end < sql.Length; end++)
                {
                    var c = sql[end];
                    if (c == '(') depth++;
                    else if (c == ')')
                    {
                        if (depth == 0) break;
                        depth--;
                    }
                    else if (c == ';' && depth == 0) break;
                    else if (depth == 0 && IsWordAt(sql, end, "UNION")) break;
                }
                sql = sql.Substring(0, m.Index) + replaced + sql.Substring(start, end - start).TrimEnd() + " LIMIT " + n + " " + sql.Substring(end);
            }
            return sql;
        }

        /// <summary>UPDATE t SET t.a = x, t.b = y WHERE ...: SQLite's SET names the columns without their table.</summary>
        private static string RewriteUpdateSet(string sql)
        {
            var update = Regex.Match(sql, @"^\s*UPDATE\s+\[?(\w+)\]?\s+SET\s", RegexOptions.IgnoreCase);
            if (!update.Success) return sql;
            var rest = sql.Substring(update.Length);
            var end = Regex.Match(rest, @"\b(WHERE|FROM)\b", RegexOptions.IgnoreCase);
            var set = end.Success ? rest.Substring(0, end.Index) : rest;
            set = Regex.Replace(set, @"(?<![\w.\]])\[?" + Regex.Escape(update.Groups[1].Value) + @"\]?\s*\.\s*(?=\[?\w+\]?\s*=)", string.Empty, RegexOptions.IgnoreCase);
            return sql.Substring(0, update.Length) + set + (end.Success ? rest.Substring(end.Index) : string.Empty);
        }

        /// <summary>CAST(x AS DATE) becomes date(x); CAST(x AS DATETIME) keeps x (dates are stored as text).</summary>
        private static string RewriteDateCasts(string sql)
        {
            var cast = new Regex(@"\bCAST\s*\(", RegexOptions.IgnoreCase);
            for (var m = cast.Match(sql); m.Success; m = cast.Match(sql, Math.Min(m.Index + 1, sql.Length)))
            {
                var close = Closing(sql, m.Index + m.Length - 1);
                if (close < 0) break;
                var body = sql.Substring(m.Index + m.Length, close - m.Index - m.Length);
                var type = Regex.Match(body, @"\s+AS\s+(DATE|DATETIME|SMALLDATETIME|DATETIME2)\s*$", RegexOptions.IgnoreCase);
                if (!type.Success) continue;
                var value = body.Substring(0, type.Index);
                var replaced = (type.Groups[1].Value.Equals("DATE", StringComparison.OrdinalIgnoreCase) ? "date(" : "(") + value + ")";
                sql = sql.Substring(0, m.Index) + replaced + sql.Substring(close + 1);
            }
            return sql;
        }

        /// <summary>
        /// MONTH(x) = '7': SQL Server converts the text to the function's number, SQLite compares a number
        /// with text as unequal; such a literal of digits loses its quotes.
        /// </summary>
        private static void NumberLiteralsComparedToDateParts(string sql, List<string> literals)
        {
            foreach (Match m in Regex.Matches(sql, @"\b(MONTH|YEAR|DAY)\s*\(", RegexOptions.IgnoreCase))
            {
                var close = Closing(sql, m.Index + m.Length - 1);
                var compared = close < 0 ? Match.Empty : Regex.Match(sql.Substring(close + 1), @"^\s*(=|<>|!=|<=|>=|<|>)\s*" + Mark + @"(\d+)" + Mark);
                if (!compared.Success) continue;
                var index = int.Parse(compared.Groups[2].Value, CultureInfo.InvariantCulture);
                var digits = Regex.Match(literals[index], @"^'(\d+)'$");
                if (digits.Success) literals[index] = digits.Groups[1].Value;
            }
        }

        /// <summary>The index of the parenthesis that closes the one at open, or -1.</summary>
        private static int Closing(string sql, int open)
        {
            var depth = 0;
            for (var i = open; i < sql.Length; i++)
            {
                if (sql[i] == '(') depth++;
                else if (sql[i] == ')' && --depth == 0) return i;
            }
            return -1;
        }

        private static readonly Regex StringOperand = new Regex(
            "^(" + Mark + @"\d+" + Mark + @"|(SUBSTR|SUBSTRING|TSQL_LEFT|TSQL_RIGHT|REPLACE|UPPER|LOWER|LTRIM|RTRIM|TRIM)\s*\(.*" +
            @"|CAST\s*\(.*\bAS\s+N?(VAR)?CHAR\b.*|CAST\s*\(.*\bAS\s+N?TEXT\s*\)|CONVERT\s*\(\s*'N?(VAR)?CHAR.*|(IFNULL|COALESCE)\s*\(.*," + Mark + @"\d+" + Mark + @"\s*\))$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// '+' becomes '||' where an operand is clearly a string (a literal, a string function, a CAST or
        /// CONVERT to a character type, ISNULL(x, 'literal'), a parameter bound to text) or follows such a
        /// concatenation.
        /// </summary>
        private static string RewriteConcatenation(string sql, ICollection<string> stringParameters)
        {
            Func<string, bool> isString = operand => StringOperand.IsMatch(operand) || stringParameters.Contains(operand, StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < sql.Length; i++)
            {
                if (sql[i] != '+') continue;
                var leftStart = OperandStart(sql, i);
                var left = sql.Substring(leftStart, i - leftStart).Trim();
                var before = sql.Substring(0, leftStart).TrimEnd();
                if (left.Length == 0) continue;
                if (isString(left) || isString(RightOperand(sql, i + 1)) || before.EndsWith("||"))
                {
                    sql = sql.Substring(0, i) + "||" + sql.Substring(i + 1);
                    i++;
                }
            }
            return sql;
        }

        /// <summary>Where the operand that ends just before index at begins: a literal, name, or name(...).</summary>
        private static int OperandStart(string sql, int at)
        {
            var j = at - 1;
            while (j >= 0 && char.IsWhiteSpace(sql[j])) j--;
            if (j < 0) return at;
            if (sql[j] == Mark) return sql.LastIndexOf(Mark, j - 1);
            if (sql[j] == ')')
            {
                var depth = 0;
                for (; j >= 0; j--)
                {
                    if (sql[j] == ')') depth++;
                    else if (sql[j] == '(' && --depth == 0) break;
                }
                if (j < 0) return at;
                j--;
                while (j >= 0 && char.IsWhiteSpace(sql[j])) j--;
            }
            while (j >= 0 && (IsIdentifierChar(sql[j]) || sql[j] == '.' || sql[j] == '[' || sql[j] == ']')) j--;
            return j + 1;
        }

        /// <summary>The operand that starts after index from: a literal, name, or name(...).</summary>
        private static string RightOperand(string sql, int from)
        {
            var j = from;
            while (j < sql.Length && char.IsWhiteSpace(sql[j])) j++;
            var start = j;
            if (j < sql.Length && sql[j] == Mark) return sql.Substring(start, sql.IndexOf(Mark, j + 1) - start + 1);
            while (j < sql.Length && (IsIdentifierChar(sql[j]) || sql[j] == '.' || sql[j] == '[' || sql[j] == ']')) j++;
            var k = j;
            while (k < sql.Length && char.IsWhiteSpace(sql[k])) k++;
            if (k < sql.Length && sql[k] == '(' && k > start)
            {
                var close = Closing(sql, k);
                if (close > 0) return sql.Substring(start, close - start + 1);
            }
            return sql.Substring(start, j - start);
        }

        private static bool IsWordAt(string sql, int index, string word)
        {
            if (index + word.Length > sql.Length) return false;
            if (index > 0 && IsIdentifierChar(sql[index - 1])) return false;
            if (string.Compare(sql, index, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            return index + word.Length == sql.Length || !IsIdentifierChar(sql[index + word.Length]);
        }
    }
}
