using System;

namespace Elderix.Utilities.Exceptions
{
    /// <summary>
    /// Thrown by the default branch of a switch that met a value it has no case for.
    /// </summary>
    public class MissingCaseInSwitchStatementException : Exception
    {
        public MissingCaseInSwitchStatementException(object value)
            : base("Missing case in switch statement for value: " + value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
