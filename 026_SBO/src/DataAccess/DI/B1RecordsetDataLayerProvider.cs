/*
 * Adapts the B1Recordset query layer to the IDataLayerProvider interface, so callers can run SQL
 * either as raw text or as an IDataLayerCommand with typed parameters. The command overloads pass
 * through ConvertDataLayerCommandToB1RecordsetCommand, which builds a B1RecordsetCommand, and then
 * execute it. The text overloads call B1Recordset static helpers or its constructor directly. The
 * list methods open a reader, read column 0 of each row and close the reader. Transaction state is
 * not kept in this class; it is read from and driven through Transactions, and UserTable is set
 * once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    public class B1RecordsetDataLayerProvider : IDataLayerProvider
    {
        private int _commandTimeout;
        private IDataLayerUserTable _userTable;

        public B1RecordsetDataLayerProvider()
        {
            // UserTable has a private setter, so the instance created here is the only one this
            // provider ever exposes.
            UserTable = new B1RecordsetDataLayerUserTable();
        }

        public int CommandTimeout
        {
            get { return _commandTimeout; }
            set { _commandTimeout = value; }
        }

        public DataLayerProviderType Type
        {
            get { return DataLayerProviderType.B1Recordset; }
        }

        public bool InTransaction
        {
            // Reports the state held by Transactions, so it also reflects a transaction started
            // through Transactions by other code, not only one started through BeginTransaction.
            get { return Transactions.InTransAction; }
        }

        public List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var result = new List<int>();

            // The reader is obtained before the try, so Close runs only on a reader that exists;
            // if GetRecords throws, there is nothing to close.
            var reader = GetRecords(command, options);

            try
            {
                // Only the first column (index 0) of each row is read and any further columns are
                // ignored; one value is added per row, so an empty result gives an empty list.
                result.AddRange(reader.Rows.Select(row => row.GetValueAsInteger(0)));
            }
            finally
            {
                // Runs even when a row's value fails to convert, so the recordset reference is
                // released on every exit path.
                reader.Close();
            }

            return result;
        }

        public List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var result = new List<int>();

            // Same pattern as the command overload, but the recordset is built directly from the
            // SQL text.
            var reader = GetRecords(commandText, options);

            try
            {
                result.AddRange(reader.Rows.Select(row => row.GetValueAsInteger(0)));
            }
            finally
            {
                reader.Close();
            }

            return result;
        }

        [Obsolete("ABC20150425: Candidate for deletion. Use GetListOfDecimals instead")]
        public List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var result = new List<double>();

            var reader = GetRecords(command, options);

            try
            {
                result.AddRange(reader.Rows.Select(row => row.GetValueAsDouble(0)));
            }
            finally
            {
                reader.Close();
            }

            return result;
        }

        [Obsolete("ABC20150425: Candidate for deletion. Use GetListOfDecimals instead")]
        public List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var result = new List<double>();

            var reader = GetRecords(commandText, options);

            try
            {
                result.AddRange(reader.Rows.Select(row => row.GetValueAsDouble(0)));
            }
            finally
            {
                reader.Close();
            }

            return result;
        }

        public List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // Reads the values as doubles and casts each one to decimal, so any digits a double
            // cannot hold are already lost before the cast; NaN, infinity or values outside
            // decimal's range make the cast throw OverflowException.
            return GetListOfDoubles(command, options).Select(value => (decimal)value).ToList();
        }

        public List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetListOfDoubles(commandText, options).Select(value => (decimal)value).ToList();
        }

        /// <summary>
        /// These three methods only forward to Transactions; CommitTransaction and
        /// RollbackTransaction end the transaction that BeginTransaction started.
        /// </summary>
        public void BeginTransaction()
        {
            Transactions.Start();
        }

        public void CommitTransaction()
        {
            Transactions.EndAndCommit();
        }

        public void RollbackTransaction()
        {
            Transactions.EndAndRollback();
        }

        public bool HasRows(string table)
        {
            // Wraps the name in brackets and doubles each closing bracket, so the name stays one
            // identifier: table a]b becomes [a]]b]. A null table becomes [].
            var sqlStatement = string.Concat("SELECT TOP 1 1 FROM [", (table ?? string.Empty).Replace("]", "]]"), "]");
            // The query yields the constant 1 when the table has at least one row, so a result of
            // exactly 1 means true and any other result means false.
            return GetValueAsInteger(sqlStatement) == 1;
        }

        public IDataLayerUserTable UserTable
        {
            get { return _userTable; }
            private set { _userTable = value; }
        }

        public List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var result = new List<string>();

            var reader = GetRecords(commandText, options);

            try
            {
                result.AddRange(reader.Rows.Select(row => row.GetValueAsString(0)));
            }
            finally
            {
                reader.Close();
            }

            return result;
        }

        public List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var result = new List<string>();

            var reader = GetRecords(command, options);

            try
            {
                result.AddRange(reader.Rows.Select(row => row.GetValueAsString(0)));
            }
            finally
            {
                reader.Close();
            }

            return result;
        }

        public int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // The text overloads hand the SQL to B1Recordset helpers; the command overloads
            // convert the command first and then execute it.
            return B1Recordset.GetIntegerValueFromSQL(commandText, options);
        }

        public int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            return sboCommand.ExecuteAndGetIntegerValue();
        }

        public double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return B1Recordset.GetDoubleValueFromSQL(commandText, options);
        }

        public decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // The decimal comes from the double result, so its precision is that of a double; NaN
            // or infinity make Convert.ToDecimal throw OverflowException.
            return Convert.ToDecimal(GetValueAsDouble(commandText, options), CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            return sboCommand.ExecuteAndGetDoubleValue();
        }

        public decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Convert.ToDecimal(GetValueAsDouble(command, options), CultureInfo.InvariantCulture);
        }

        public string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return B1Recordset.GetStringValueFromSQL(commandText, options);
        }

        public string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            return sboCommand.ExecuteAndGetStringValue();
        }

        public DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return B1Recordset.GetDateTimeValueFromSQLEx(commandText, options);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            return sboCommand.ExecuteAndGetDateTimeValue();
        }

        public bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var value = B1Recordset.GetStringValueFromSQL(commandText, options);

            // Only the text Y in either case counts as true: y or Y give true, while N, an empty
            // string or any other text give false.
            return value.ToUpperInvariant() == "Y";
        }

        public bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            var value = sboCommand.ExecuteAndGetStringValue();

            // Same Y rule as the text overload.
            return value.ToUpperInvariant() == "Y";
        }

        public void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            B1Recordset.DoQuery(commandText, options);
        }

        public void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            sboCommand.Execute();
        }

        public IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // The reader keeps the recordset until Close or Dispose is called, so callers should
            // close it when done, as the list methods above do.
            var recordset = new B1Recordset(commandText, options);

            return new B1RecordsetDataLayerReader(recordset);
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            var recordset = sboCommand.Execute();

            return new B1RecordsetDataLayerReader(recordset);
        }

        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecords();
        }

        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecords(whereCondition);
        }

        public System.Collections.Generic.List<T> ObjectGeneratorGetRecords<T>(string whereCondition, System.Collections.Generic.List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            // Builds a parallel list with the same names and values. Only the type is translated,
            // and the values are passed on uncast, unlike in
            // ConvertDataLayerCommandToB1RecordsetCommand.
            var converted = new List<B1RecordsetCommandParameter>();

            foreach (var parameter in parameters)
            {
                B1RecordsetCommandParameterType type;

                // Each DataLayerCommandParameterType maps to the like-named
                // B1RecordsetCommandParameterType, and DateTimeOptions is not consulted. Any other
                // type throws ArgumentOutOfRangeException before the query runs, so one bad
                // parameter stops the whole call.
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        type = B1RecordsetCommandParameterType.String;
                        break;

                    case DataLayerCommandParameterType.Integer:
                        type = B1RecordsetCommandParameterType.Integer;
                        break;

                    case DataLayerCommandParameterType.Double:
                        type = B1RecordsetCommandParameterType.Double;
                        break;

                    case DataLayerCommandParameterType.Decimal:
                        type = B1RecordsetCommandParameterType.Decimal;
                        break;

                    case DataLayerCommandParameterType.DateTime:
                        type = B1RecordsetCommandParameterType.DateTime;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                converted.Add(new B1RecordsetCommandParameter(parameter.Name, parameter.Value, type));
            }

            return B1Recordset.ObjectGenerator<T>.GetRecords(whereCondition, converted);
        }

        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecordsFromQuery(commandText);
        }

        public IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var recordset = new B1Recordset(commandText, options);

            return new B1RecordsetDataLayerRecord(recordset);
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            var sboCommand = ConvertDataLayerCommandToB1RecordsetCommand(command, options);

            var recordset = sboCommand.Execute();

            return new B1RecordsetDataLayerRecord(recordset);
        }

        private static B1RecordsetCommand ConvertDataLayerCommandToB1RecordsetCommand(IDataLayerCommand command,
                                                                                      QueryParsingOptions options)
        {
            // Parameters are added in the order the command lists them, each with its name and its
            // value cast to the declared type.
            var sboCommand = new B1RecordsetCommand(command.CommandText, options);

            foreach (var parameter in command.Parameters)
            {
                // The casts unbox, so the value's runtime type must match the declared type
                // exactly: a boxed int declared as Double throws InvalidCastException.
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        {
                            sboCommand.AddParameter(parameter.Name, (string)parameter.Value);
                        }
                        break;

                    case DataLayerCommandParameterType.Integer:
                        {
                            sboCommand.AddParameter(parameter.Name, (int)parameter.Value);
                        }
                        break;

                    case DataLayerCommandParameterType.Double:
                        {
                            sboCommand.AddParameter(parameter.Name, (double)parameter.Value);
                        }
                        break;

                    case DataLayerCommandParameterType.Decimal:
                        {
                            sboCommand.AddParameter(parameter.Name, (decimal)parameter.Value);
                        }
                        break;

                    case DataLayerCommandParameterType.DateTime:
                        {
                            // DateTime parameters go through a second switch that picks how the
                            // value is sent.
                            var dateTimeOptions = parameter.DateTimeOptions;

                            switch (dateTimeOptions)
                            {
                                case DateTimeParameterOptions.DateTime:
                                    sboCommand.AddParameter(parameter.Name, (DateTime)parameter.Value);
                                    break;

                                case DateTimeParameterOptions.DateTimeAsString:
                                    // Formats with the invariant culture as year, month and day
                                    // with no separators, then a space, then 24-hour hours,
                                    // minutes, seconds and three-digit milliseconds joined by
                                    // colons. The result is passed as a string parameter.
                                    var dateTime = (((DateTime)parameter.Value).ToString("yyyyMMdd HH:mm:ss:fff", CultureInfo.InvariantCulture));
                                    sboCommand.AddParameter(parameter.Name, dateTime);
                                    break;

                                default:
                                    // An unknown DateTimeOptions value throws, just as an unknown
                                    // parameter type does below.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return sboCommand;
        }

        public DatabaseVersionInformation GetDatabaseVersionInformation()
        {
            const string commandText = "SELECT @@version";

            var versionString = GetValueAsString(commandText);

            // The prefixes are tested in turn and the first match wins; text matching none of them
            // gives UNKNOWN.
            if (versionString.StartsWith("Microsoft SQL Server 2005"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2005);
            }

            if (versionString.StartsWith("Microsoft SQL Server 2008"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2008);
            }

            if (versionString.StartsWith("Microsoft SQL Server 2012"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2012);
            }

            if (versionString.StartsWith("Microsoft SQL Server 2014"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2014);
            }

            if (versionString.StartsWith("Microsoft SQL Server 2016"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2016);
            }

            return new DatabaseVersionInformation(DatabaseVersion.UNKNOWN);
        }

        public bool IsHanaConnection
        {
            get
            {
                // Reads the flag from QuariFen.Addon on every access; nothing is cached here.
                return QuariFen.Addon.IsHanaConnection;
            }
        }

        public IQueryMapper QueryMapper
        {
            get
            {
                // Each access returns a new DiDataLayerQueryMapper, so separate callers never
                // share one instance.
                return new DiDataLayerQueryMapper();
            }
        }
    }
}
