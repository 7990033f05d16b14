/*
 * Serializable exception offering the usual four constructors: no arguments, a message, a message
 * with an inner cause, and deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace SBO
{
    [Serializable]
    public class ObjectKeyException : Exception
    {
        public ObjectKeyException()
        {
        }

        public ObjectKeyException(string message) : base(message)
        {
        }

        public ObjectKeyException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialized data, since no extra fields are
        /// stored.
        /// </summary>
        protected ObjectKeyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
