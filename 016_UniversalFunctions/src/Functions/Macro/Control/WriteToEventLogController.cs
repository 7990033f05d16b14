/*
 * Writes a macro message, prefixed with "Macro: ", to the default log. The level comes from an
 * optional "|type" suffix. SQL values are resolved against TargetRow and dynamic keywords against
 * SourceRow before writing.
 */
using System;
using SBO.Businesslogic;
using SBO.Logging;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class WriteToEventLogController
    {
        public static void WriteToEventlog(IFunctionActivationArguments activationArguments, string arguments)
        {
            if (string.IsNullOrEmpty(arguments)) return;

            string message;
            string messageTypeString;
            SplitArguments(arguments, out message, out messageTypeString);

            message = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, message, activationArguments);
            message = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.SourceRow, activationArguments.CurrentForm, message, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);

            var type = GetLogEntryType(messageTypeString);

            Log.WriteDefaultLogEntry("Macro: " + message, type);
        }

        private static LogEntryType GetLogEntryType(string messageTypeString)
        {
            var type = LogEntryType.Information;

            if (!string.IsNullOrEmpty(messageTypeString))
            {
                // Matching ignores case but not spaces. E or ERROR gives Error, W or WARNING gives
                // Warning, and anything else, including a null or empty type, gives Information.
                switch (messageTypeString.ToUpperInvariant())
                {
                    case "E":
                    case "ERROR":
                        type = LogEntryType.Error;
                        break;

                    case "W":
                    case "WARNING":
                        type = LogEntryType.Warning;
                        break;

                    default:
                        type = LogEntryType.Information;
                        break;
                }
            }
            return type;
        }

        private static void SplitArguments(string arguments, out string message, out string messageTypeString)
        {
            messageTypeString = null;
            var splitted = arguments.Split('|');

            // Only exactly two parts are split into message and type. With one part, or with three
            // or more, the whole argument, '|' characters included, becomes the message and the
            // type stays null. For example, "Done|W" logs "Done" as a warning, while "a|b|W" logs
            // "a|b|W" as information.
            if (splitted.Length == 2)
            {
                message = splitted[0];
                messageTypeString = splitted[1];
            }
            else
            {
                message = arguments;
            }
        }
    }
}
