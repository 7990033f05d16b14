using System;

namespace SBO
{
    /// <summary>
    /// Binds a list property to the lines of a child table. Lines whose column
    /// LinesPropertyUidToMatch equals the header's column HeaderPropertyUidToMatch are added to
    /// the list. Without a third argument both columns have the same name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class B1SubTable : Attribute
    {
        public B1SubTable(string uid, string headerPropertyUidToMatch)
            : this(uid, headerPropertyUidToMatch, headerPropertyUidToMatch)
        {
        }

        public B1SubTable(string uid, string headerPropertyUidToMatch, string linesPropertyUidToMatch)
        {
            Uid = uid;
            HeaderPropertyUidToMatch = headerPropertyUidToMatch;
            LinesPropertyUidToMatch = linesPropertyUidToMatch;
        }

        /// <summary>The child table.</summary>
        public string Uid { get; private set; }

        public string HeaderPropertyUidToMatch { get; private set; }

        public string LinesPropertyUidToMatch { get; private set; }
    }
}
