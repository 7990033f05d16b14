/*
 * Declares the statement text and the parameter list that a provider reads, plus typed
 * AddParameter overloads. In DataLayerCommand, the DateTime overload without options sends the
 * date form.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>A statement with named parameters (@name) bound by the provider.</summary>
    public interface IDataLayerCommand
    {
        string CommandText { get; }

        List<IDataLayerCommandParameter> Parameters { get; }

        void AddParameter(string name, string value);

        void AddParameter(string name, int value);

        void AddParameter(string name, double value);

        void AddParameter(string name, decimal value);

        void AddParameter(string name, DateTime value);

        void AddParameter(string name, DateTime value, DateTimeParameterOptions options);
    }
}
