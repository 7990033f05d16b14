// Stand-in for the ERP client's DI API: runs the T-SQL batches the add-on sends with local variables
// (DECLARE, SET, SELECT @v = ..., IF ... ELSE, WHILE, BEGIN ... END), table variables (DECLARE @t TABLE)
// and scripts with #temp tables on SQLite, which has no such statements. Variables are bound as
// parameters; a table variable is a #temp table of the batch; every other statement goes through the
// usual rewriting; #temp tables are dropped when the batch ends.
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
                        if (DeclareTable(statement, variables)) break;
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
                        statement = Tables(statement, variables);
                        if (Assign(statement, variables)) break;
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
            var sql = Tables("SELECT " + expression, variables);
            var result = StandInDatabase.Run(sql, Used(sql, variables), batch: false);
            return result.Rows.Count > 0 && result.Rows[0].Length > 0 && !(result.Rows[0][0] is DBNull) ? result.Rows[0][0] : null;
        }

        private static Dictionary<string, object> Used(string sql, Dictionary<string, object> variables)
        {
            return variables.Where(v => !(v.Value is TableVariable) && Regex.IsMatch(sql, Regex.Escape(v.Key) + @"\b", RegexOptions.IgnoreCase))
                .ToDictionary(v => v.Key, v => v.Value ?? DBNull.Value);
        }

        /// <summary>A table variable: the #temp table that holds its rows.</summary>
        private sealed class TableVariable
        {
            public string Table;
        }

        private static int _tableVariables;

        /// <summary>DECLARE @t [AS] TABLE (columns): a #temp table of the batch stands for the variable.</summary>
        private static bool DeclareTable(string statement, Dictionary<string, object> variables)
        {
            var m = Regex.Match(statement, @"^\s*DECLARE\s+(@\w+)\s+(?:AS\s+)?TABLE\s*(\(.*\))\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) return false;
            var table = "#" + m.Groups[1].Value.Substring(1) + "_" + ++_tableVariables;
            StandInDatabase.Run("CREATE TABLE " + table + " " + m.Groups[2].Value, null, batch: false);
            variables[m.Groups[1].Value] = new TableVariable { Table = table };
            return true;
        }

        /// <summary>The statement with each table variable named by its #temp table.</summary>
        private static string Tables(string sql, Dictionary<string, object> variables)
        {
            foreach (var v in variables.Where(v => v.Value is TableVariable))
            {
                sql = Regex.Replace(sql, Regex.Escape(v.Key) + @"\b", ((TableVariable)v.Value).Table, RegexOptions.IgnoreCase);
            }
            return sql;
        }

        /// <summary>
        /// SELECT @a = x, @b = y [FROM ...]: each variable takes its value from the last row; with no row
        /// the variables keep theirs.
        /// </summary>
        private static bool Assign(string statement, Dictionary<string, object> variables)
        {
            var select = Regex.Match(statement, @"^\s*SELECT\s+(?=@\w+\s*=[^=])", RegexOptions.IgnoreCase);
            if (!select.Success) return false;
            // The select list ends at the first FROM outside brackets and literals; its items at the commas there.
            var items = new List<string>();
            var depth = 0;
            var start = select.Length;
            var end = statement.Length;
            for (var i = start; i < statement.Length && end == statement.Length; i++)
            {
                var c = statement[i];
                if (c == '\'')
                {
                    i = statement.IndexOf('\'', i + 1);
                    if (i < 0) break;
                }
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && c == ',')
                {
                    items.Add(statement.Substring(start, i - start));
                    start = i + 1;
                }
                else if (depth == 0 && Regex.IsMatch(statement.Substring(i), @"^FROM\b", RegexOptions.IgnoreCase) && !char.IsLetterOrDigit(statement[i - 1]) && statement[i - 1] != '_' && statement[i - 1] != '.')
                {
                    end = i;
                }
            }
            items.Add(statement.Substring(start, end - start));
            var names = new List<string>();
            var expressions = new List<string>();
            foreach (var item in items)
            {
                var m = Regex.Match(item, @"^\s*(@\w+)\s*=\s*(.+?)\s*$", RegexOptions.Singleline);
                names.Add(m.Groups[1].Value);
                expressions.Add(m.Groups[2].Value);
            }
            var sql = "SELECT " + string.Join(", ", expressions) + " " + statement.Substring(end);
            var result = StandInDatabase.Run(sql, Used(sql, variables), batch: false);
            if (result.Rows.Count == 0) return true;
            var row = result.Rows[result.Rows.Count - 1];
            for (var i = 0; i < names.Count; i++)
            {
                variables[names[i]] = row[i] is DBNull ? null : row[i];
            }
            return true;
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
