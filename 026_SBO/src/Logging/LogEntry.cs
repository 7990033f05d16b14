/*
 * Holds one entry read back from a log file, with its position in the file as Id, and orders
 * entries newest first when sorted.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.Logging
{
    /// <summary>
    /// Represents a log entry.
    /// </summary>
    public class LogEntry : IComparable<LogEntry>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LogEntry(int id, DateTime dateTime, string source, string message, LogEntryType type, int eventId, int category, string user, string database)
        {
            Id = id;
            Source = source;
            Message = message;
            Type = type;
            EventId = eventId;
            Category = category;
            DateTime = dateTime;
            Database = database;
            User = user;
        }

        public int Id { get; set; }
        public string User { get; set; }

        public string Database { get; set; }
        public string Source { get; set; }
        public string Message { get; private set; }
        public LogEntryType Type { get; private set; }
        public int EventId { get; private set; }
        public int Category { get; private set; }
        public DateTime DateTime { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Gives text such as "yyyy-MM-dd | HH:mm | Warning | message", matching the minute
            // precision stored in the file.
            return string.Concat(DateTime.ToString("yyyy-MM-dd | HH:mm"), " | ", Type, " | ", Message);
        }

        /// <summary>
        /// Negated comparisons sort in descending order: a later time comes first, and for equal
        /// times, such as two entries in the same minute, the one with the higher Id, written later
        /// in the file, comes first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(LogEntry other)
        {
            if ((DateTime == other.DateTime) == false)
            {
                return -DateTime.CompareTo(other.DateTime);
            }
            else
            {
                return -Id.CompareTo(other.Id);
            }
        }
    }
}
