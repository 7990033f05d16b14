/*
 * Exception pairing an error message with the inner exception that caused it; its only constructor
 * requires both.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SBO
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Ui")]
    public class UiConnectionException : Exception
    {
        public UiConnectionException(string error, Exception ex)
            : base(error, ex)
        {
        }
    }
}
