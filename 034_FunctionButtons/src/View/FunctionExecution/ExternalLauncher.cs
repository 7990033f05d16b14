/*
 * Starts an external program from a configured target string. Dynamic keywords are first replaced
 * with data from the given row, then one [$uid] placeholder is replaced with that form item's
 * value. The result is split at the first pipe into a file name and its command-line arguments,
 * which SBO.Businesslogic.ExternalLauncher.Run receives.
 */
using System;
using FunctionButtons.LRF;
using SBO.UI;
using SBO.Businesslogic;

namespace FunctionButtons.View.FunctionExecution
{
    public static class ExternalLauncher
    {
        #region Methods

        public static void Execute(string targetMenuUidOrParam, int row, B1Form eventForm)
        {
            targetMenuUidOrParam = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, targetMenuUidOrParam);

            if (targetMenuUidOrParam.IndexOf("[$") != -1)
            {
                //Extract item uid
                string itemUid = string.Empty;
                // Takes the text after the first "[$" and scans it for the first "]"; the
                // characters in between form the item uid. For example, "app.exe|[$7]" yields uid
                // "7", and every "[$7]" is replaced with item 7's value, while a second
                // placeholder with a different uid is left unchanged.
                string subString = targetMenuUidOrParam.Substring(targetMenuUidOrParam.IndexOf("[$") + 2);
                bool found = false;
                int i = 0;
                while (!found && i <= subString.Length)
                {
                    if (subString.Substring(i, 1) == "]")
                    {
                        itemUid = subString.Substring(0, i);
                        found = true;
                    }
                    else
                    {
                        i++;
                    }
                }

                targetMenuUidOrParam = targetMenuUidOrParam.Replace("[$" + itemUid + "]", eventForm.Items[itemUid].ItemValue);
            }

            const string cmdParamSeparator = "|";
            //The extended css represent a file/cmd and some params. These are separated with a pipe char.
            if (targetMenuUidOrParam.Contains(cmdParamSeparator))
            {
                // Only the first pipe splits the string, so "app.exe|a|b" runs app.exe with the
                // arguments "a|b".
                int separatorIndex = targetMenuUidOrParam.IndexOf(cmdParamSeparator);
                string fileName = targetMenuUidOrParam.Substring(0, separatorIndex);
                string commandLineArguments = targetMenuUidOrParam.Substring(separatorIndex + 1);
                SBO.Businesslogic.ExternalLauncher.Run(fileName, commandLineArguments);
            }
            else
            {
                SBO.Businesslogic.ExternalLauncher.Run(targetMenuUidOrParam);
            }
        }

        #endregion Methods
    }
}
