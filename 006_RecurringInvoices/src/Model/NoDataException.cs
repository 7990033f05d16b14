using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    /// <summary>
    /// Raised when a report has no rows to print.
    /// </summary>
    [Serializable]
    public class NoDataException : ApplicationException
    {
        public NoDataException()
        {
        }

        /// <summary>
        /// Serialization constructor needed because the type is marked serializable.
        /// </summary>
        protected NoDataException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
