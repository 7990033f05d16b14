using System;

namespace Elderix.Utilities.Exceptions
{
    /// <summary>
    /// Thrown when nothing matches the value searched for.
    /// </summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string value, string name)
            : base(string.Format("Nothing found for {0} '{1}'", name, value))
        {
            Value = value;
            Name = name;
        }

        public string Value { get; private set; }

        public string Name { get; private set; }
    }
}
