/*
 * Marker exception with no message or data of its own; the protected constructor rebuilds it
 * during deserialization, as Serializable exceptions need.
 */
namespace RecurringInvoices.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    internal class OpenRecurringInvoiceTemplateFormsException : ApplicationException
    {
        internal OpenRecurringInvoiceTemplateFormsException() : base()
        {
        }

        protected OpenRecurringInvoiceTemplateFormsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
