/*
 * Exception with no message or inner exception, so its type alone signals the condition; the
 * protected constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace RecurringInvoices.Model
{
    [Serializable]
    internal class FuturePostingNotAllowedException : ApplicationException
    {
        public FuturePostingNotAllowedException()
        {
        }

        protected FuturePostingNotAllowedException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
