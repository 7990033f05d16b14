/*
 * Carries a table name and its description as event data; both are set by the constructor and
 * read-only to other code.
 */
using System;

namespace SBO.DI.Metadata
{
    internal class TableAddedEventArgs : EventArgs
    {
        public string Table { get; private set; }
        public string Description { get; private set; }

        public TableAddedEventArgs(string table, string description)
        {
            Table = table;
            Description = description;
        }
    }
}
