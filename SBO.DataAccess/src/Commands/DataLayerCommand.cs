using System;
using System.Collections.Generic;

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
