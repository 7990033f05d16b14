/*
 * Holds a message function's text, a message type code and a block event flag. The empty instance
 * has empty text, type MSG and blocking on, and Clone copies all three.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationMessage
    {
        public ConfigurationMessage(string message, string messageType, bool blockEvent)
        {
            this.Message = message;
            this.MessageType = messageType;
            this.BlockEvent = blockEvent;
        }

        public string Message { get; set; }

        public string MessageType { get; set; }

        public bool BlockEvent { get; set; }

        public static ConfigurationMessage CreateEmptyInstance()
        {
            return new ConfigurationMessage(string.Empty, "MSG", true);
        }

        public ConfigurationMessage Clone()
        {
            return new ConfigurationMessage(Message, MessageType, BlockEvent);
        }
    }
}
