/*
 * Runs a configured macro for a function code in one of two ways. ActivateFunction looks up the
 * configuration for the code, substitutes any .NET snippet in the macro text and hands the result
 * to a new Scripter engine. ActivateMacro is a separate line-based interpreter: it splits the text
 * into commands, drops blank and comment lines, uppercases the name before the first parenthesis
 * and passes the text between the parentheses to the matching controller. IsUniversalFunction
 * reports whether a word is one of the names that interpreter dispatches. Any failing command
 * stops the macro, resets the auto-press event counter and rethrows with the command and the
 * GetEnviromentParameters snapshot of forms, rows and add-on version.
 */
using System;
using Elderix.Utilities;
using SBO.UI;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.Macro.Model;

using UniversalFunctions.Functions.Macro.Scripter;

namespace UniversalFunctions.Functions.Macro
{
    public class Function : IFunction
    {
        #region IFunction Members

        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // Both a missing configuration and one without a Macro fall through to the status bar
            // error below, so nothing runs for an unconfigured code.
            var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.Macro != null)
            {
                // Snippet replacement is applied to the Macro text from Clone() rather than to the
                // configuration's own Macro, while the Debug flag is still read from the original
                // configuration further down.
                var macro = configuration.Macro.Clone().Macro;

                var dnEventObject = activationsArguments.CommonEvent;
                // The event object passed to the snippet executor is built from the triggering
                // event's target row, form data key and extended information, alongside the
                // current form and add-on data.
                macro =
                    DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist(macro, activationsArguments.CurrentForm,
                        activationsArguments.AddOnData,
                        new DotNetEventObject(dnEventObject.TargetRow, dnEventObject.FormDataObjectKey,
                            activationsArguments.CommonEvent.ExtendedEventInformation));
                // A fresh engine is created on every activation, so no engine state is carried
                // from one function run to the next.
                var engine = new Scripter.Scripter();
                engine.ExecuteScript(activationsArguments, macro, configuration.Macro.Debug);
            }
            else
            {
                SBO.UI.Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The comparison is case-insensitive because the value is uppercased first. The names here
        /// must match the cases in the ActivateMacro switch, so a new command needs adding in both
        /// places.
        /// </summary>
        internal static bool IsUniversalFunction(string value)
        {
            var s = value.ToUpperInvariant();
            switch (s)
            {
                case "ACTIVATE":
                case "ACTIVATERIGHTCLICK":
                case "SENDKEYS":
                case "PANELEVEL":
                case "CLICK":
                case "FOCUS":
                case "OPENFORM":
                case "DOUBLECLICK":
                case "TRANSFER":
                case "TRANSFERBACK":
                case "SET":
                case "SLEEP":
                case "MESSAGEBOX":
                case "STATUSBAR":
                case "UPPERCASE":
                case "BLANK":
                case "LOWERCASE":
                case "FIRSTCASE":
                case "BLOCK":
                case "CLOSE":
                case "CLOSEPARENT":
                case "DISABLE":
                case "ENABLE":
                case "SETFORMTITLE":
                case "MASSDISABLE":
                case "MASSENABLE":
                case "HIDE":
                case "MASSHIDE":
                case "SHOW":
                case "MASSSHOW":
                case "UF":
                case "UNIVERSALFUNCTION":
                case "SETVALIDVALUES":
                case "CLEARVALIDVALUES":
                case "USERQUERY":
                case "FORECOLOR":
                case "FORECOLOUR":
                case "BACKCOLOR":
                case "BACKCOLOUR":
                case "FREEZE":
                case "SORTCOLUMN":
                case "UNFREEZE":
                case "PROMPT":
                case "AUTOPRESSNEXTPOPUP":
                case "EXECUTESQL":
                case "B1P&D":
                case "POPFORMSTACK":
                case "WRITETOEVENTLOG":
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Commands run strictly in order and share the same activation arguments, so an earlier
        /// command (such as FREEZE or SET) affects every later one in the same macro.
        /// </summary>
        internal static void ActivateMacro(IFunctionActivationArguments activationsArguments, string macro)
        {
            // Only an exactly empty macro is reported; the message shows the function code so the
            // user can find the configuration entry.
            if (macro == string.Empty)
            {
                SBO.UI.Notification.MessageBox(string.Format("{0} {1}", LRF.Translation.NoMacroToRunForUniversalFunction,
                    activationsArguments.Code));
                return;
            }

            // Carriage returns become separators, so each line acts as its own command. For
            // "Sleep(1)\r\nClose()" the split gives "Sleep(1)" and "\nClose()", and the Trim below
            // removes the leftover newline.
            macro = macro.Replace("\r", ";");
            var commands = macro.Split(new[] { ';' });

            foreach (var command in commands)
            {
                // The placeholder token is turned back into a literal semicolon only after
                // splitting, which lets arguments contain semicolons without being cut into
                // separate commands.
                var cmd = command.Replace("BOY_SEMICOLON_BOY", ";").Trim();

                // Empty pieces come from consecutive separators or a trailing semicolon and are
                // skipped silently.
                if (cmd == string.Empty) continue;
                // Lines starting with //, -- or ' are treated as comments and never reach keyword
                // replacement or dispatch.
                if (cmd.StartsWith("//") || cmd.StartsWith("--") || cmd.StartsWith("'")) continue;

                try
                {
                    // Special keywords are replaced before parsing, so they can affect both the
                    // command name and its arguments.
                    cmd = Module.ReplaceSpecialKeywords(cmd, true);
                    //The first command is not it cases sensitive, everything after the first ( is case sensitive

                    var methodStart = cmd.IndexOf("(");
                    // If the command has no "(", IndexOf returns -1 and Substring throws, which
                    // lands in the catch below and stops the macro.
                    var methodName = cmd.Substring(0, methodStart).ToUpperInvariant();
                    // The length is cmd.Length minus the untrimmed name length minus two, which
                    // skips the "(" and drops the final character. For "Sleep(500)": methodStart
                    // 5, length 10 - 5 - 2 = 3, giving "500". This is why the Trim must stay after
                    // this line.
                    var arguments = cmd.Substring(methodStart + 1, cmd.Length - methodName.Length - 2);

                    //Remove whitespace. This is required because of the special keyword handling
                    methodName = methodName.Trim();

                    // Comment markers are checked again because keyword replacement can leave
                    // whitespace before them, which the earlier check would have missed.
                    if (methodName.StartsWith("//") || methodName.StartsWith("--") || methodName.StartsWith("'")) continue;

                    // Arguments are passed on as raw text with their original casing; only SET and
                    // SORTCOLUMN trim them first, so other controllers see any surrounding spaces.
                    switch (methodName)
                    {
                        case "ACTIVATE":
                            ActivateController.ActivateCommand(activationsArguments, arguments);
                            break;

                        case "ACTIVATERIGHTCLICK":
                            ActivateController.ActivateRightClickCommand(activationsArguments, arguments);
                            break;

                        case "SENDKEYS":
                            SendKeysController.SendKeysCommand(activationsArguments, arguments);
                            break;

                        case "PANELEVEL":
                            PanelevelController.PanelevelCommand(activationsArguments, arguments);
                            break;

                        case "CLICK":
                        case "FOCUS":
                            // CLICK and FOCUS share one handler with the double-click flag off;
                            // DOUBLECLICK below uses the same handler with the flag on.
                            ClickController.ClickCommand(activationsArguments, arguments, false);
                            break;

                        case "DOUBLECLICK":
                            ClickController.ClickCommand(activationsArguments, arguments, true);
                            break;

                        case "TRANSFER":
                            TransferDataController.TransferCommand(activationsArguments, arguments);
                            break;

                        case "TRANSFERBACK":
                            TransferDataController.TransferBackCommand(activationsArguments, arguments);
                            break;

                        case "SET":
                            SetDataController.SetCommand(activationsArguments, activationsArguments.CurrentForm,
                                arguments.Trim());
                            break;

                        case "SLEEP":
                            SleepController.SleepCommand(arguments);
                            break;

                        case "MESSAGEBOX":
                            NotificationController.MessageBoxCommand(activationsArguments, arguments);
                            break;

                        case "STATUSBAR":
                            NotificationController.StatusbarCommand(activationsArguments, arguments);
                            break;

                        case "UPPERCASE":
                            CasingController.CasingCommand(activationsArguments, arguments, Case.Uppercase);
                            break;

                        case "LOWERCASE":
                            CasingController.CasingCommand(activationsArguments, arguments, Case.Lowercase);
                            break;

                        case "FIRSTCASE":
                            CasingController.CasingCommand(activationsArguments, arguments, Case.FirstCase);
                            break;

                        case "BLOCK":
                            // BLOCK and the two CLOSE commands take no arguments, so anything
                            // inside their parentheses is ignored.
                            BlockController.BlockCommand(activationsArguments);
                            break;

                        case "CLOSE":
                            FormController.CloseCommand(activationsArguments);
                            break;

                        case "CLOSEPARENT":
                            FormController.CloseParentCommand(activationsArguments);
                            break;

                        case "DISABLE":
                            ItemController.EnableDisableCommand(activationsArguments, arguments, false);
                            break;

                        case "ENABLE":
                            ItemController.EnableDisableCommand(activationsArguments, arguments, true);
                            break;

                        case "MASSDISABLE":
                            ItemController.MassEnableDisableCommand(activationsArguments, arguments, false);
                            break;

                        case "MASSENABLE":
                            ItemController.MassEnableDisableCommand(activationsArguments, arguments, true);
                            break;

                        case "HIDE":
                            // HIDE and SHOW (and their MASS forms) receive only the current form,
                            // not the full activation arguments.
                            ItemController.ShowHideCommand(activationsArguments.CurrentForm, arguments, false);
                            break;

                        case "SHOW":
                            ItemController.ShowHideCommand(activationsArguments.CurrentForm, arguments, true);
                            break;

                        case "MASSHIDE":
                            ItemController.MassShowHideCommand(activationsArguments.CurrentForm, arguments, false);
                            break;

                        case "MASSSHOW":
                            ItemController.MassShowHideCommand(activationsArguments.CurrentForm, arguments, true);
                            break;

                        case "CLEARVALIDVALUES":
                            ItemController.ClearValidValuesCommand(activationsArguments.CurrentForm, arguments);
                            break;

                        case "SETVALIDVALUES":
                            ItemController.SetValidValuesCommand(activationsArguments, arguments);
                            break;

                        case "UF":
                        case "UNIVERSALFUNCTION":
                            // UF and UNIVERSALFUNCTION are two names for the same call, which lets
                            // a macro start another universal function.
                            Control.UniversalFunctionController.UniversalFunctionCommand(activationsArguments, arguments);
                            break;

                        case "USERQUERY":
                            UserQueryController.UserQueryCommand(arguments);
                            break;

                        case "BLANK":
                            SetDataController.BlankCommand(activationsArguments, arguments);
                            break;

                        case "SETFORMTITLE":
                            FormController.SetFormTitleCommand(activationsArguments, arguments);
                            break;

                        case "FORECOLOR":
                        case "FORECOLOUR":
                            ColorController.ColorCommand(activationsArguments, arguments, ColorType.ForeColor);
                            break;

                        case "BACKCOLOR":
                        case "BACKCOLOUR":
                            ColorController.ColorCommand(activationsArguments, arguments, ColorType.BackColor);
                            break;

                        case "FREEZE":
                            // FREEZE and UNFREEZE act directly on the current form and ignore any
                            // arguments.
                            activationsArguments.CurrentForm.Freeze();
                            break;

                        case "UNFREEZE":
                            activationsArguments.CurrentForm.UnFreeze();
                            break;

                        case "PROMPT":
                            NotificationController.PromptCommand(activationsArguments, arguments);
                            break;

                        case "AUTOPRESSNEXTPOPUP":
                            AutoPressNextPopupController.HandleCommand(arguments);
                            break;

                        case "EXECUTESQL":
                            ExecuteSqlController.ExecuteSql(activationsArguments, arguments);
                            break;
                        case "B1P&D":
                            B1PrintAndDeliveryLaunchController.B1PrintAndDeliveryCommand(activationsArguments, arguments);
                            break;
                        case "POPFORMSTACK":
                            FormStackController.PopFormStack(activationsArguments);
                            break;
                        case "WRITETOEVENTLOG":
                            WriteToEventLogController.WriteToEventlog(activationsArguments, arguments);
                            break;

                        case "SORTCOLUMN":
                            SortColumnController.SortColumnCommand(activationsArguments,
                                activationsArguments.CurrentForm, arguments.Trim());
                            break;
                        case "OPENFORM":
                            OpenFormController.OpenForm(activationsArguments, arguments);
                            break;
                        default:
                            // An unknown command name only shows a message box and does not throw,
                            // so the loop continues with the next command.
                            SBO.UI.Notification.MessageBox(string.Format("{0}: {1}. {2}", LRF.Translation.UfMacroUnknownCommand,
                                methodName, LRF.Translation.PleaseCheckYourConfiguration));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The event counter is reset before rethrowing so that a failed macro does not
                    // leave a pending auto-press count behind. The new exception keeps only the
                    // original message, not the exception itself, and the command text is cut to
                    // 254 characters with "..." appended.
                    AutoPressNextPopupController.ResetEventCounter();
                    throw new Exception(string.Format("{0}{1} [Macro Command: {2}]{1}{1}Macro Enviroment parameters: {1}{3}",
                        ex.Message, Environment.NewLine, StringHelper.ShortenString(cmd, 254, "..."), GetEnviromentParameters(activationsArguments)));
                }
            }
        }

        /// <summary>
        /// Builds a diagnostic text for the error message. Each form block has its own empty catch
        /// so that a failure reading form properties cannot replace the exception being reported;
        /// the row and event lines after them are not guarded this way.
        /// </summary>
        private static string GetEnviromentParameters(IFunctionActivationArguments activationsArguments)
        {
            var currentEnv = string.Empty;

            try
            {
                if (activationsArguments.CurrentForm != null)
                {
                    // Produces a line such as "[Current Form: <TypeEx> - <Title>]" followed by a
                    // newline. It is left out when there is no current form.
                    var form = string.Format("[Current Form: {0} - {1}]{2}", activationsArguments.CurrentForm.TypeEx, activationsArguments.CurrentForm.Title, Environment.NewLine);
                    currentEnv += form;
                }
            }
            catch { }

            try
            {
                if (activationsArguments.PreviousForm != null)
                {
                    // Uses the same format for the previous form, labelled as the parent, and is
                    // likewise left out when that form is null.
                    var parentForm = string.Format("[Parent Form: {0} - {1}]{2}", activationsArguments.PreviousForm.TypeEx, activationsArguments.PreviousForm.Title, Environment.NewLine);
                    currentEnv += parentForm;
                }
            }
            catch { }

            // The row, break, form type and version values are appended on one line, each followed
            // by a space, ending with a single newline.
            currentEnv += string.Format("[Source Row: {0}] ", activationsArguments.CommonEvent.SourceRow);
            currentEnv += string.Format("[Target Row: {0}] ", activationsArguments.CommonEvent.TargetRow);
            // "Break" is shown as true when BubbleEvent is false, meaning the event has been
            // stopped.
            currentEnv += string.Format("[Break: {0}] ", !activationsArguments.CommonEvent.BubbleEvent);
            currentEnv += string.Format("[Initial FormType: {0}] ", activationsArguments.CommonEvent.FormTypeEx);
            currentEnv += string.Format("[B1UP Version: {0}] ", activationsArguments.AddOnData.AddOnVersion);
            currentEnv += Environment.NewLine;

            return currentEnv;
        }

        #endregion
    }
}
