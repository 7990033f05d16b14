/*
 * A row of the message table named by B1Table, holding the message type, subject, body, the
 * identifier and object type it concerns, and its recipients as one string.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_IMQ")]
    public class InternalMessageEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        
        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_MESSAGETYPE")]
        public InternalMessageQueueType Type { get; set; }

        [B1Field("U_SUBJECT")]
        public string Subject { get; set; }

        [B1Field("U_BODY")]
        public string Body { get; set; }

        [B1Field("U_IDENTIFIER")]
        public string Identifier { get; set; }

        [B1Field("U_OBJECTTYPE")]
        public string ObjectType { get; set; }

        /// <summary>
        /// All recipients share this single string field, and nothing in this class splits or
        /// checks it.
        /// </summary>
        [B1Field("U_RECIPIANTS")]
        public string Recipiants { get; set; }

        /// <summary>
        /// Sets the six message fields only; Code and Name stay null.
        /// </summary>
        public InternalMessageEntry(InternalMessageQueueType type, string subject, string body, string identifier, string objectType, string recipiants)
        {
            Type = type;
            Subject = subject;
            Body = body;
            Identifier = identifier;
            ObjectType = objectType;
            Recipiants = recipiants;
        }

        public InternalMessageEntry() { // For LINQ
        }
    }
}
