using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.Logging
{
    /// <summary>
    /// Represents a collection of log entries.
    /// </summary>
    public class LogEntryCollection
    {
        /// <summary>
        /// Filled by Log through InnerList; callers outside the assembly get read-only access by
        /// index.
        /// </summary>
        private readonly List<LogEntry> _innerList;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LogEntryCollection()
        {
            _innerList = new List<LogEntry>();
        }

        /// <summary>
        /// Returns the log entry at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index  of the requested log entry.</param>
        /// <returns>The log entry at the specified index.</returns>
        public LogEntry this[int index]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerList[index]; }
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerList.Count; }
        }

        /// <summary>
        /// Internal so only Log can add or sort entries.
        /// </summary>
        internal List<LogEntry> InnerList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerList; }
        }
    }
}
