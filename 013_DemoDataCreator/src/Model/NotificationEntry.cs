/*
 * A progress message that cannot be changed after construction, stamped with the local time when
 * it is built. Error defaults to false.
 */
using System;

namespace DemoDataCreator.Model
{
    public class NotificationEntry
    {
        public DateTime Timestamp { get; }
        public string Message { get; }

        public bool Error { get; }
        public NotificationEntry(string message, bool error = false)
        {
            Timestamp = DateTime.Now;
            Message = message;
            Error = error;
        }

        public override string ToString()
        {
            // Formats as 24-hour time followed by the message, for example 14:05:09: Done.
            return $"{Timestamp.ToString("HH:mm:ss")}: {Message}";
        }
    }
}
