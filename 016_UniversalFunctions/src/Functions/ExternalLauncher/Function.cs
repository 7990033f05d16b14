/*
 * Starts an external program for the function code in the activation arguments, using that code's
 * launcher configuration. The file and the arguments pass in turn through special keyword, SQL
 * value and dynamic item data replacement. The arguments then also have each $[itemUid] token
 * replaced by that form item's value, escaped and quoted. The result goes into a ProcessStartInfo
 * that is handed to ExternalLauncher.Run. Without a current form the method throws, and without
 * launcher settings it calls Notification.StatusbarError and launches nothing.
 */
using SBO.Businesslogic;
using SBO.UI;
using System;
using System.Diagnostics;
using System.Text;
using UniversalFunctions.Model;
namespace UniversalFunctions.Functions.ExternalLauncher
{
    public class Function :  IFunction
    {
        /// <summary>
        /// Requires CurrentForm. Code selects the configuration, and CommonEvent supplies the
        /// target row and the form data key for the replacement stages.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            if (activationsArguments.CurrentForm != null)
            {
                var configuration = UniversalFunctions.Control.ConfigurationController.GetConfiguration(activationsArguments.Code);


                if(configuration != null && configuration.ExternalLauncher != null)
                {
                    // Works on a copy, so the stored configuration keeps its unreplaced text.
                    var launchConfig = configuration.ExternalLauncher.Clone();

                    var file = launchConfig.File;
                    var arguments = launchConfig.Arguments;

                    // Each stage works on the previous stage's output, so text inserted by an
                    // earlier stage can still be replaced by a later one. Only the arguments get
                    // the $[...] step below.
                    file = Module.ReplaceSpecialKeywords(file, true);
                    arguments = Module.ReplaceSpecialKeywords(arguments, true);

                    file = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, file, activationsArguments);
                    arguments = UniversalFunctions.Control.UniversalFunctionController.GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, arguments, activationsArguments);

                    file = DynamicItemData.ReplaceDynamicKeywordsWithData(
                        activationsArguments.CommonEvent.TargetRow,
                        activationsArguments.CurrentForm,
                        file,
                        DynamicItemDataOutputStyle.StringOutput, 
                        activationsArguments.CommonEvent.FormDataObjectKey);

                    arguments = DynamicItemData.ReplaceDynamicKeywordsWithData(
                        activationsArguments.CommonEvent.TargetRow,
                        activationsArguments.CurrentForm,
                        arguments,
                        DynamicItemDataOutputStyle.StringOutput, 
                        activationsArguments.CommonEvent.FormDataObjectKey);

                    //Item value literals
                    var searchFrom = 0;
                    while (arguments.IndexOf("$[", searchFrom) >= 0)
                    {
                        // Example: for -f "$[txt]", start is 6 and end is 3, which is a length
                        // rather than an index, so itemUid is txt. The quotes at index 3 and index
                        // 10 make alreadyQuoted true, so only the escaped value is inserted.
                        var start = arguments.IndexOf("$[", searchFrom) + 2;
                        var end = arguments.IndexOf("]", start) - start;
                        var itemUid = arguments.Substring(start, end);
                        var itemValue = activationsArguments.CurrentForm.Items[itemUid].ItemValue;
                        var alreadyQuoted = start >= 3 && arguments[start - 3] == '"'
                            && arguments.Length > start + end + 1 && arguments[start + end + 1] == '"';
                        var escapedValue = EscapeArgument(itemValue);
                        var replacement = alreadyQuoted ? escapedValue : "\"" + escapedValue + "\"";
                        // Text before the token is kept. Every later occurrence of the same token
                        // is replaced too, using this token's quoting choice.
                        arguments = arguments.Substring(0, start - 2) + arguments.Substring(start - 2).Replace("$[" + itemUid + "]", replacement);
                        // Resumes just after the first inserted value, so text inside that value
                        // is not scanned again.
                        searchFrom = start - 2 + replacement.Length;
                    }

                    GC.Collect();

                    var psi = new ProcessStartInfo(file)
                        {
                            Arguments = arguments
                        };

                    // Any code other than MAX, MIN or HID, including the NOR default, gives a
                    // normal window.
                    switch (launchConfig.Style)
                    {
                        case "MAX":
                            psi.WindowStyle = ProcessWindowStyle.Maximized;
                            break;
                        case "MIN":
                            psi.WindowStyle = ProcessWindowStyle.Minimized;
                            break;
                        case "HID":
                            psi.WindowStyle = ProcessWindowStyle.Hidden;
                            break;
                        default:
                            psi.WindowStyle = ProcessWindowStyle.Normal;
                            break;
                    }

                    // An empty WorkDir leaves the working directory unset.
                    if(launchConfig.WorkDir != string.Empty)
                    {
                        psi.WorkingDirectory = launchConfig.WorkDir;
                    }


                    bool wasKilled;
                    SBO.Businesslogic.ExternalLauncher.Run(psi, false, 60000, out wasKilled);
                }
                else
                {
                    Notification.StatusbarError(LRF.Translation.WantedFunctionNotFoundInConfiguration);
                }
            }
            else
            {
                throw new Exception(LRF.Translation.InOrderToActivateAnExternalLauncher);
            }
        }

        /// <summary>
        /// Escapes a value for use inside a double-quoted argument. Backslashes stay literal unless
        /// they come before a quote. Null gives an empty string.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            var sb = new StringBuilder();
            int backslashes = 0;
            foreach (var c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes before a quote are doubled plus one so the quote is escaped, e.g.
                // a\"b becomes a\\\"b. Elsewhere they are written as counted.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote that
            // follows, e.g. C:\dir\ becomes C:\dir\\.
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }
    }
}
