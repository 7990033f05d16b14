// Stand-in for the ERP client's DI API: the company database. One SQLite connection per process
// (Mono.Data.Sqlite), in memory unless the environment variable SBO_STANDIN_DB names a file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

// The SQL Server stand-in (stubs/SqlServer) runs its statements through this database and its T-SQL rewriting.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SqlServer")]

namespace SAPbobsCOM
{
    /// <summary>The company database the stand-in company, recordsets and business objects share.</summary>
    public static class StandInDatabase
    {
        /// <summary>
        /// Declared type of time fields (date fields of subtype time): the client keeps them as a number
        /// HHmm, which queries read; user tables and objects hand them out as a DateTime (see RowValues).
        /// </summary>
        public const string TimeType = "SMALLINT";

        /// <summary>Declared type of date columns: text affinity, read back as DateTime by the stand-in.</summary>
        internal const string DateType = "TEXTDATE";

        private static readonly object Sync = new object();
        private static SqliteConnection _connection;

        /// <summary>File named by SBO_STANDIN_DB, or null for an in-memory database.</summary>
        public static string DatabaseFile
        {
            get
            {
                var file = Environment.GetEnvironmentVariable("SBO_STANDIN_DB");
                return string.IsNullOrEmpty(file) ? null : file;
            }
        }

        /// <summary>Another database (one of the SQL Server stand-in's) that this thread's statements run on instead.</summary>
        [ThreadStatic]
        internal static SqliteConnection OtherDatabase;

        internal static SqliteConnection Connection
        {
            get
            {
                if (OtherDatabase != null) return OtherDatabase;
                lock (Sync)
                {
                    if (_connection == null)
                    {
                        var file = DatabaseFile;
                        TsqlFunctions.Register();
                        _connection = new SqliteConnection("Data Source=" + (file ?? ":memory:") + ";Version=3");
                        _connection.Open();
                    }
                    return _connection;
                }
            }
        }

        /// <summary>Closes the database and, for a file, deletes it: the next use starts empty.</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                if (_connection != null)
                {
                    _connection.Close();
                    _connection.Dispose();
                    _connection = null;
                }
                var file = DatabaseFile;
                if (file != null && System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>Runs T-SQL (rewritten as the recordset does) and returns its rows.</summary>
        public static DataTable Query(string sql)
        {
            return Run(sql).ToDataTable();
        }

        /// <summary>Runs T-SQL with named parameters given as name, value pairs ("@c", code, ...).</summary>
        public static DataTable Query(string sql, params object[] parameters)
        {
            var named = new Dictionary<string, object>();
            for (var i = 0; i + 1 < parameters.Length; i += 2) named[Convert.ToString(parameters[i], CultureInfo.InvariantCulture)] = parameters[i + 1];
            return Run(sql, named).ToDataTable();
        }

        /// <summary>Runs SQLite SQL with named parameters (@p), creating client tables it needs.</summary>
        internal static QueryResult Query(string sql, IDictionary<string, object> parameters)
        {
            return Run(sql, parameters, false);
        }

        /// <summary>The DI field type of each column of a table.</summary>
        internal static Dictionary<string, BoFieldTypes> ColumnTypes(string table)
        {
            var types = new Dictionary<string, BoFieldTypes>(StringComparer.OrdinalIgnoreCase);
            if (!TableExists(table)) return types;
            foreach (var row in Select("PRAGMA table_info(" + Quote(table) + ")").Rows)
            {
                var probe = new QueryResult { Names = { Convert.ToString(row[1], CultureInfo.InvariantCulture) }, DeclaredTypes = { Convert.ToString(row[2], CultureInfo.InvariantCulture).ToUpperInvariant() } };
                types[probe.Names[0]] = probe.FieldType(0);
            }
            return types;
        }

        /// <summary>Runs a statement with named parameters (@p), no rewriting.</summary>
        internal static int Execute(string sql, IDictionary<string, object> parameters = null)
        {
            lock (Sync)
            {
                using (var cmd = Connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    AddParameters(cmd, parameters);
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Reads rows with named parameters (@p), no rewriting.</summary>
        internal static QueryResult Select(string sql, IDictionary<string, object> parameters = null)
        {
            lock (Sync)
            {
                using (var cmd = Connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    AddParameters(cmd, parameters);
                    using (var reader = cmd.ExecuteReader())
                    {
                        return QueryResult.Read(reader);
                    }
                }
            }
        }

        private static void AddParameters(SqliteCommand cmd, IDictionary<string, object> parameters)
        {
            if (parameters == null) return;
            foreach (var p in parameters)
            {
                cmd.Parameters.Add(new SqliteParameter(p.Key, ToDbValue(p.Value)));
            }
        }

        /// <summary>Value as stored: dates as yyyy-MM-dd[ HH:mm:ss] text, enums as numbers, null as DBNull.</summary>
        internal static object ToDbValue(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is DateTime d)
            {
                return d.TimeOfDay == TimeSpan.Zero
                    ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                    : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is Enum) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (value is bool b) return b ? "Y" : "N";
            return value;
        }

        /// <summary>Rewrites and runs add-on SQL: rows for a query, the change count otherwise.</summary>
        internal static QueryResult Run(string sql, IDictionary<string, object> parameters = null, bool rewrite = true, bool batch = true)
        {
            if (rewrite && batch)
            {
                // A batch sent through sp_executesql runs as a batch, with its parameters written in.
                var body = TsqlRewriter.Unwrap(sql);
                if (body != null && TsqlBatch.IsBatch(body)) sql = body;
                if (TsqlBatch.IsBatch(sql)) return TsqlBatch.Run(sql, parameters);
            }
            var rewritten = rewrite ? TsqlRewriter.Rewrite(sql, parameters?.Where(p => p.Value is string).Select(p => p.Key).ToList()) : sql;
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    lock (Sync)
                    {
                        using (var cmd = Connection.CreateCommand())
                        {
                            cmd.CommandText = rewritten;
                            AddParameters(cmd, parameters);
                            using (var reader = cmd.ExecuteReader())
                            {
                                var result = QueryResult.Read(reader);
                                result.RecordsAffected = reader.RecordsAffected;
                                return result;
                            }
                        }
                    }
                }
                catch (SqliteException ex)
                {
                    // A client table the add-on reads is created the first time a statement needs it (only
                    // the company database holds the client's tables).
                    if (OtherDatabase == null && attempt < 250 && ClientTables.CreateMissing(ex.Message, rewritten))
                    {
                        continue;
                    }
                    throw new StandInSqlException(ex.Message + " [SQL: " + rewritten + "]", ex);
                }
            }
        }

        internal static bool TableExists(string table)
        {
            var r = Select("SELECT name FROM sqlite_master WHERE type='table' AND lower(name)=lower(@n)",
                new Dictionary<string, object> { { "@n", table } });
            return r.Rows.Count > 0;
        }

        internal static List<string> Columns(string table)
        {
            var r = Select("PRAGMA table_info(" + Quote(table) + ")");
            return r.Rows.Select(row => Convert.ToString(row[1], CultureInfo.InvariantCulture)).ToList();
        }

        internal static bool ColumnExists(string table, string column)
        {
            return Columns(table).Any(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));
        }

        internal static void AddColumn(string table, string column, string type)
        {
            if (!ColumnExists(table, column))
            {
                Execute("ALTER TABLE " + Quote(table) + " ADD COLUMN " + Quote(column) + " " + type);
            }
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>SQL type for a DI field type and size.</summary>
        internal static string SqlType(BoFieldTypes type, BoFldSubTypes subType, int size)
        {
            switch (type)
            {
                case BoFieldTypes.db_Numeric:
                    return subType == BoFldSubTypes.st_Time ? "INTEGER" : "INTEGER";
                case BoFieldTypes.db_Float:
                    return "REAL";
                case BoFieldTypes.db_Date:
                    return subType == BoFldSubTypes.st_Time ? TimeType : DateType;
                case BoFieldTypes.db_Memo:
                    return "NTEXT";
                default:
                    return "NVARCHAR(" + (size <= 0 ? 254 : size) + ")";
            }
        }
    }

    /// <summary>Raised when SQLite rejects a statement: COMException-like message with the SQL.</summary>
    public class StandInSqlException : System.Runtime.InteropServices.COMException
    {
        public StandInSqlException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>Rows read from SQLite, with each column's declared type.</summary>
    internal class QueryResult
    {
        public List<string> Names = new List<string>();
        public List<string> DeclaredTypes = new List<string>();
        public List<object[]> Rows = new List<object[]>();
        public int RecordsAffected;

        public static QueryResult Read(SqliteDataReader reader)
        {
            var result = new QueryResult();
            for (var i = 0; i < reader.FieldCount; i++)
            {
                result.Names.Add(reader.GetName(i));
                string declared;
                try
                {
                    declared = reader.GetDataTypeName(i) ?? string.Empty;
                }
                catch (Exception)
                {
                    declared = string.Empty;
                }
                result.DeclaredTypes.Add(declared.ToUpperInvariant());
            }
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    object v;
                    try
                    {
                        v = reader.GetValue(i);
                    }
                    catch (Exception)
                    {
                        v = DBNull.Value;
                    }
                    row[i] = v;
                }
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>The DI field type a column reports, from its declared type or else its first value.</summary>
        public BoFieldTypes FieldType(int index)
        {
            var declared = DeclaredTypes[index];
            if (declared == StandInDatabase.DateType || declared.StartsWith("DATE")) return BoFieldTypes.db_Date;
            if (declared.Contains("INT")) return BoFieldTypes.db_Numeric;
            if (declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB") || declared.Contains("NUMERIC") || declared.Contains("DECIMAL")) return BoFieldTypes.db_Float;
            if (declared.Contains("NTEXT")) return BoFieldTypes.db_Memo;
            if (declared.Length > 0) return BoFieldTypes.db_Alpha;
            foreach (var row in Rows)
            {
                var v = row[index];
                if (v == null || v is DBNull) continue;
                if (v is long || v is int || v is short) return BoFieldTypes.db_Numeric;
                if (v is double || v is decimal || v is float) return BoFieldTypes.db_Float;
                if (v is DateTime) return BoFieldTypes.db_Date;
                return BoFieldTypes.db_Alpha;
            }
            return BoFieldTypes.db_Alpha;
        }

        /// <summary>A value as the DI API hands it out: no nulls, whole numbers as int, dates as DateTime.</summary>
        public object Value(int row, int index)
        {
            var v = Rows[row][index];
            var type = FieldType(index);
            return Convert(v, type);
        }

        internal static object Convert(object v, BoFieldTypes type)
        {
            if (v == null || v is DBNull)
            {
                switch (type)
                {
                    case BoFieldTypes.db_Numeric: return 0;
                    case BoFieldTypes.db_Float: return 0d;
                    case BoFieldTypes.db_Date: return new DateTime(1899, 12, 30);
                    default: return string.Empty;
                }
            }
            switch (type)
            {
                case BoFieldTypes.db_Numeric:
                    if (v is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
                    if (v is string s1 && int.TryParse(s1, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i1)) return i1;
                    if (v is double d1 && d1 == Math.Floor(d1) && Math.Abs(d1) < int.MaxValue) return (int)d1;
                    return v;
                case BoFieldTypes.db_Float:
                    if (v is string s2 && double.TryParse(s2, NumberStyles.Float, CultureInfo.InvariantCulture, out var d2)) return d2;
                    if (v is long || v is int || v is decimal) return System.Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    return v;
                case BoFieldTypes.db_Date:
                    if (v is string s3)
                    {
                        if (s3.Length == 0) return new DateTime(1899, 12, 30);
                        DateTime parsed;
                        if (DateTime.TryParseExact(s3, new[] { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss:fff", "yyyy-MM-ddTHH:mm:ss" },
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                        {
                            return parsed;
                        }
                    }
                    return v;
                default:
                    if (v is long l2 && l2 >= int.MinValue && l2 <= int.MaxValue) return (int)l2;
                    return v;
            }
        }

        public DataTable ToDataTable()
        {
            var table = new DataTable();
            for (var i = 0; i < Names.Count; i++)
            {
                var name = Names[i];
                var n = 1;
                while (table.Columns.Contains(name)) name = Names[i] + (n++);
                table.Columns.Add(name, typeof(object));
            }
            for (var r = 0; r < Rows.Count; r++)
            {
                table.Rows.Add(Rows[r].Select((v, c) => v == null || v is DBNull ? null : Value(r, c)).ToArray());
            }
            return table;
        }
    }
}
