/*
 * Holds a statement and its parameter list. It can also render the statement with the values
 * written in as literals, either as-is or converted to HANA text. The inlined form replaces each
 * parameter name by its literal, longest names first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SBO.DataAccess
{
    /// <summary>
    /// A statement and its named parameters (@name); the provider binds the parameters.
    /// </summary>
    public class DataLayerCommand : IDataLayerCommand
    {
        public DataLayerCommand(string commandText)
        {
            CommandText = commandText;
            Parameters = new List<IDataLayerCommandParameter>();
        }

        public string CommandText { get; set; }

        public List<IDataLayerCommandParameter> Parameters { get; private set; }

        /// <summary>
        /// The command text with each @parameter written in as an SQL value (text quoted with its quotes
        /// doubled, numbers in the invariant culture, dates as 'yyyy-MM-dd HH:mm:ss').
        /// </summary>
        public string CommandTextWithPreparedParameters
        {
            get
            {
                var text = CommandText;
                // Longest names go first so that @CodeNew is replaced before @Code. The lookahead
                // also stops @Code from matching the start of @CodeNew, because a following word
                // character, @, # or $ means a longer name.
                foreach (var parameter in Parameters.OrderByDescending(x => x.Name.Length))
                {
                    var value = ToSqlValue(parameter);
                    // The replacement is given as a delegate so that a $ in the value is inserted
                    // literally rather than read as a substitution reference.
                    text = Regex.Replace(text, Regex.Escape(parameter.Name) + @"(?![\w@#$])", m => value);
                }
                return text;
            }
        }

        /// <summary>The HANA form of CommandTextWithPreparedParameters.</summary>
        public string CommandTextAsHanaSql
        {
            // The conversion runs on the already inlined text, so it sees literals in place of
            // parameter names.
            get { return Elderix.TSQLToHANA.Converter.ConvertToHANA(CommandTextWithPreparedParameters, false); }
        }

        private static string ToSqlValue(IDataLayerCommandParameter parameter)
        {
            if (parameter.Value == null)
            {
                // A null value of any type is written as the bare keyword NULL.
                return "NULL";
            }
            switch (parameter.ParameterType)
            {
                case DataLayerCommandParameterType.DateTime:
                    // DateTimeOptions is not consulted here, so a DateTimeAsString parameter
                    // renders in this same form, without milliseconds.
                    return "'" + ((DateTime)parameter.Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                case DataLayerCommandParameterType.String:
                    // Uses an N-prefixed Unicode literal with each single quote doubled, so it's
                    // becomes N'it''s'.
                    return "N'" + ((string)parameter.Value).Replace("'", "''") + "'";
                default:
                    // Numbers use the invariant culture, so a decimal point is always "." and 1.5m
                    // becomes 1.5.
                    return Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Duplicate names are not rejected. When they occur, the inlined text takes the value of
        /// the first one added.
        /// </summary>
        public void AddParameter(string name, string value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.String));
        }

        public void AddParameter(string name, int value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.Integer));
        }

        public void AddParameter(string name, double value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.Double));
        }

        public void AddParameter(string name, decimal value)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.Decimal));
        }

        public void AddParameter(string name, DateTime value)
        {
            AddParameter(name, value, DateTimeParameterOptions.DateTime);
        }

        public void AddParameter(string name, DateTime value, DateTimeParameterOptions options)
        {
            Parameters.Add(new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.DateTime, options));
        }
    }
}
