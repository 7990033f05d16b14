/*
 * Implements IDataLayerProvider by funnelling every query through Run. The typed single-value
 * getters go through GetScalar, the list getters through GetColumn, record readers through Fill,
 * and ExecuteCommand goes straight to Run, while ToSqlParameters turns each command's parameters
 * into typed SqlParameters. Under a lock, Run checks whether BeginTransaction has stored a
 * connection and transaction; if so the statement joins them, otherwise it opens and disposes a
 * connection of its own. CommitTransaction and RollbackTransaction end and clear that shared
 * state, so the order is Begin, then statements, then one Commit or Rollback. The user-table
 * helper and every query mapper are constructed with this provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// The data layer over a direct SQL Server connection (System.Data.SqlClient). Parameters
    /// are bound, results are read completely into memory before the connection closes, and
    /// between BeginTransaction and Commit/RollbackTransaction every statement runs on one
    /// connection inside one transaction. The statements are T-SQL and run as written, so the
    /// QueryParsingOptions are not used here.
    /// </summary>
    public class AdoNetDataLayerProvider : IDataLayerProvider
    {
        /// <summary>
        /// Used to open a new connection for every statement run outside a transaction, and for
        /// BeginTransaction.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Guards the two transaction fields. Run keeps it held while a statement runs on the
        /// transaction connection.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Set together with _transaction in BeginTransaction and cleared together in
        /// EndTransaction; null outside a transaction.
        /// </summary>
        private SqlConnection _transactionConnection;
        private SqlTransaction _transaction;

        public AdoNetDataLayerProvider(string connectionString)
        {
            // Null and empty are both rejected here, with ArgumentNullException.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString");
            }

            _connectionString = connectionString;
            // In seconds, copied onto every SqlCommand in Run, so a change applies from the next
            // statement.
            CommandTimeout = 30;
            UserTable = new AdoNetDataLayerUserTable(this);
        }

        public int CommandTimeout { get; set; }

        public DataLayerProviderType Type
        {
            get { return DataLayerProviderType.AdoNet; }
        }

        public bool InTransaction
        {
            get { return _transaction != null; }
        }

        public IDataLayerUserTable UserTable { get; private set; }

        public bool IsHanaConnection
        {
            get { return false; }
        }

        public IQueryMapper QueryMapper
        {
            // A new mapper on each read, bound to this provider.
            get { return new ReaderQueryMapper(this); }
        }

        public void BeginTransaction()
        {
            lock (_sync)
            {
                // Transactions do not nest: a second Begin throws and leaves the open one as it
                // is.
                if (_transaction != null)
                {
                    throw new InvalidOperationException("A transaction is already open");
                }

                var connection = new SqlConnection(_connectionString);
                // The fields are set only after Open succeeds, so a failed Open leaves
                // InTransaction false.
                connection.Open();
                _transactionConnection = connection;
                _transaction = connection.BeginTransaction();
            }
        }

        public void CommitTransaction()
        {
            // Both ending calls share EndTransaction, which differs only by Commit versus
            // Rollback.
            EndTransaction(true);
        }

        public void RollbackTransaction()
        {
            EndTransaction(false);
        }

        public bool HasRows(string table)
        {
            // The name is bracketed with "]" doubled, so "a]b" becomes [a]]b] and stays one
            // identifier; null gives []. With no row, ToInteger receives DBNull.Value.
            var sql = string.Concat("SELECT TOP 1 1 FROM [", (table ?? string.Empty).Replace("]", "]]"), "]");
            return GetValueAsInteger(sql) == 1;
        }

        public List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // GetColumn reads the first column of every row; an empty result gives an empty list.
            return GetColumn(command, AdoNetDataLayerReaderRow.ToInteger);
        }

        public List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetListOfIntegers(new DataLayerCommand(commandText), options);
        }

        public List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetColumn(command, AdoNetDataLayerReaderRow.ToDouble);
        }

        public List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetListOfDoubles(new DataLayerCommand(commandText), options);
        }

        public List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetColumn(command, AdoNetDataLayerReaderRow.ToDecimal);
        }

        public List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetListOfDecimals(new DataLayerCommand(commandText), options);
        }

        public List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetListOfStrings(new DataLayerCommand(commandText), options);
        }

        public List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetColumn(command, AdoNetDataLayerReaderRow.ToString);
        }

        public int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetValueAsInteger(new DataLayerCommand(commandText), options);
        }

        public int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // The first column of the first row goes through the shared conversion. When the
            // result has no row or no column, DBNull.Value is converted instead.
            return AdoNetDataLayerReaderRow.ToInteger(GetScalar(command));
        }

        public double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetValueAsDouble(new DataLayerCommand(commandText), options);
        }

        public double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return AdoNetDataLayerReaderRow.ToDouble(GetScalar(command));
        }

        public decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetValueAsDecimal(new DataLayerCommand(commandText), options);
        }

        public decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return AdoNetDataLayerReaderRow.ToDecimal(GetScalar(command));
        }

        public string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetValueAsString(new DataLayerCommand(commandText), options);
        }

        public string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return AdoNetDataLayerReaderRow.ToString(GetScalar(command));
        }

        public DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetValueAsDateTime(new DataLayerCommand(commandText), options);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return AdoNetDataLayerReaderRow.ToDateTime(GetScalar(command));
        }

        public bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetValueAsBoolean(new DataLayerCommand(commandText), options);
        }

        public bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return AdoNetDataLayerReaderRow.ToBoolean(GetScalar(command));
        }

        public void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            ExecuteCommand(new DataLayerCommand(commandText), options);
        }

        public void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // The number of affected rows is discarded; Execute below returns it.
            Run(command.CommandText, ToSqlParameters(command), sqlCommand => sqlCommand.ExecuteNonQuery());
        }

        public IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetRecords(new DataLayerCommand(commandText), options);
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return new AdoNetDataLayerReader(Fill(command));
        }

        public IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetRecord(new DataLayerCommand(commandText), options);
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return new AdoNetDataLayerRecord(Fill(command));
        }

        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            // Each overload builds a fresh ReaderQueryMapper on this provider; here both the where
            // condition and the parameters are passed as null.
            return new ReaderQueryMapper(this).GetRecords<T>(null, null);
        }

        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            return new ReaderQueryMapper(this).GetRecords<T>(whereCondition, null);
        }

        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            return new ReaderQueryMapper(this).GetRecords<T>(whereCondition, parameters);
        }

        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            return new ReaderQueryMapper(this).GetRecordsFromQuery<T>(commandText);
        }

        public DatabaseVersionInformation GetDatabaseVersionInformation()
        {
            // The @@version text is matched by its beginning against the product names below. Text
            // that starts with none of them gives UNKNOWN.
            var versionString = GetValueAsString("SELECT @@version");
            var versions = new Dictionary<string, DatabaseVersion>
                               {
                                   { "Microsoft SQL Server 2005", DatabaseVersion.MSSQL2005 },
                                   { "Microsoft SQL Server 2008", DatabaseVersion.MSSQL2008 },
                                   { "Microsoft SQL Server 2012", DatabaseVersion.MSSQL2012 },
                                   { "Microsoft SQL Server 2014", DatabaseVersion.MSSQL2014 },
                                   { "Microsoft SQL Server 2016", DatabaseVersion.MSSQL2016 }
                               };

            // No key is a prefix of another, so the dictionary's enumeration order cannot change
            // which entry matches.
            foreach (var version in versions)
            {
                if (versionString.StartsWith(version.Key, StringComparison.Ordinal))
                {
                    return new DatabaseVersionInformation(version.Value);
                }
            }

            return new DatabaseVersionInformation(DatabaseVersion.UNKNOWN);
        }

        /// <summary>Runs a statement with values of any type (null is sent as NULL) and returns the rows it affected.</summary>
        internal int Execute(string commandText, IEnumerable<KeyValuePair<string, object>> values)
        {
            // Untyped parameters take their SQL type from the value's CLR type. Null becomes
            // DBNull.Value because a parameter whose Value is null is not sent.
            var parameters = values.Select(x => new SqlParameter(x.Key, x.Value ?? DBNull.Value)).ToList();
            return Run(commandText, parameters, sqlCommand => sqlCommand.ExecuteNonQuery());
        }

        internal DataTable Fill(string commandText, IEnumerable<KeyValuePair<string, object>> values)
        {
            var parameters = values.Select(x => new SqlParameter(x.Key, x.Value ?? DBNull.Value)).ToList();
            // Same binding as Execute; the caller receives the filled DataTable and owns it.
            return Run(commandText, parameters, Load);
        }

        private DataTable Fill(IDataLayerCommand command)
        {
            return Run(command.CommandText, ToSqlParameters(command), Load);
        }

        private static DataTable Load(SqlCommand sqlCommand)
        {
            // The invariant locale keeps sorting and filtering inside the table independent of the
            // thread's culture.
            var table = new DataTable { Locale = CultureInfo.InvariantCulture };
            using (var reader = sqlCommand.ExecuteReader())
            {
                // Loading completes before the using blocks in Run close the command and
                // connection.
                table.Load(reader);
            }

            return table;
        }

        private object GetScalar(IDataLayerCommand command)
        {
            // The table is disposed after its one cell is read. A SELECT matching nothing gives no
            // row and so DBNull.Value.
            using (var table = Fill(command))
            {
                return table.Rows.Count == 0 || table.Columns.Count == 0 ? DBNull.Value : table.Rows[0][0];
            }
        }

        private List<TValue> GetColumn<TValue>(IDataLayerCommand command, Func<object, TValue> convert)
        {
            using (var table = Fill(command))
            {
                // ToList converts every value before the table is disposed; the lazy Select would
                // otherwise run afterwards.
                return table.Rows.Cast<DataRow>().Select(row => convert(row[0])).ToList();
            }
        }

        /// <summary>
        /// Picks the connection for one statement and applies the timeout and parameters before
        /// handing the command to action. The action's result is returned once the command and
        /// connection are disposed.
        /// </summary>
        private TResult Run<TResult>(string commandText, List<SqlParameter> parameters, Func<SqlCommand, TResult> action)
        {
            lock (_sync)
            {
                // While a transaction is open, every statement joins it from any thread. The lock
                // keeps Commit, Rollback and other statements waiting until this one ends.
                if (_transaction != null)
                {
                    using (var sqlCommand = new SqlCommand(commandText, _transactionConnection, _transaction))
                    {
                        sqlCommand.CommandTimeout = CommandTimeout;
                        // Each call builds a new parameter list, so no SqlParameter is added to
                        // two commands.
                        sqlCommand.Parameters.AddRange(parameters.ToArray());
                        return action(sqlCommand);
                    }
                }
            }

            // Outside a transaction the lock is already released, so such statements run in
            // parallel, each on its own connection opened and disposed here.
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                using (var sqlCommand = new SqlCommand(commandText, connection))
                {
                    sqlCommand.CommandTimeout = CommandTimeout;
                    sqlCommand.Parameters.AddRange(parameters.ToArray());
                    return action(sqlCommand);
                }
            }
        }

        /// <summary>
        /// Commit or Rollback runs inside try. The finally disposes and clears both fields even
        /// when it throws, so InTransaction is false afterwards and a new BeginTransaction may
        /// follow, while the exception still reaches the caller.
        /// </summary>
        private void EndTransaction(bool commit)
        {
            lock (_sync)
            {
                // Commit or Rollback without a preceding BeginTransaction throws.
                if (_transaction == null)
                {
                    throw new InvalidOperationException("No transaction is open");
                }

                try
                {
                    if (commit)
                    {
                        _transaction.Commit();
                    }
                    else
                    {
                        _transaction.Rollback();
                    }
                }
                finally
                {
                    _transaction.Dispose();
                    _transactionConnection.Dispose();
                    _transaction = null;
                    _transactionConnection = null;
                }
            }
        }

        /// <summary>
        /// Builds a typed SqlParameter for each command parameter, in order. Every case but
        /// DateTimeAsString gets its Value from the shared assignment after the switch.
        /// </summary>
        private static List<SqlParameter> ToSqlParameters(IDataLayerCommand command)
        {
            var result = new List<SqlParameter>();

            foreach (var parameter in command.Parameters)
            {
                SqlParameter sqlParameter;
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        // The size is the string's length with a minimum of 1: "abc" gives
                        // NVarChar(3), and null or empty gives 1. A non-string Value throws
                        // InvalidCastException on the cast.
                        sqlParameter = new SqlParameter(parameter.Name, SqlDbType.NVarChar, Math.Max(1, ((string)parameter.Value ?? string.Empty).Length));
                        break;
                    case DataLayerCommandParameterType.Integer:
                        sqlParameter = new SqlParameter(parameter.Name, SqlDbType.Int);
                        break;
                    case DataLayerCommandParameterType.Double:
                        sqlParameter = new SqlParameter(parameter.Name, SqlDbType.Float);
                        break;
                    case DataLayerCommandParameterType.Decimal:
                        // Precision 19 with scale 6 leaves 13 digits before the decimal point and
                        // 6 after it.
                        sqlParameter = new SqlParameter(parameter.Name, SqlDbType.Decimal) { Precision = 19, Scale = 6 };
                        break;
                    case DataLayerCommandParameterType.DateTime:
                        switch (parameter.DateTimeOptions)
                        {
                            case DateTimeParameterOptions.DateTime:
                                sqlParameter = new SqlParameter(parameter.Name, SqlDbType.DateTime);
                                break;
                            case DateTimeParameterOptions.DateTimeAsString:
                                // The fixed, culture-independent text "yyyyMMdd HH:mm:ss:fff".
                                sqlParameter = new SqlParameter(parameter.Name, SqlDbType.NVarChar, 21)
                                                   {
                                                       Value = ((DateTime)parameter.Value).ToString("yyyyMMdd HH:mm:ss:fff", CultureInfo.InvariantCulture)
                                                   };
                                result.Add(sqlParameter);
                                // continue skips the assignment below, which would replace the
                                // text with the raw DateTime.
                                continue;
                            default:
                                // Unknown DateTimeOptions values throw
                                // ArgumentOutOfRangeException, as do unknown parameter types at
                                // the outer default.
                                throw new ArgumentOutOfRangeException();
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Null is sent as SQL NULL via DBNull.Value.
                sqlParameter.Value = parameter.Value ?? DBNull.Value;
                result.Add(sqlParameter);
            }

            return result;
        }
    }
}
