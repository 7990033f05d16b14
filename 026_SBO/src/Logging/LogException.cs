using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace SBO.Logging
{
    /// <summary>
    /// Represents a log exception.
    /// </summary>
    public class LogException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogException(string message) : base(message)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LogException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor so the exception can cross application domain boundaries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected LogException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
