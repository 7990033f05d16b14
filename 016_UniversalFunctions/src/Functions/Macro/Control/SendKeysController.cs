/*
 * Sends keystrokes to the application. The trimmed argument has SQL values and then dynamic
 * keywords resolved against the event's TargetRow, and the result is passed to
 * SboApplication.SendKeys.
 */
using SBO.Businesslogic;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SendKeysController
    {
        public static void SendKeysCommand(IFunctionActivationArguments activationArguments, string arguments)
        {
            var sendKeysArguments = arguments.Trim();
            sendKeysArguments = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationArguments.CurrentForm, activationArguments.CommonEvent.TargetRow, sendKeysArguments, activationArguments);
            sendKeysArguments = DynamicItemData.ReplaceDynamicKeywordsWithData(activationArguments.CommonEvent.TargetRow, activationArguments.CurrentForm, sendKeysArguments, DynamicItemDataOutputStyle.DisplayValue, activationArguments.CommonEvent.FormDataObjectKey);
            Connection.SboApplication.SendKeys(sendKeysArguments);
        }
    }
}
