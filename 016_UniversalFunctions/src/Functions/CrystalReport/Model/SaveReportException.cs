/*
 * Exception raised when exporting a report to a file fails. It keeps the underlying error as its
 * inner exception, and the protected constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace UniversalFunctions.Functions.CrystalReport.Model
{
    [Serializable]
    public class SaveReportException : Exception
    {
        public SaveReportException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected SaveReportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
