/*
 * Shows the message configured under a universal function code when that function is activated,
 * and can stop the triggering event. The message text goes through special-keyword replacement,
 * then SQL evaluation, then replacement of dynamic keywords with data from the form's target row,
 * in that order. The MessageType code then chooses a message box, a status bar text or a yes/no
 * prompt. Blocking sets BubbleEvent to false: for a prompt it follows the user's answer, for every
 * other type it follows the BlockEvent flag.
 */
namespace UniversalFunctions.Functions.Message
{
    using System;

    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI;

    using UniversalFunctions.Control;
    using UniversalFunctions.Model;

    /// <summary>
    /// Implements the functionality of the UniversalFunction "Message"
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// These codes match the keys offered by MessageTypeController.GetAsValidValues; a stored
        /// MessageType that matches none of them shows nothing.
        /// </summary>
        private const string MessagetypePrompt = "PR";
        private const string MessagetypeStatusbarError = "SE";
        private const string MessagetypeStatusbarWarning = "SW";
        private const string MessagetypeStatusbarSuccess = "SS";
        private const string MessagetypeMessagebox = "MSG";

        /// <summary>
        /// Activate Function if the requested moment / event occurs.
        /// </summary>
        /// <param name="activationsArguments">
        /// Object-package that gives all infos regarding the activation, e.g. ItemEvent
        /// </param>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.Message != null)
            {
                var configurationMessage = configuration.Message.Clone();
                if (activationsArguments.CommonEvent != null && activationsArguments.CurrentForm != null)
                {
                    var message = configurationMessage.Message;

                    // The prefix check ignores case, so 'sql:' also counts; the branches differ
                    // only in the boolean passed to ReplaceSpecialKeywords.
                    if (message.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        message = Module.ReplaceSpecialKeywords(message, true);
                    }
                    else
                    {
                        message = Module.ReplaceSpecialKeywords(message, false);
                    }

                    try
                    {
                        // A failure here is rethrown as SqlErrorException when the text is longer
                        // than four characters, and unchanged otherwise.
                        message = UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, message, activationsArguments);
                    }
                    catch (Exception sqlException)
                    {
                        if (message.Length > 4)
                        {
                            // Substring(4) drops the first four characters, the length of the
                            // 'SQL:' prefix, so the error carries the text after it.
                            throw new SqlErrorException("Error executing SQL in Message", message.Substring(4), sqlException);
                        }

                        throw;
                    }

                    // This runs after SQL evaluation, so form and row data enter the text only at
                    // this step, formatted as SqlCompatible.
                    message = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, message, DynamicItemDataOutputStyle.SqlCompatible, activationsArguments.CommonEvent.FormDataObjectKey);

                    switch (configurationMessage.MessageType)
                    {
                        case MessagetypeMessagebox:
                            // Carriage returns become Environment.NewLine for the message box and
                            // the prompt; the status bar types get the text unchanged.
                            message = message.Replace("\r", Environment.NewLine);

                            Notification.MessageBox(message);
                            break;
                        case MessagetypeStatusbarSuccess:
                            Notification.StatusbarSuccess(message);
                            break;
                        case MessagetypeStatusbarWarning:
                            Notification.StatusbarWarning(message);
                            break;
                        case MessagetypeStatusbarError:
                            Notification.StatusbarError(message);
                            break;
                        case MessagetypePrompt:
                            message = message.Replace("\r", Environment.NewLine);

                            // Answering no cancels the event; answering yes leaves BubbleEvent as
                            // it was.
                            if (!Notification.Prompt(message))
                            {
                                activationsArguments.CommonEvent.BubbleEvent = false;
                            }

                            break;
                    }

                    // A prompt is excluded because its blocking already followed the user's
                    // answer. Blocking also applies when MessageType matched no case and nothing
                    // was shown.
                    if (configurationMessage.BlockEvent && configurationMessage.MessageType != MessagetypePrompt)
                    {
                        activationsArguments.CommonEvent.BubbleEvent = false;
                        return;
                    }
                }
                else
                {
                    // Reached when the activation has no event or no form, both of which are
                    // needed for the row and form data above.
                    throw new Exception(LRF.Translation.InOrderToActivateAMessageFunction);
                }
            }
            else
            {
                // An unknown code only shows a message box and leaves the event running.
                Notification.MessageBox(LRF.Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + LRF.Translation.WasNotFound);
            }
        }
    }
}
