// Stand-in for the ERP client's DI API: runs the T-SQL batches the add-on sends with local variables
// (DECLARE, SET, IF ... ELSE, WHILE, BEGIN ... END) and scripts with #temp tables on SQLite, which has no
// such statements. Variables are bound as parameters; every other statement goes through the usual
// rewriting; #temp tables are dropped when the batch ends.
// CREATE/DROP PROCEDURE and EXEC go to TsqlProcedures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    internal static class TsqlBatch
    {
        private static readonly Regex Keyword = new Regex(@"\b(DECLARE|SET|IF|ELSE|WHILE|BEGIN|END|SELECT|INSERT|UPDATE|DELETE|DROP|CASE|EXEC|EXECUTE|CREATE)\b", RegexOptions.IgnoreCase);

        public static bool IsBatch(string sql)
        {
            return sql != null && (Regex.IsMatch(sql, @"^\s*(DECLARE\s+@|IF\b)", RegexOptions.IgnoreCase) || Regex.IsMatch(sql, @"\b(INTO|FROM|JOIN|TABLE)\s+#\w", RegexOptions.IgnoreCase) || TsqlProcedures.IsProcedureStatement(sql));
        }

        /// <summary>Runs the batch; the result is that of the last statement that returned rows.</summary>
        public static QueryResult Run(string sql, IDictionary<string, object> parameters)
        {
            // A CREATE PROCEDURE batch is stored whole (null); a leading procedure name gets its EXEC.
            sql = TsqlProcedures.Prepare(sql);
            if (sql == null) return new QueryResult();
            var variables = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>(), StringComparer.OrdinalIgnoreCase);
            var statements = Split(sql);
            var position = 0;
            var last = new QueryResult();
            try
            {
                RunBlock(statements, ref position, variables, ref last, false, true);
            }
            finally
            {
                // A #temp table lives for the batch that made it.
                foreach (var row in StandInDatabase.Select("SELECT name FROM sqlite_temp_master WHERE type = 'table' AND name LIKE '#%'").Rows)
                {
                    StandInDatabase.Execute("DROP TABLE temp." + StandInDatabase.Quote(Convert.ToString(row[0], CultureInfo.InvariantCulture)));
                }
            }
            return last;
        }

        /// <summary>
        /// Runs (or, when execute is false, only steps over) one statement, or a BEGIN ... END block,
        /// when single is true, else all statements.
        /// </summary>
        private static void RunBlock(List<string> statements, ref int i, Dictionary<string, object> variables, ref QueryResult last, bool single, bool execute)
        {
            while (i < statements.Count)
            {
                var statement = statements[i++];
                var word = Keyword.Match(statement).Value.ToUpperInvariant();
                if (!execute && word != "END" && word != "BEGIN" && word != "IF" && word != "WHILE")
                {
                    if (single) return;
                    continue;
                }
                switch (word)
                {
                    case "END":
                        return;
                    case "BEGIN":
                        RunBlock(statements, ref i, variables, ref last, false, execute);
                        break;
                    case "WHILE":
                        var loopCondition = Regex.Replace(statement, @"^\s*WHILE\b", string.Empty, RegexOptions.IgnoreCase);
                        var body = i;
                        for (var round = 0; execute && round < 100000 && Holds(loopCondition, variables); round++)
                        {
                            i = body;
                            RunBlock(statements, ref i, variables, ref last, true, true);
                        }
                        i = body;
                        RunBlock(statements, ref i, variables, ref last, true, false);
                        break;
                    case "DECLARE":
                        var declared = Regex.Match(statement, @"^\s*DECLARE\s+(@\w+)\s+[^=]+?(?:=\s*(.+))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        variables[declared.Groups[1].Value] = declared.Groups[2].Success ? Scalar(declared.Groups[2].Value, variables) : null;
                        break;
                    case "SET":
                        var set = Regex.Match(statement, @"^\s*SET\s+(@\w+)\s*=\s*(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        // SET NOCOUNT ON and other session options change nothing here.
                        if (!set.Success) break;
                        variables[set.Groups[1].Value] = Scalar(set.Groups[2].Value, variables);
                        break;
                    case "IF":
                        var condition = Regex.Replace(statement, @"^\s*IF\b", string.Empty, RegexOptions.IgnoreCase);
                        var holds = execute && Holds(condition, variables);
                        RunBlock(statements, ref i, variables, ref last, true, holds);
                        if (i < statements.Count && Keyword.Match(statements[i]).Value.Equals("ELSE", StringComparison.OrdinalIgnoreCase))
                        {
                            i++;
                            RunBlock(statements, ref i, variables, ref last, true, execute && !holds);
                        }
                        break;
                    default:
                        if (TsqlProcedures.TryRun(statement, variables, ref last)) break;
                        var result = StandInDatabase.Run(statement, Used(statement, variables), batch: false);
                        if (result.Names.Count > 0) last = result;
                        break;
                }
                if (single) return;
            }
        }

        /// <summary>Runs a stored procedure's body with its parameters as variables (the batch's #temp tables stay).</summary>
        internal static void RunBody(string body, Dictionary<string, object> variables, ref QueryResult last)
        {
            var statements = Split(body);
            var position = 0;
            RunBlock(statements, ref position, variables, ref last, false, true);
        }

        private static bool Holds(string condition, Dictionary<string, object> variables)
        {
            return Convert.ToInt32(Scalar("CASE WHEN " + condition.Trim().TrimEnd(';') + " THEN 1 ELSE 0 END", variables) ?? 0, CultureInfo.InvariantCulture) == 1;
        }

        private static object Scalar(string expression, Dictionary<string, object> variables)
        {
            var sql = "SELECT " + expression;
            var result = StandInDatabase.Run(sql, Used(sql, variables), batch: false);
            return result.Rows.Count > 0 && result.Rows[0].Length > 0 && !(result.Rows[0][0] is DBNull) ? result.Rows[0][0] : null;
        }

        private static Dictionary<string, object> Used(string sql, Dictionary<string, object> variables)
        {
            return variables.Where(v => Regex.IsMatch(sql, Regex.Escape(v.Key) + @"\b", RegexOptions.IgnoreCase))
                .ToDictionary(v => v.Key, v => v.Value ?? DBNull.Value);
        }

        /// <summary>Splits at statement keywords outside brackets and string literals.</summary>
        private static List<string> Split(string sql)
        {
            var statements = new List<string>();
            var depth = 0;
            var cases = 0;
            var start = 0;
            for (var i = 0; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0) break;
                    continue;
                }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_' && sql[i - 1] != '@'))
                {
                    var match = Keyword.Match(sql, i);
                    var word = match.Success && match.Index == i ? match.Value.ToUpperInvariant() : string.Empty;
                    // CASE ... ELSE ... END inside a statement is no statement boundary.
                    if (word == "CASE") { cases++; continue; }
                    if (cases > 0 && (word == "ELSE" || word == "END")) { if (word == "END") cases--; continue; }
                    if (word.Length > 0 && i > start && !IsPartOfStatement(sql, start, i, word))
                    {
                        statements.Add(sql.Substring(start, i - start).Trim());
                        start = i;
                    }
                    // BEGIN stands alone: what follows is the next statement, also one without a keyword here (ALTER TABLE ...).
                    if (word == "BEGIN")
                    {
                        statements.Add(word);
                        start = i + word.Length;
                    }
                }
            }
            statements.Add(sql.Substring(start).Trim());
            return statements.Where(s => s.Length > 0).ToList();
        }

        /// <summary>SELECT inside INSERT ... SELECT (no VALUES) or after UNION, and SET inside UPDATE, belong to the statement before.</summary>
        private static bool IsPartOfStatement(string sql, int start, int at, string keyword)
        {
            var current = Keyword.Match(sql, start).Value.ToUpperInvariant();
            var word = keyword.ToUpperInvariant();
            // A statement ended by ';' is not continued.
            if (sql.Substring(start, at - start).TrimEnd().EndsWith(";")) return false;
            return (current == "INSERT" && word == "SELECT" && !Regex.IsMatch(sql.Substring(start, at - start), @"\bVALUES\b", RegexOptions.IgnoreCase)) || (current == "UPDATE" && word == "SET") ||
                (word == "SELECT" && Regex.IsMatch(sql.Substring(start, at - start), @"\b(UNION(\s+ALL)?|EXCEPT|INTERSECT)\s*$", RegexOptions.IgnoreCase));
        }
    }
}

namespace SAPbobsCOM
{
    /// <summary>T-SQL's ISNUMERIC, which SQLite lacks: 1 when the value reads as a number, else 0.</summary>
    [SqliteFunction(Name = "ISNUMERIC", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class IsNumericFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var text = System.Convert.ToString(args[0], CultureInfo.InvariantCulture);
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? 1 : 0;
        }
    }
}
