/*
 * Wraps the list of value check lines for a must-have-specific-value function. The empty instance
 * has no lines, and Clone gives a new list of cloned lines, so the copy can be edited on its own.
 */
using System.Collections.Generic;
using System.Linq;

namespace UniversalFunctions.Model
{
    public class ConfigurationMustHaveSpecificValue
    {
        public ConfigurationMustHaveSpecificValue(List<ConfigurationMustHaveSpecificValueLine> lines)
        {
            this.Lines = lines;
        }

        public List<ConfigurationMustHaveSpecificValueLine> Lines { get; private set; }



        public static ConfigurationMustHaveSpecificValue CreateEmptyInstance()
        {
            return new ConfigurationMustHaveSpecificValue(new List<ConfigurationMustHaveSpecificValueLine>());
        }

        public ConfigurationMustHaveSpecificValue Clone()
        {
            return new ConfigurationMustHaveSpecificValue(Lines.Select(line => line.Clone()).ToList());
        }
    }
}
