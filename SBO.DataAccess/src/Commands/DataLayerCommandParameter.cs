/*
 * Stores one immutable named value with its type tag and date option, normalizing the name so that
 * it always starts with "@". The static CreateParameter overloads set the type tag from the
 * argument's CLR type, as DataLayerCommand.AddParameter does.
 */
using System;

namespace SBO.DataAccess
{
    /// <summary>
    /// One named value of a command. A name given without "@" gets it, so "Code" and "@Code"
    /// name the same parameter.
    /// </summary>
    public class DataLayerCommandParameter : IDataLayerCommandParameter
    {
        public DataLayerCommandParameter(string name, object value, DataLayerCommandParameterType parameterType,
                                         DateTimeParameterOptions dateTimeOptions = DateTimeParameterOptions.DateTime)
        {
            // Only null is rejected. An empty name is accepted and becomes just "@".
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // "Code" becomes "@Code", while "@Code" is kept as it is, so both forms end up with
            // the same name.
            Name = name.StartsWith("@") ? name : "@" + name;
            // Stored as given. A null value is later rendered as NULL in the inlined command text.
            Value = value;
            ParameterType = parameterType;
            DateTimeOptions = dateTimeOptions;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public DataLayerCommandParameterType ParameterType { get; private set; }
        public DateTimeParameterOptions DateTimeOptions { get; private set; }

        public static IDataLayerCommandParameter CreateParameter(string name, string value)
        {
            // The String tag is kept even for a null string, which matters only when a provider
            // reads the tag.
            return new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.String);
        }

        public static IDataLayerCommandParameter CreateParameter(string name, int value)
        {
            return new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.Integer);
        }

        public static IDataLayerCommandParameter CreateParameter(string name, double value)
        {
            return new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.Double);
        }

        public static IDataLayerCommandParameter CreateParameter(string name, decimal value)
        {
            return new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.Decimal);
        }

        public static IDataLayerCommandParameter CreateParameter(string name, DateTime value,
                                                                 DateTimeParameterOptions options = DateTimeParameterOptions.DateTime)
        {
            // Only this overload carries DateTimeOptions. Every other parameter keeps the default
            // DateTime option, which is ignored for non-dates.
            return new DataLayerCommandParameter(name, value, DataLayerCommandParameterType.DateTime, options);
        }
    }
}
