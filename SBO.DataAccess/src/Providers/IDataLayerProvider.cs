/*
 * Contract that each data route implements. It covers configuration (timeout, route type, HANA
 * flag), transaction control, and scalar, list, reader and record queries in both text and command
 * forms. It also covers commands without results, object generation for IB1Object types and the
 * database version. DataLayerInstance forwards most of these calls. ReaderQueryMapper uses
 * IsHanaConnection to build its statements and GetRecords with a command to run them.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>
    /// A route to the company database: DI API recordsets (026's B1RecordsetDataLayerProvider)
    /// or a direct ADO.NET connection (AdoNet.AdoNetDataLayerProvider). Statements are given as
    /// text or as a command with named parameters.
    /// </summary>
    public interface IDataLayerProvider
    {
        int CommandTimeout { get; set; }
        DataLayerProviderType Type { get; }
        bool InTransaction { get; }
        IDataLayerUserTable UserTable { get; }
        /// <summary>
        /// ReaderQueryMapper passes this flag to the helpers that build its header and line
        /// statements.
        /// </summary>
        bool IsHanaConnection { get; }
        /// <summary>
        /// The object generator tied to this provider; ReaderQueryMapper is an implementation that
        /// reads through the same provider.
        /// </summary>
        IQueryMapper QueryMapper { get; }

        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();

        /// <summary>True when the table holds at least one row.</summary>
        bool HasRows(string table);

        /// <summary>
        /// Each list holds one value per result row. Command overloads carry named parameters,
        /// string overloads only text. The double lists exist only on this interface and are not
        /// wrapped by DataLayerInstance.
        /// </summary>
        List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);

        /// <summary>
        /// Single-value reads. Every overload declares Smart as its default options value, so calls
        /// that omit it behave the same on both routes' interfaces.
        /// </summary>
        int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);

        void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);

        /// <summary>
        /// ReaderQueryMapper reads all its header and line rows through the command overload of
        /// GetRecords, always with QueryParsingOptions.Headers.
        /// </summary>
        IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);
        IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart);
        IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart);

        /// <summary>All objects of T's table (B1Table), with their sub-tables and sub-objects.</summary>
        List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new();

        /// <summary>As above, limited by whereCondition, which carries its own WHERE.</summary>
        List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new();

        /// <summary>
        /// ReaderQueryMapper.GetRecords takes the same two arguments, adds the parameters to the
        /// header statement, and accepts a null list as meaning no parameters.
        /// </summary>
        List<T> ObjectGeneratorGetRecords<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new();

        /// <summary>Objects of T from a statement of the caller's that returns T's columns.</summary>
        List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new();

        /// <summary>
        /// The result wraps a DatabaseVersion, which is UNKNOWN when its zero value is used.
        /// </summary>
        DatabaseVersionInformation GetDatabaseVersionInformation();
    }
}
