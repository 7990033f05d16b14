/*
 * Parameterless exception whose type is its only information; the protected constructor rebuilds
 * it from serialized data as [Serializable] requires.
 */
using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    [Serializable]
    internal class InvalidInvoiceTemplateDayException : ApplicationException
    {
        public InvalidInvoiceTemplateDayException()
        {
        }

        protected InvalidInvoiceTemplateDayException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
