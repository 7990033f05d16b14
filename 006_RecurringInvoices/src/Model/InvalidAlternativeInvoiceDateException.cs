/*
 * Exception that signals by type alone: the public constructor takes no message or inner
 * exception, and the protected one restores serialized instances.
 */
using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    [Serializable]
    internal class InvalidAlternativeInvoiceDateException : ApplicationException
    {
        public InvalidAlternativeInvoiceDateException()
        {
        }

        protected InvalidAlternativeInvoiceDateException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
