/*
 * Exception carrying a message and the inner exception that caused it; the protected constructor
 * lets [Serializable] instances be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    [Serializable]
    internal class CouldNotCreatePdfFileException : ApplicationException
    {
        public CouldNotCreatePdfFileException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CouldNotCreatePdfFileException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
