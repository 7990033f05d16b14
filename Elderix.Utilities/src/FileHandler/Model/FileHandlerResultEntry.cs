/*
 * Holds one file's outcome, which ToString joins into one line: a status, an optional message and
 * exception, and a key that is set afterwards. The two shorter constructors chain to the
 * three-argument one with an empty message and no exception, so ToString leaves those parts out.
 */
using System;

namespace Elderix.Utilities.FileHandler.Model
{
    /// <summary>
    /// The outcome for one file.
    /// </summary>
    public class FileHandlerResultEntry
    {
        public FileHandlerResultEntry(FileHandlerResultStatus status)
            : this(status, string.Empty, null)
        {
        }

        public FileHandlerResultEntry(FileHandlerResultStatus status, string message)
            : this(status, message, null)
        {
        }

        public FileHandlerResultEntry(FileHandlerResultStatus status, string message, Exception exception)
        {
            FileHandlerResultStatus = status;
            Message = message;
            Exception = exception;
        }

        public FileHandlerResultStatus FileHandlerResultStatus { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }

        /// <summary>
        /// What the entry is about; the executor sets it to the file's name.
        /// </summary>
        public string TargetKey { get; set; }

        /// <summary>
        /// For example "invoice.csv: Error - Bad line 3 (FormatException: ...)".
        /// </summary>
        public override string ToString()
        {
            // The parts go in a fixed order: the key as a prefix, then the status, the message and
            // the exception. An empty key, an empty message and a null exception are each skipped,
            // so an entry built with only Success prints "Success".
            var text = FileHandlerResultStatus.ToString();
            if (!string.IsNullOrEmpty(TargetKey))
            {
                text = TargetKey + ": " + text;
            }
            if (!string.IsNullOrEmpty(Message))
            {
                text += " - " + Message;
            }
            if (Exception != null)
            {
                text += " (" + Exception.GetType().Name + ": " + Exception.Message + ")";
            }
            return text;
        }
    }
}
