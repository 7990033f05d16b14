/*
 * Exception whose message is the given error text; its only constructor takes no inner exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SBO
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Di")]
    public class DiConnectionException : Exception
    {
        public DiConnectionException(string error)
            : base(error)
        {
        }
    }
}
