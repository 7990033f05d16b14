namespace UniversalFunctions.Functions.Message.Control
{
    using System.Collections.Generic;

    /// <summary>
    /// Controls the CRUD-Operations for MessageType
    /// </summary>
    public static class MessageTypeController
    {
        #region Import/Export

        /// <summary>
        /// Gets MessageType as ValidValues dictionary.
        /// </summary>
        /// <returns>Dictionary with codes and values. Code = Value, Value = Translation</returns>
        public static Dictionary<string, string> GetAsValidValues()
        {
            // The keys are the type codes stored in U_BOY_MSGT and compared in Message.Function;
            // changing one breaks existing configurations.
            return new Dictionary<string, string>
                       {
                           { "MSG", LRF.Translation.Messagebox },
                           { "SS", LRF.Translation.StatusbarSuccess },
                           { "SW", LRF.Translation.StatusbarWarning },
                           { "SE", LRF.Translation.StatusbarError },
                           { "PR", LRF.Translation.QuestionNoButtonBlockEvent }
                       };
        }

        #endregion
    }
}
