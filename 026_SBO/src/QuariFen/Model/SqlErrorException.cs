/*
 * Holds the SQL text whose execution failed, with an optional inner exception, and puts that SQL
 * first in the exception's string form.
 */
using System;

namespace SBO.QuariFen.Model
{
    [Serializable]
    public class SqlErrorException : Exception
    {
        public string SqlThatFailed { get; set; }

        public SqlErrorException(string message, string sqlThatFailed)
            : base(message)
        {
            SqlThatFailed = sqlThatFailed;
        }

        public SqlErrorException(string message, string sqlThatFailed, Exception inner)
            : base(message, inner)
        {
            SqlThatFailed = sqlThatFailed;
        }

        public override string ToString()
        {
            // A null SqlThatFailed concatenates as empty, leaving only the prefix.
            return "SQL Failed: " + SqlThatFailed + Environment.NewLine + base.ToString();
        }
    }
}
