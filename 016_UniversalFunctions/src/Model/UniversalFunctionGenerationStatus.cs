/*
 * Result of one generation for a document key: a success flag and a message, which becomes "None"
 * when it is null or empty.
 */
using System;

namespace UniversalFunctions.Model
{
    public class UniversalFunctionGenerationStatus
    {
        public string DocKey;
        public bool Success;
        public string Message;

        public UniversalFunctionGenerationStatus(string docKey, bool success, string message)
        {
            DocKey = docKey;
            Success = success;
            Message = message;

            if (String.IsNullOrEmpty(message))
            {
                Message = "None";
            }
        }

        /// <summary>
        /// For example, key "10" with message "OK" gives "Key: 10 : Message: OK".
        /// </summary>
        public override string ToString()
        {
            return String.Format("Key: {0} : Message: {1}", DocKey, Message);
            
        }
    }
}
