/*
 * Wraps a single IDataLayerProvider, set in the constructor, and exposes its queries: scalar
 * reads, single-column lists, readers, single records and commands without results. Each of these
 * comes as a text overload and a command overload, and options default to
 * QueryParsingOptions.Smart. Nothing is cached or converted here, so results, errors and parsing
 * behaviour come entirely from the provider. IDataLayer declares only GetRecords and
 * ObjectGenerator, so the other members need a DataLayerInstance reference. Provider members with
 * no wrapper here (transactions, GetListOfDoubles, ObjectGeneratorGetRecords) are reached through
 * Provider.
 */
using System;
using System.Collections.Generic;
using SBO.DataAccess.QueryProvider;

namespace SBO.DataAccess
{
    /// <summary>
    /// The data layer over one provider: every call is passed to it, and ObjectGenerator gives a
    /// query object over the objects of a mapped class.
    /// </summary>
    public class DataLayerInstance : IDataLayer
    {
        public DataLayerInstance(IDataLayerProvider provider)
        {
            // Checked once here so that every later member can call Provider without its own null
            // test.
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            Provider = provider;
        }

        /// <summary>
        /// The private setter means the provider is fixed after construction, so this instance and
        /// every SqlRepository it creates use the same provider object.
        /// </summary>
        public IDataLayerProvider Provider { get; private set; }

        public IDataLayerUserTable UserTable
        {
            // Read from the provider on each access rather than stored, so it always reflects what
            // the provider currently returns.
            get { return Provider.UserTable; }
        }

        /// <summary>
        /// Builds a new SqlRepository on every call. The constraint requires T to implement
        /// IB1Object and to have a parameterless constructor.
        /// </summary>
        public SqlRepository<T> ObjectGenerator<T>() where T : IB1Object, new()
        {
            return new SqlRepository<T>(Provider);
        }

        public bool HasRows(string table)
        {
            return Provider.HasRows(table);
        }

        /// <summary>
        /// The command overload carries named parameters with the statement, while the string
        /// overload takes plain text. Both hand options over unchanged, Smart when omitted.
        /// </summary>
        public List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetListOfIntegers(command, options);
        }

        public List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetListOfIntegers(commandText, options);
        }

        public List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetListOfDecimals(command, options);
        }

        public List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetListOfDecimals(commandText, options);
        }

        public List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetListOfStrings(command, options);
        }

        public List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetListOfStrings(commandText, options);
        }

        /// <summary>
        /// Scalar reads; what comes back when the query returns no row or a DBNull is decided by
        /// the provider, not here.
        /// </summary>
        public int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsInteger(commandText, options);
        }

        public int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsInteger(command, options);
        }

        public double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsDouble(commandText, options);
        }

        public double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsDouble(command, options);
        }

        public decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsDecimal(commandText, options);
        }

        public decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsDecimal(command, options);
        }

        public string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsString(commandText, options);
        }

        public string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsString(command, options);
        }

        /// <summary>
        /// The conversion to DateTime, including its culture and formats, happens in the provider.
        /// </summary>
        public DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsDateTime(commandText, options);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsDateTime(command, options);
        }

        public bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsBoolean(commandText, options);
        }

        public bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetValueAsBoolean(command, options);
        }

        /// <summary>
        /// Returns nothing, so a failure only shows up as whatever the provider throws.
        /// </summary>
        public void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            Provider.ExecuteCommand(commandText, options);
        }

        public void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            Provider.ExecuteCommand(command, options);
        }

        /// <summary>
        /// The returned reader is handed straight to the caller and this class keeps no reference
        /// to it, so closing it is the caller's job.
        /// </summary>
        public IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetRecords(commandText, options);
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetRecords(command, options);
        }

        /// <summary>
        /// Same ownership as GetRecords; the record's HasRow tells the caller whether the query
        /// produced a row at all.
        /// </summary>
        public IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetRecord(commandText, options);
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return Provider.GetRecord(command, options);
        }
    }
}
