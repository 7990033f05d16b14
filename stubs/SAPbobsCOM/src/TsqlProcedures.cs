// Stand-in for the ERP client's DI API: stored procedures, which SQLite lacks. CREATE PROCEDURE keeps
// the procedure (its parameters and body, comments left out) in the table StandInProcedure of the
// company database; sys.objects lists them as type 'P'; DROP PROCEDURE removes one; EXEC name args
// (positional or @name = value, OUTPUT, DEFAULT) runs the body through the batch runner with the
// parameters as its variables, hands OUTPUT parameters back to the caller's variables, drops the
// #temp tables the procedure made, and returns the rows of its last query. As the first statement
// of a batch the word EXEC may be left out. EXEC (expression) runs the text the expression makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SAPbobsCOM
{
    internal static class TsqlProcedures
    {
        private const string Store = "StandInProcedure";

        /// <summary>sys.objects over the stored procedures (all the stand-in's catalog knows).</summary>
        public const string SysObjects = "(SELECT name, name AS object_id, 'P' AS type, 'SQL_STORED_PROCEDURE' AS type_desc FROM " + Store + ")";

        private static readonly Regex Create = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\s*\.\s*)?\[?(\w+)\]?", RegexOptions.IgnoreCase);
        private static readonly Regex Drop = new Regex(@"^\s*DROP\s+PROC(?:EDURE)?\s+(?:IF\s+EXISTS\s+)?(?:\[?dbo\]?\s*\.\s*)?\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Exec = new Regex(@"^\s*EXEC(?:UTE)?\s+(?:(@\w+)\s*=\s*)?(?:\[?dbo\]?\s*\.\s*)?\[?(\w+)\]?", RegexOptions.IgnoreCase);
        private static readonly Regex Dynamic = new Regex(@"^\s*EXEC(?:UTE)?\s*\((.+)\)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex FirstWord = new Regex(@"^\s*(\w+)");

        private static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "WITH", "CREATE", "ALTER", "DROP", "EXEC", "EXECUTE", "IF", "DECLARE", "SET", "BEGIN", "PRAGMA", "WHILE", "VALUES", "MERGE", "TRUNCATE",
        };

        /// <summary>The table that holds the procedures, made when first needed.</summary>
        public static void EnsureStore()
        {
            if (!StandInDatabase.TableExists(Store))
            {
                StandInDatabase.Execute("CREATE TABLE " + Store + " (name NVARCHAR(128) COLLATE NOCASE PRIMARY KEY, parameters NTEXT, body NTEXT)");
            }
        }

        /// <summary>CREATE / DROP PROCEDURE, EXEC of a procedure, or a batch that starts with a procedure's name.</summary>
        public static bool IsProcedureStatement(string sql)
        {
            if (sql == null) return false;
            var text = StripComments(sql);
            if (Create.IsMatch(text) || Regex.IsMatch(text, @"^\s*DROP\s+PROC", RegexOptions.IgnoreCase)) return true;
            if (Dynamic.IsMatch(text)) return true;
            var exec = Exec.Match(text);
            if (exec.Success) return !exec.Groups[2].Value.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
            return IsStoredName(text);
        }

        /// <summary>
        /// A CREATE PROCEDURE batch is stored whole; a batch that starts with a procedure's name gets
        /// its EXEC. Returns the batch to run, or null when it was a CREATE.
        /// </summary>
        public static string Prepare(string sql)
        {
            var text = StripComments(sql);
            var create = Create.Match(text);
            if (create.Success)
            {
                CreateProcedure(create.Groups[1].Value, text.Substring(create.Length));
                return null;
            }
            return IsStoredName(text) ? "EXEC " + text.TrimStart() : sql;
        }

        /// <summary>Runs an EXEC or DROP PROCEDURE statement of a batch; false for any other statement.</summary>
        public static bool TryRun(string statement, Dictionary<string, object> variables, ref QueryResult last)
        {
            var drop = Drop.Match(statement);
            if (drop.Success)
            {
                EnsureStore();
                // A name with no stored procedure deletes nothing and raises no error here, even
                // without IF EXISTS; SQL Server raises an error when the procedure does not exist.
                StandInDatabase.Execute("DELETE FROM " + Store + " WHERE name = @n", new Dictionary<string, object> { { "@n", drop.Groups[1].Value } });
                return true;
            }
            var dynamic = Dynamic.Match(statement);
            if (dynamic.Success)
            {
                // EXEC (@sql): the text the expression makes runs as a batch of its own.
                var text = Convert.ToString(Evaluate(dynamic.Groups[1].Value, variables), CultureInfo.InvariantCulture);
                var rows = string.IsNullOrWhiteSpace(text) ? new QueryResult() : StandInDatabase.Run(text);
                if (rows.Names.Count > 0) last = rows;
                return true;
            }
            var exec = Exec.Match(statement);
            if (!exec.Success || exec.Groups[2].Value.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) return false;
            // A return variable (EXEC @rc = name) is matched but never set, so it keeps its value;
            // SQL Server sets it to the procedure's return status, 0 when the body has no RETURN.
            var result = Execute(exec.Groups[2].Value, statement.Substring(exec.Length).Trim().TrimEnd(';'), variables);
            if (result.Names.Count > 0) last = result;
            return true;
        }

        private static bool IsStoredName(string text)
        {
            var word = FirstWord.Match(text);
            if (!word.Success || StatementWords.Contains(word.Groups[1].Value) || !StandInDatabase.TableExists(Store)) return false;
            return StandInDatabase.Select("SELECT 1 FROM " + Store + " WHERE name = @n", new Dictionary<string, object> { { "@n", word.Groups[1].Value } }).Rows.Count > 0;
        }

        private static void CreateProcedure(string name, string rest)
        {
            // The parameter list ends at the first AS outside brackets and literals.
            var at = -1;
            var depth = 0;
            for (var i = 0; i < rest.Length && at < 0; i++)
            {
                var c = rest[i];
                if (c == '\'') i = SkipLiteral(rest, i);
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && IsWordAt(rest, i, "AS")) at = i;
            }
            if (at < 0) throw new StandInSqlException("Incorrect syntax near the procedure '" + name + "': AS expected", null);
            var parameters = rest.Substring(0, at).Trim();
            if (parameters.StartsWith("(") && parameters.EndsWith(")")) parameters = parameters.Substring(1, parameters.Length - 2);
            EnsureStore();
            if (StandInDatabase.Select("SELECT 1 FROM " + Store + " WHERE name = @n", new Dictionary<string, object> { { "@n", name } }).Rows.Count > 0)
            {
                throw new StandInSqlException("There is already an object named '" + name + "' in the database.", null);
            }
            StandInDatabase.Execute("INSERT INTO " + Store + " (name, parameters, body) VALUES (@n, @p, @b)",
                new Dictionary<string, object> { { "@n", name }, { "@p", parameters }, { "@b", rest.Substring(at + 2).Trim() } });
        }

        /// <summary>One declared parameter: name, type, default expression (or null), OUTPUT.</summary>
        private class Parameter
        {
            public string Name;
            public string Type;
            public string Default;
            public bool Output;
        }

        private static List<Parameter> ParseParameters(string text)
        {
            var list = new List<Parameter>();
            foreach (var part in SplitList(text))
            {
                var m = Regex.Match(part, @"^(@\w+)\s+(?:AS\s+)?(.+?)(?:\s*=\s*(.+?))?(?:\s+(OUTPUT|OUT))?(?:\s+READONLY)?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (!m.Success) throw new StandInSqlException("Incorrect syntax in the parameter '" + part + "'", null);
                list.Add(new Parameter { Name = m.Groups[1].Value, Type = m.Groups[2].Value.Trim(), Default = m.Groups[3].Success ? m.Groups[3].Value : null, Output = m.Groups[4].Success });
            }
            return list;
        }

        private static QueryResult Execute(string name, string argumentText, Dictionary<string, object> callerVariables)
        {
            EnsureStore();
            var stored = StandInDatabase.Select("SELECT parameters, body FROM " + Store + " WHERE name = @n", new Dictionary<string, object> { { "@n", name } });
            if (stored.Rows.Count == 0) throw new StandInSqlException("Could not find stored procedure '" + name + "'.", null);
            var parameters = ParseParameters(Convert.ToString(stored.Rows[0][0], CultureInfo.InvariantCulture));
            var body = Convert.ToString(stored.Rows[0][1], CultureInfo.InvariantCulture);

            var variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var given = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var outputs = new List<KeyValuePair<string, string>>();
            var position = 0;
            foreach (var argument in SplitList(argumentText))
            {
                var m = Regex.Match(argument, @"^(?:(@\w+)\s*=\s*)?(.+?)(?:\s+(OUTPUT|OUT))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Parameter parameter;
                if (m.Groups[1].Success)
                {
                    // Named and positional arguments may mix in any order here; SQL Server rejects
                    // a positional argument that follows a named one.
                    parameter = parameters.FirstOrDefault(p => p.Name.Equals(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                    if (parameter == null) throw new StandInSqlException("Procedure " + name + " has no parameter named " + m.Groups[1].Value + ".", null);
                }
                else
                {
                    if (position >= parameters.Count) throw new StandInSqlException("Procedure or function " + name + " has too many arguments specified.", null);
                    parameter = parameters[position++];
                }
                var value = m.Groups[2].Value.Trim();
                if (value.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase)) continue;
                variables[parameter.Name] = Coerce(Evaluate(value, callerVariables), parameter.Type);
                given.Add(parameter.Name);
                // An argument marked OUTPUT whose parameter is not declared OUTPUT is silently
                // passed as input here; SQL Server raises an error for it.
                if (m.Groups[3].Success && parameter.Output && Regex.IsMatch(value, @"^@\w+$")) outputs.Add(new KeyValuePair<string, string>(parameter.Name, value));
            }
            foreach (var parameter in parameters.Where(p => !given.Contains(p.Name)))
            {
                // An OUTPUT parameter with no default may be left out here and starts as null; SQL
                // Server requires it like any other parameter without a default.
                if (parameter.Default == null && !parameter.Output)
                {
                    throw new StandInSqlException("Procedure or function '" + name + "' expects parameter '" + parameter.Name + "', which was not supplied.", null);
                }
                // The default is evaluated as an expression and may read parameters set before it;
                // SQL Server allows only a constant or NULL as a parameter default.
                variables[parameter.Name] = parameter.Default == null ? null : Coerce(Evaluate(parameter.Default, variables), parameter.Type);
            }

            var before = TempTables();
            var last = new QueryResult();
            try
            {
                TsqlBatch.RunBody(body, variables, ref last);
            }
            finally
            {
                // A #temp table made in a procedure is dropped when the procedure ends.
                foreach (var table in TempTables().Where(t => !before.Contains(t)))
                {
                    StandInDatabase.Execute("DROP TABLE temp." + StandInDatabase.Quote(table));
                }
            }
            foreach (var output in outputs)
            {
                object value;
                callerVariables[output.Value] = variables.TryGetValue(output.Key, out value) ? value : null;
            }
            return last;
        }

        private static HashSet<string> TempTables()
        {
            return new HashSet<string>(StandInDatabase.Select("SELECT name FROM sqlite_temp_master WHERE type = 'table' AND name LIKE '#%'").Rows
                .Select(r => Convert.ToString(r[0], CultureInfo.InvariantCulture)), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>An argument's value: a caller's variable, or a literal or expression as SELECT computes it.</summary>
        private static object Evaluate(string expression, Dictionary<string, object> variables)
        {
            object value;
            if (Regex.IsMatch(expression, @"^@\w+$")) return variables.TryGetValue(expression, out value) ? value : null;
            var sql = "SELECT " + expression;
            var used = variables.Where(v => Regex.IsMatch(sql, Regex.Escape(v.Key) + @"\b", RegexOptions.IgnoreCase)).ToDictionary(v => v.Key, v => v.Value ?? DBNull.Value);
            var result = StandInDatabase.Run(sql, used, batch: false);
            return result.Rows.Count > 0 && !(result.Rows[0][0] is DBNull) ? result.Rows[0][0] : null;
        }

        /// <summary>A value as a parameter of the declared type holds it (numbers, dates as stored, texts cut to length).</summary>
        private static object Coerce(object value, string type)
        {
            if (value == null || value is DBNull) return null;
            var t = type.ToLowerInvariant();
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            double number;
            if (Regex.IsMatch(t, @"^(big|small|tiny)?int\b|^bit\b"))
            {
                // bit is treated like an integer, so 5 stays 5 and 0.7 becomes 0; SQL Server turns
                // any nonzero number into 1 for bit.
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)(long)Math.Truncate(number) : value;
            }
            if (Regex.IsMatch(t, @"^(numeric|decimal|float|real|money|smallmoney)\b"))
            {
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : value;
            }
            if (Regex.IsMatch(t, @"^(date|datetime|smalldatetime|datetime2)\b"))
            {
                // An empty text is the server's first date.
                var date = text.Trim().Length == 0 ? new DateTime(1900, 1, 1) : TsqlFunctions.Date(value);
                return date == null ? value : StandInDatabase.ToDbValue(t == "date" ? date.Value.Date : date.Value);
            }
            var length = Regex.Match(t, @"char\s*\(\s*(\d+)\s*\)");
            if (length.Success)
            {
                var n = int.Parse(length.Groups[1].Value, CultureInfo.InvariantCulture);
                // Texts are cut to the length but never padded, so a char(5) parameter holding
                // 'ab' stays 'ab'; SQL Server pads fixed-length char and nchar values with spaces.
                return text.Length > n ? text.Substring(0, n) : text;
            }
            return value is string ? text : value;
        }

        /// <summary>Splits a comma list at the top level (outside brackets and literals).</summary>
        private static List<string> SplitList(string text)
        {
            var parts = new List<string>();
            var depth = 0;
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\'') i = SkipLiteral(text, i);
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            var tail = text.Substring(start).Trim();
            if (tail.Length > 0 || parts.Count > 0) parts.Add(tail);
            return parts;
        }

        /// <summary>The index of the quote that closes the literal opened at start.</summary>
        private static int SkipLiteral(string text, int start)
        {
            var i = start + 1;
            while (i < text.Length)
            {
                if (text[i] == '\'')
                {
                    if (i + 1 < text.Length && text[i + 1] == '\'') { i += 2; continue; }
                    return i;
                }
                i++;
            }
            return text.Length - 1;
        }

        /// <summary>The text without -- and /* */ comments (literals kept whole).</summary>
        public static string StripComments(string sql)
        {
            if (sql.IndexOf("--", StringComparison.Ordinal) < 0 && sql.IndexOf("/*", StringComparison.Ordinal) < 0) return sql;
            var sb = new StringBuilder();
            for (var i = 0; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'')
                {
                    var end = SkipLiteral(sql, i);
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    sb.Append('\n');
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    var end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 1;
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private static bool IsWordAt(string text, int index, string word)
        {
            if (index + word.Length > text.Length) return false;
            if (index > 0 && (char.IsLetterOrDigit(text[index - 1]) || text[index - 1] == '_' || text[index - 1] == '@')) return false;
            if (string.Compare(text, index, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            return index + word.Length == text.Length || !(char.IsLetterOrDigit(text[index + word.Length]) || text[index + word.Length] == '_');
        }
    }
}
