/*
 * Serializable exception pairing a numeric error code with a message. The code survives a
 * serialization round trip because GetObjectData writes it under the name "Code" and the protected
 * constructor reads it back.
 */
using System;
using System.Runtime.Serialization;

namespace SBO
{
    [Serializable]
    public class SapB1Exception : Exception
    {
        private readonly int code;

        public SapB1Exception(int code, string message) : base(message)
        {
            this.code = code;
        }

        protected SapB1Exception(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // This must read the same "Code" key that GetObjectData writes, or GetInt32 throws
            // during deserialization.
            this.code = info.GetInt32("Code");
        }

        public int Code
        {
            get { return this.code; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The code is added before the base class adds the standard exception fields.
            info.AddValue("Code", this.Code);

            base.GetObjectData(info, context);
        }
    }
}
