/*
 * Shows macro text to the user as a message box, a status bar message or a prompt with up to three
 * buttons. Each command resolves SQL values first and dynamic keywords second, against the event's
 * TargetRow. The message box and the prompt also turn "<NEWLINE>" into a line break. PromptCommand
 * maps the pressed button to a universal function id and runs that function with a clone of the
 * activation arguments.
 */
using System;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class NotificationController
    {
        public static void MessageBoxCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            var dynamicNotification = arguments;
            dynamicNotification = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, dynamicNotification, activationsArguments);
            dynamicNotification = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, dynamicNotification, DynamicItemDataOutputStyle.DisplayValue, activationsArguments.CommonEvent.FormDataObjectKey);
            // The replacement runs after keyword resolution, so a "<NEWLINE>" produced by a SQL
            // value or a keyword is converted too.
            dynamicNotification = dynamicNotification.Replace("<NEWLINE>", Environment.NewLine);
            Notification.MessageBox(dynamicNotification);
        }

        public static void StatusbarCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            // Arguments are "message" or "message|type"; any other part count shows nothing.
            // Without a type, or with an unknown one, the message is shown as a success.
            var split = arguments.Split(new[] { '|' });
            if (split.Length == 1 || split.Length == 2)
            {
                SAPbouiCOM.BoStatusBarMessageType bt = SAPbouiCOM.BoStatusBarMessageType.smt_Success;
                if (split.Length == 2)
                {
                    switch (split[1].ToUpperInvariant().Trim())
                    {
                        case "E":
                        case "ERROR":
                            bt = SAPbouiCOM.BoStatusBarMessageType.smt_Error;
                            break;
                        case "W":
                        case "WARNING":
                            bt = SAPbouiCOM.BoStatusBarMessageType.smt_Warning;
                            break;
                        case "S":
                        case "SUCCESS":
                            bt = SAPbouiCOM.BoStatusBarMessageType.smt_Success;
                            break;
                        case "N":
                        case "NONE":
                            // N and NONE pass the value -1 cast to the message type.
                            bt = (SAPbouiCOM.BoStatusBarMessageType)(-1);
                            break;
                    }
                }
                // Only the message part is trimmed before resolution. A '|' inside the message
                // changes the part count and suppresses the message.
                string message = split[0].Trim();
                message = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, message, activationArguments);
                message = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow, activationArguments.CurrentForm, message, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);
                Notification.Statusbar(message, bt);
            }
        }

        public static void PromptCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            // The parts are used untrimmed and by position, according to their count. For example,
            // "Continue?|UF1|UF2" has 3 parts: the message "Continue?", UF1 on the Yes button and
            // UF2 on the No button, with the default texts. Six parts add an alternative button
            // text, and seven add its function id as well.
            var split = arguments.Split(new[] { '|' });
            var items = split.Length;

            var messageToShow = string.Empty;
            // Button texts default to the translated Yes and No. The alternative button text stays
            // empty unless six or seven parts are given.
            var okButtonText = SboTranslation.Yes;
            var cancelButtonText = SboTranslation.No;
            var okButtonUniversalFunctionId = string.Empty;
            var cancelButtonUniversalFunctionId = string.Empty;
            var alternativeButtonText = string.Empty;
            var alternativeButtonUniversalFunctionId = string.Empty;

            switch (items)
            {
                case 7:
                    messageToShow = split[0];
                    okButtonText = split[1];
                    cancelButtonText = split[2];
                    alternativeButtonText = split[3];
                    okButtonUniversalFunctionId = split[4];
                    cancelButtonUniversalFunctionId = split[5];
                    alternativeButtonUniversalFunctionId = split[6];
                    break;

                case 6:
                    messageToShow = split[0];
                    okButtonText = split[1];
                    cancelButtonText = split[2];
                    alternativeButtonText = split[3];
                    okButtonUniversalFunctionId = split[4];
                    cancelButtonUniversalFunctionId = split[5];
                    break;

                case 5:
                    messageToShow = split[0];
                    okButtonText = split[1];
                    cancelButtonText = split[2];
                    okButtonUniversalFunctionId = split[3];
                    cancelButtonUniversalFunctionId = split[4];
                    break;

                case 4:
                    messageToShow = split[0];
                    okButtonText = split[1];
                    cancelButtonText = split[2];
                    okButtonUniversalFunctionId = split[3];
                    break;

                case 3:
                    messageToShow = split[0];
                    okButtonUniversalFunctionId = split[1];
                    cancelButtonUniversalFunctionId = split[2];
                    break;

                case 2:
                    messageToShow = split[0];
                    okButtonUniversalFunctionId = split[1];
                    break;

                default:
                    // With fewer than 2 or more than 7 parts an error box is shown, and
                    // messageToShow stays empty, so no prompt follows.
                    Notification.MessageBox(string.Format("Error. You should have 2 to 7 parameters to use this function. Received {0}", items));
                    break;
            }

            // An empty message part, as in "|UF1", also skips the prompt even though the part
            // count is valid.
            if (!string.IsNullOrEmpty(messageToShow))
            {
                messageToShow = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, messageToShow, activationsArguments);
                messageToShow = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, messageToShow, DynamicItemDataOutputStyle.DisplayValue, activationsArguments.CommonEvent.FormDataObjectKey);
                messageToShow = messageToShow.Replace("<NEWLINE>", Environment.NewLine);
                // Button One runs the ok id, Two the cancel id and Three the alternative id. Each
                // runs only when its id is non-empty, with the arguments cloned for that function.
                var messageBoxResult = Notification.Prompt(messageToShow, okButtonText, cancelButtonText, alternativeButtonText, MessageBoxButton.None);
                switch (messageBoxResult)
                {
                    case MessageBoxButton.One:
                        if (!string.IsNullOrEmpty(okButtonUniversalFunctionId))
                            Module.ExecuteUniversalFunction(okButtonUniversalFunctionId, activationsArguments.Clone(okButtonUniversalFunctionId));
                        break;
                    case MessageBoxButton.Two:
                        if (!string.IsNullOrEmpty(cancelButtonUniversalFunctionId))
                            Module.ExecuteUniversalFunction(cancelButtonUniversalFunctionId, activationsArguments.Clone(cancelButtonUniversalFunctionId));
                        break;
                    case MessageBoxButton.Three:
                        if (!string.IsNullOrEmpty(alternativeButtonUniversalFunctionId))
                            Module.ExecuteUniversalFunction(alternativeButtonUniversalFunctionId, activationsArguments.Clone(alternativeButtonUniversalFunctionId));
                        break;
                    default:
                        // Any other result throws ArgumentOutOfRangeException.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
