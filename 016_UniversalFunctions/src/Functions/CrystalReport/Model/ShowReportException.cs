/*
 * Exception type for failures while showing a report. It carries the cause as its inner exception,
 * and the protected constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace UniversalFunctions.Functions.CrystalReport.Model
{
    [Serializable]
    public class ShowReportException : Exception
    {
        public ShowReportException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ShowReportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
