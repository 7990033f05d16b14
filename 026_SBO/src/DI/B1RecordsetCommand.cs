/*
 * Holds SQL text plus typed, named parameters and turns them into one executable statement string
 * for B1Recordset. With no parameters the SQL goes out unchanged. On a HANA connection the text is
 * first converted from T-SQL through a query cache controller, unless it is already HANA-only.
 * Each parameter name is then replaced in the text by a literal. On other connections the SQL is
 * wrapped in an sp_executesql call with a declaration list and a value list. After the HANA path,
 * Sql holds converted text and _options becomes OnlyHana, so later calls skip conversion.
 */
namespace SBO.DI
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    using Elderix.TSQLToHANA;

    using SBO.QuariFen;
    using SBO.QuariFen.Control;
    using SBO.Businesslogic;

    /// <summary>
    /// The B 1 recordset command.
    /// </summary>
    public class B1RecordsetCommand
    {
        /// <summary>
        /// Passed to B1Recordset together with the SQL. After a HANA rewrite it is set to OnlyHana,
        /// because Sql then already holds converted text.
        /// </summary>
        private QueryParsingOptions _options;

        /// <summary>
        /// Gets the SQL.
        /// </summary>
        public StringBuilder Sql { get; private set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public List<B1RecordsetCommandParameter> Parameters { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1RecordsetCommand"/> class.
        /// </summary>
        /// <param name="sql">
        /// The sQL.
        /// </param>
        /// <param name="options">
        /// The options.
        /// </param>
        public B1RecordsetCommand(StringBuilder sql, QueryParsingOptions options = QueryParsingOptions.MsSql2008ToHana) : this(sql.ToString(), options) { }

        /// <summary>
        /// Parameters starts empty, so a command without AddParameter calls executes the SQL
        /// exactly as given.
        /// </summary>
        public B1RecordsetCommand(string sql, QueryParsingOptions options = QueryParsingOptions.MsSql2008ToHana)
        {
            this._options = options;
            this.Sql = new StringBuilder(sql);
            this.Parameters = new List<B1RecordsetCommandParameter>();
        }

        #region Public Methods and Operators

        /// <summary>
        /// The add parameter.
        /// </summary>
        /// <param name="parameterName">
        /// The parameter name.
        /// </param>
        /// <param name="parameterValue">
        /// The parameter value.
        /// </param>
        public void AddParameter(string parameterName, string parameterValue)
        {
            // Names are stored as passed, and the "@" prefix is added only when the statement is
            // built, so "Id" and "@Id" both address @Id. Duplicate names are not rejected here.
            this.Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.String));
        }

        /// <summary>
        /// The add parameter.
        /// </summary>
        /// <param name="parameterName">
        /// The parameter name.
        /// </param>
        /// <param name="parameterValue">
        /// The parameter value.
        /// </param>
        public void AddParameter(string parameterName, DateTime parameterValue)
        {
            this.Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.DateTime));
        }

        /// <summary>
        /// The add parameter.
        /// </summary>
        /// <param name="parameterName">
        /// The parameter name.
        /// </param>
        /// <param name="parameterValue">
        /// The parameter value.
        /// </param>
        public void AddParameter(string parameterName, int parameterValue)
        {
            this.Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.Integer));
        }

        /// <summary>
        /// The add parameter.
        /// </summary>
        /// <param name="parameterName">
        /// The parameter name.
        /// </param>
        /// <param name="parameterValue">
        /// The parameter value.
        /// </param>
        public void AddParameter(string parameterName, double parameterValue)
        {
            this.Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.Double));
        }

        /// <summary>
        /// The add parameter.
        /// </summary>
        /// <param name="parameterName">
        /// The parameter name.
        /// </param>
        /// <param name="parameterValue">
        /// The parameter value.
        /// </param>
        public void AddParameter(string parameterName, decimal parameterValue)
        {
            this.Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.Decimal));
        }

        /// <summary>
        /// The execute.
        /// </summary>
        /// <returns>
        /// The <see cref="B1Recordset"/>.
        /// </returns>
        public B1Recordset Execute()
        {
            // C# evaluates arguments left to right, so _options is read after GetSqlToExecute has
            // run; on HANA the recordset therefore receives OnlyHana.
            return new B1Recordset(this.GetSqlToExecute(), this._options);
        }

        /// <summary>
        /// The get SQL to execute.
        /// </summary>
        /// <returns>
        /// The <see cref="StringBuilder"/>.
        /// </returns>
        public StringBuilder GetSqlToExecute()
        {
            if (this.Parameters == null || this.Parameters.Count == 0)
            {
                // Returns the Sql builder itself rather than a new one, so changing the result
                // changes the command.
                return this.Sql;
            }

            if (Addon.IsHanaConnection)
            {
                var sb = this.GetSqlToExecuteAsHana();
                // Set only after conversion, because GetSqlToExecuteAsHana checks the previous
                // value to decide whether to convert.
                this._options = QueryParsingOptions.OnlyHana;
                return sb;
            }

            var builder = new StringBuilder();
            // Builds EXEC sp_executesql N'<sql>',N'<declarations>',<assignments>.
            builder.Append("EXEC sp_executesql N'");
            // Quotes are doubled because the SQL sits inside an N'...' literal, e.g. WHERE x = 'A'
            // becomes WHERE x = ''A''.
            builder.Append(this.Sql.ToString().Replace("'", "''"));
            builder.Append("'");

            var ps = new List<string>();
            var vs = new List<string>();

            foreach (var bothParameterAsString in this.Parameters)
            {
                string ps1;
                string vs1;
                switch (bothParameterAsString.ParameterType)
                {
                    case B1RecordsetCommandParameterType.String:
                        var v1 = ((string)bothParameterAsString.ParameterValue).Replace("'", "''");
                        // The nvarchar size is the escaped length, with a minimum of 1 because
                        // nvarchar(0) is invalid; above 4000 characters NTEXT is declared.
                        // Example: O'Neil escapes to O''Neil, length 7, giving nvarchar(7).
                        ps1 = v1.Length > 4000 ? $"{bothParameterAsString.ParameterName} NTEXT" : $"{bothParameterAsString.ParameterName} nvarchar({(v1.Length == 0 ? 1 : v1.Length)})";
                        vs1 = $"{bothParameterAsString.ParameterName}=N'{v1}'";

                        break;
                    case B1RecordsetCommandParameterType.Integer:
                        var v2 = (int)bothParameterAsString.ParameterValue;
                        ps1 = $"{bothParameterAsString.ParameterName} int";
                        vs1 = $"{bothParameterAsString.ParameterName}={v2.ToString(CultureInfo.InvariantCulture)}";
                        break;
                    case B1RecordsetCommandParameterType.Double:
                        var v3 = (double)bothParameterAsString.ParameterValue;
                        // Double and Decimal are both declared numeric(19,6). Invariant culture
                        // keeps "." as the decimal separator whatever the locale, so 1.5 is
                        // written as 1.5.
                        ps1 = $"{bothParameterAsString.ParameterName} numeric(19,6)";
                        vs1 = $"{bothParameterAsString.ParameterName}={v3.ToString(CultureInfo.InvariantCulture)}";
                        break;
                    case B1RecordsetCommandParameterType.Decimal:
                        var v4 = (decimal)bothParameterAsString.ParameterValue;
                        ps1 = $"{bothParameterAsString.ParameterName} numeric(19,6)";
                        vs1 = $"{bothParameterAsString.ParameterName}={v4.ToString(CultureInfo.InvariantCulture)}";
                        break;
                    case B1RecordsetCommandParameterType.DateTime:
                        var v5 = (DateTime)bothParameterAsString.ParameterValue;
                        ps1 = $"{bothParameterAsString.ParameterName} datetime";
                        // Only the date part is sent, in yyyyMMdd form; the time of day is
                        // dropped.
                        vs1 = $"{bothParameterAsString.ParameterName}='{v5.ToString("yyyyMMdd", CultureInfo.InvariantCulture)}'";
                        break;
                    default:
                        // Any parameter type not handled above throws.
                        throw new ArgumentOutOfRangeException();
                }

                // The prefix goes onto both the declaration and the assignment so the two stay
                // matched.
                if (!bothParameterAsString.ParameterName.StartsWith("@"))
                {
                    ps1 = "@" + ps1;
                    vs1 = "@" + vs1;
                }

                ps.Add(ps1);
                vs.Add(vs1);
            }

            // Example: Id=5 (int) and Name="A" append ,N'@Id int,@Name
            // nvarchar(1)',@Id=5,@Name=N'A'.
            builder.Append($",N'{string.Join(",", ps.ToArray())}'");
            builder.Append($",{string.Join(",", vs.ToArray())}");

            return builder;
        }

        private StringBuilder GetSqlToExecuteAsHana()
        {
            string sql;

            // The text is already HANA SQL and is used as-is.
            if (this._options == QueryParsingOptions.OnlyHana)
            {
                sql = this.Sql.ToString();
            }
            else
            {
                // The converter is chosen by B1Recordset.QueryCacheOptionsHana: File and None have
                // their own controllers, and any other value goes to the database controller.
                switch (B1Recordset.QueryCacheOptionsHana)
                {
                    case DataAccess.DI.B1RecordsetHanaQueryCacheOptions.File:
                        sql = QueryCacheFileController.GetHanaFromTsql(this.Sql.ToString());
                        break;
                    case DataAccess.DI.B1RecordsetHanaQueryCacheOptions.None:
                        sql = QueryCacheNoneController.GetHanaFromTsql(this.Sql.ToString());
                        break;
                    default:
                        sql = QueryCacheDatabaseController.GetHanaFromTsql(this.Sql.ToString());
                        break;
                }

                // Storing the converted text lets later calls, once GetSqlToExecute has set
                // OnlyHana, reuse it without converting again.
                this.Sql = new StringBuilder(sql);
            }

            var literals = new Dictionary<string, string>();
            // Names are taken longest first. Because OrderByDescending is stable and later
            // duplicates are skipped, when "@Id" and "Id" are both added, "@Id" (length 3) wins
            // over "Id" (length 2).
            foreach (var p in this.Parameters.OrderByDescending(x => x.ParameterName.Length))
            {
                var parameterName = p.ParameterName;
                if (!parameterName.StartsWith("@"))
                {
                    parameterName = "@" + parameterName;
                }

                if (literals.ContainsKey(parameterName))
                {
                    continue;
                }

                switch (p.ParameterType)
                {
                    case B1RecordsetCommandParameterType.String:
                        // Strings become N'...' literals with doubled quotes. The value goes
                        // through ToString rather than a cast.
                        literals[parameterName] = "N'" + p.ParameterValue.ToString().Replace("'", "''") + "'";
                        break;
                    case B1RecordsetCommandParameterType.Integer:
                        var v1 = (int)p.ParameterValue;
                        literals[parameterName] = v1.ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1RecordsetCommandParameterType.Double:
                        var v2 = (double)p.ParameterValue;
                        literals[parameterName] = v2.ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1RecordsetCommandParameterType.Decimal:
                        var v3 = (decimal)p.ParameterValue;
                        literals[parameterName] = v3.ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1RecordsetCommandParameterType.DateTime:
                        var v4 = (DateTime)p.ParameterValue;
                        // Dates become quoted yyyyMMdd literals, matching the MS SQL path.
                        literals[parameterName] = $"'{v4.ToString("yyyyMMdd", CultureInfo.InvariantCulture)}'";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // One regex alternation of escaped names, longest first, so @Id10 is matched before
            // @Id1 can match its prefix. This is a single pass, so literal text already inserted
            // is never scanned again.
            if (literals.Count > 0)
                sql = Regex.Replace(sql, string.Join("|", literals.Keys.OrderByDescending(x => x.Length).Select(Regex.Escape)), m => literals[m.Value]);

            return new StringBuilder(sql);
        }

        /// <summary>
        /// Each ExecuteAndGet method builds the statement first and then passes it with _options to
        /// the matching B1Recordset helper; on HANA those options are already OnlyHana.
        /// </summary>
        public B1Time ExecuteAndGetB1TimeValue()
        {
            return B1Recordset.GetB1TimeValueFromSql(this.GetSqlToExecute().ToString(), this._options);
        }

        public DateTime ExecuteAndGetDateTimeValue()
        {
            // Same flow as the other ExecuteAndGet methods; only the B1Recordset helper that reads
            // the result differs.
            return B1Recordset.GetDateTimeValueFromSQLEx(this.GetSqlToExecute().ToString(), this._options);
        }

        public double ExecuteAndGetDoubleValue()
        {
            return B1Recordset.GetDoubleValueFromSQL(this.GetSqlToExecute().ToString(), this._options);
        }

        public int ExecuteAndGetIntegerValue()
        {
            return B1Recordset.GetIntegerValueFromSQL(this.GetSqlToExecute().ToString(), this._options);
        }

        public string ExecuteAndGetStringValue()
        {
            return B1Recordset.GetStringValueFromSQL(this.GetSqlToExecute().ToString(), this._options);
        }

        /// <summary>
        /// Array results come from B1Recordset.GetArrayAsDoubles, which receives the final
        /// statement text and options.
        /// </summary>
        public double[] ExecuteAndGetArrayAsDoubles()
        {
            return B1Recordset.GetArrayAsDoubles(this.GetSqlToExecute().ToString(), this._options);
        }

        public int[] ExecuteAndGetArrayAsIntegers()
        {
            return B1Recordset.GetArrayAsIntegers(this.GetSqlToExecute().ToString(), this._options);
        }

        public string[] ExecuteAndGetArrayAsStrings()
        {
            return B1Recordset.GetArrayAsStrings(this.GetSqlToExecute().ToString(), this._options);
        }
        #endregion
    }
}
