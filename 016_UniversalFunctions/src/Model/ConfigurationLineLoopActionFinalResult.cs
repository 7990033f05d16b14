/*
 * A value string paired with a final result type. CreateEmptyInstance gives an empty value with
 * Append, and Clone copies both into a new object.
 */
using System;
using System.Linq;

namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopActionFinalResult
    {
        /// <summary>
        /// No checks are made, so a null value is stored as null.
        /// </summary>
        public ConfigurationLineLoopActionFinalResult(string value, ConfigurationLineLoopActionFinalResultType type)
        {
            Value = value;
            Type = type;
        }

        public string Value { get; set; }
        public ConfigurationLineLoopActionFinalResultType Type { get; set; }

        public static ConfigurationLineLoopActionFinalResult CreateEmptyInstance()
        {
            return new ConfigurationLineLoopActionFinalResult(String.Empty, ConfigurationLineLoopActionFinalResultType.Append);
        }

        public ConfigurationLineLoopActionFinalResult Clone()
        {
            return new ConfigurationLineLoopActionFinalResult(Value, Type);
        }
    }
}
