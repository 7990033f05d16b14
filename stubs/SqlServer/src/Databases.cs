// Stand-in for Microsoft SQL Server: its databases. The company database is the DI stand-in's
// (SAPbobsCOM.StandInDatabase: in memory, or the file SBO_STANDIN_DB names), so the server and the DI
// stand-in see the same rows. master and every database made by CREATE DATABASE are SQLite databases of
// their own: a file beside the company file (company.db -> company.NAME.db) or, when the company database
// is in memory, in memory for the server's life. Statements run through the DI stand-in's T-SQL rewriting
// and batch runner (TsqlRewriter, TsqlBatch); handled here is only what a server has and the DI API lacks:
// USE, CREATE DATABASE, sys.databases, INFORMATION_SCHEMA.TABLES, COL_LENGTH, @@version, and table DDL
// as SQL Server takes it (bracketed and (max) types, IDENTITY, ON [PRIMARY], several columns or a UNIQUE
// constraint added by one ALTER TABLE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using SAPbobsCOM;

namespace SqlServer
{
    internal class Databases
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase;
        private const char Mark = '\u0002';

        private static readonly Regex Use = new Regex(@"\bUSE\s+(\[[^\]]+\]|\w+)\s*;?", Options);

        private readonly object _sync = new object();
        private readonly Dictionary<string, SqliteConnection> _open = new Dictionary<string, SqliteConnection>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _inMemory = new List<string>();

        public Databases(string company)
        {
            Company = company;
        }

        public string Company { get; }

        /// <summary>The name of an existing database as the server holds it, or null.</summary>
        public string Find(string name)
        {
            return Names().FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>master, the company database, then the others.</summary>
        private List<string> Names()
        {
            var names = new List<string> { "master", Company };
            var file = StandInDatabase.DatabaseFile;
            if (file == null)
            {
                lock (_sync) names.AddRange(_inMemory);
            }
            else
            {
                var prefix = Path.GetFileNameWithoutExtension(file) + ".";
                names.AddRange(Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(file)), prefix + "*.db")
                    .Select(f => Path.GetFileNameWithoutExtension(f).Substring(prefix.Length)));
            }
            return names;
        }

        private void Create(string name)
        {
            if (Find(name) != null) throw new TdsError(1801, "Database '" + name + "' already exists. Choose a different database name.");
            if (StandInDatabase.DatabaseFile == null)
            {
                lock (_sync) _inMemory.Add(name);
            }
            Connection(name);
        }

        /// <summary>The SQLite connection of a database other than the company's, opened (or made) on first use.</summary>
        private SqliteConnection Connection(string name)
        {
            lock (_sync)
            {
                SqliteConnection connection;
                if (!_open.TryGetValue(name, out connection))
                {
                    TsqlFunctions.Register();
                    var file = StandInDatabase.DatabaseFile;
                    var path = file == null || name == "master" ? ":memory:"
                        : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFileNameWithoutExtension(file) + "." + name + ".db");
                    connection = new SqliteConnection("Data Source=" + path + ";Version=3");
                    connection.Open();
                    _open[name] = connection;
                }
                return connection;
            }
        }

        /// <summary>Runs a batch: each USE switches the session's database for the statements after it.</summary>
        internal void Run(Session session, string sql, IDictionary<string, object> parameters, List<QueryResult> results)
        {
            var literals = new List<string>();
            var masked = Regex.Replace(sql, @"'(?:[^']|'')*'", m =>
            {
                literals.Add(m.Value);
                return Mark + (literals.Count - 1).ToString(CultureInfo.InvariantCulture) + Mark;
            });
            var at = 0;
            foreach (Match use in Use.Matches(masked))
            {
                RunPart(session, masked.Substring(at, use.Index - at), literals, parameters, results);
                var name = Find(use.Groups[1].Value.Trim('[', ']'));
                if (name == null)
                {
                    throw new TdsError(911, "Database '" + use.Groups[1].Value.Trim('[', ']') + "' does not exist. Make sure that the name is entered correctly.");
                }
                session.Database = name;
                at = use.Index + use.Length;
            }
            RunPart(session, masked.Substring(at), literals, parameters, results);
        }

        private void RunPart(Session session, string masked, List<string> literals, IDictionary<string, object> parameters, List<QueryResult> results)
        {
            if (masked.Trim().Trim(';').Trim().Length == 0) return;
            var create = Regex.Match(masked, @"^\s*CREATE\s+DATABASE\s+(\[[^\]]+\]|\w+)\s*;?\s*$", Options);
            if (create.Success)
            {
                Create(create.Groups[1].Value.Trim('[', ']'));
                results.Add(new QueryResult());
                return;
            }
            var sql = Regex.Replace(Rewrite(masked), Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
            StandInDatabase.OtherDatabase = session.Database.Equals(Company, StringComparison.OrdinalIgnoreCase) ? null : Connection(session.Database);
            try
            {
                results.Add(StandInDatabase.Run(sql, parameters));
            }
            finally
            {
                StandInDatabase.OtherDatabase = null;
            }
        }

        /// <summary>The forms a server has and the DI stand-in doesn't, in SQLite's terms (string literals masked).</summary>
        private string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\bsys\s*\.\s*databases\b", m => "(" + string.Join(" UNION ALL ",
                Names().Select((n, i) => "SELECT '" + n.Replace("'", "''") + "' AS name, " + (i + 1).ToString(CultureInfo.InvariantCulture) + " AS database_id")) + ")", Options);
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b",
                "(SELECT name AS TABLE_NAME, 'dbo' AS TABLE_SCHEMA, 'BASE TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table')", Options);
            // COL_LENGTH: here 1 for a column that exists, NULL for one that doesn't.
            sql = Regex.Replace(sql, @"\bCOL_LENGTH\s*\(\s*(" + Mark + @"\d+" + Mark + @")\s*,\s*(" + Mark + @"\d+" + Mark + @")\s*\)",
                "(SELECT 1 FROM pragma_table_info($1) WHERE name = $2 COLLATE NOCASE)", Options);
            sql = Regex.Replace(sql, @"@@version\b", "'Microsoft SQL Server 2012 (stand-in on SQLite)'", Options);
            if (!Regex.IsMatch(sql, @"\b(CREATE|ALTER)\s+TABLE\b", Options)) return sql;

            sql = Regex.Replace(sql, @"\)\s*ON\s+\[PRIMARY\](\s*TEXTIMAGE_ON\s+\[PRIMARY\])?", ")", Options);
            sql = Regex.Replace(sql, @"(\[[^\]]+\]\s+)\[(\w+)\]", "$1$2");
            sql = Regex.Replace(sql, @"\(\s*max\s*\)", string.Empty, Options);
            sql = Regex.Replace(sql, @"\b(big)?int\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
            sql = Regex.Replace(sql, @"\bALTER\s+TABLE\s+(\S+)\s+ADD\s+CONSTRAINT\s+(\w+)\s+UNIQUE\s*(?:NONCLUSTERED\s*)?\(([^)]*)\)", ";CREATE UNIQUE INDEX $2 ON $1 ($3)", Options);

            // ALTER TABLE t ADD a ..., b ...: one ALTER TABLE per column.
            var add = new Regex(@"\bALTER\s+TABLE\s+(\S+)\s+ADD\s+(?!CONSTRAINT\b)", Options);
            var end = new Regex(@"\b(END|ELSE|IF|ALTER|CREATE|INSERT|UPDATE|DELETE|SELECT|DROP)\b|;", Options);
            for (var m = add.Match(sql); m.Success; m = add.Match(sql, m.Index + 1))
            {
                var start = m.Index + m.Length;
                var stop = end.Match(sql, start);
                var stopAt = stop.Success ? stop.Index : sql.Length;
                var columns = new List<string>();
                var depth = 0;
                var from = start;
                for (var i = start; i < stopAt; i++)
                {
                    if (sql[i] == '(') depth++;
                    else if (sql[i] == ')') depth--;
                    else if (sql[i] == ',' && depth == 0)
                    {
                        columns.Add(sql.Substring(from, i - from));
                        from = i + 1;
                    }
                }
                if (columns.Count == 0) continue;
                columns.Add(sql.Substring(from, stopAt - from));
                sql = sql.Substring(0, m.Index) + string.Join("; ", columns.Select(c => "ALTER TABLE " + m.Groups[1].Value + " ADD " + c.Trim())) + " " + sql.Substring(stopAt);
            }
            return sql;
        }

        /// <summary>SQL Server's number for an error SQLite reports.</summary>
        internal static int Number(string message)
        {
            if (message.Contains("no such table")) return 208;
            if (message.Contains("no such column")) return 207;
            if (message.Contains("UNIQUE constraint failed")) return 2627;
            if (message.Contains("NOT NULL constraint failed")) return 515;
            if (message.Contains("already exists")) return 2714;
            if (message.Contains("duplicate column name")) return 2705;
            return 102;
        }
    }
}
