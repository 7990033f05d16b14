/*
 * Runs a macro script for a function activation, either directly or under a debugger window.
 * ExecuteScript turns every newline into a carriage return and drops the debugger request under
 * browser access. RunScriptDirectly wraps the text in SCRIPT, BEGIN and END lines, parses it with
 * ScriptParser, builds the runnable Root through LoadClasses and calls DoWork, reporting failures
 * on the status bar instead of throwing. The debugger path keeps a background thread removing
 * timer messages while the modal DebuggerForm is open.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using SBO.Enviroment;
using SBO.UI;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Functions;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.View;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter
{
    internal class Scripter
    {
        #region Public Methods

        public void ExecuteScript(IFunctionActivationArguments activationsArguments, string script, bool openDebugger)
        {
            // Under browser access the debugger request is ignored and the script always runs
            // directly.
            if (SBO.QuariFen.Addon.IsBrowserAccess())
            {
                openDebugger = false;
            }

            if (openDebugger)
            {
                // Each "\n" becomes "\r", so a "\r\n" line ending turns into "\r\r".
                OpenDebuggerAndPumpMessages(activationsArguments, script.Replace("\n", "\r"));
            }
            else
            {
                RunScriptDirectly(activationsArguments, script.Replace("\n", "\r"));
            }
        }

        #endregion

        #region Private Methods

        private static void RunScriptDirectly(IFunctionActivationArguments activationsArguments, string script)
        {
            try
            {
                var wrappedScript = "SCRIPT\rBEGIN\r" + script + "\rEND";

                // The same UTF-16 encoding writes and reads the bytes, so the reader returns the
                // wrapped text unchanged.
                var br = new StreamReader(new MemoryStream(Encoding.Unicode.GetBytes(wrappedScript)), Encoding.Unicode);
                var p = new ScriptParser(br, activationsArguments, new Debugging(null), Function.ActivateMacro);
                NodeRoot sNode = p.StartParsing();
                br.Close();
                if (p.Sucess)
                {
                    Root r = LoadClasses.CreateClassFromNode(sNode);
                    try
                    {
                        // Runtime exceptions from the tree, such as an operator rejecting text or
                        // a zero divisor, are shown together with the macro code.
                        r.DoWork();
                    }
                    catch (Exception e)
                    {
                        Notification.StatusbarError(string.Format("Macro error in {0}: {1}", activationsArguments.Code, e));
                    }
                }
                else
                {
                    Notification.StatusbarError(string.Format("Error compiling macro {0}", activationsArguments.Code));
                }
            }
            catch (Exception e)
            {
                // Covers failures while reading, parsing or building the classes, reported with
                // the exception text.
                Notification.StatusbarError(string.Format("Error compiling macro {0}: {1}", activationsArguments.Code, e));
            }
        }

        private static void OpenDebuggerAndPumpMessages(IFunctionActivationArguments activationsArguments, string script)
        {
            Module.MacroDebugSessionsStarted++;

            // Captured by the pump thread's lambda and set only after the dialog closes; the loop
            // checks it every 100 ms.
            bool messagePumpTaskExit = false;
            var messagePumpTask = new Thread(() =>
            {
                while (!messagePumpTaskExit)
                {
                    // On versions that support it, pending timer messages are removed from the SBO
                    // application while the debugger dialog blocks this thread.
                    if(SboVersion.IsApplicationRemoveWindowsMessageSupported())
                    {
                        ((SAPbouiCOM.IApplication)Connection.SboApplication).RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
                    }
                    Thread.Sleep(100);
                }
            });
            messagePumpTask.SetApartmentState(ApartmentState.STA);
            messagePumpTask.Start();

            var dialog = new DebuggerForm(script, activationsArguments) {TopMost = true};
            // ShowDialog blocks until the debugger closes. The pump thread is then signalled but
            // not joined, so it can make one more pass after this method returns.
            dialog.ShowDialog();

            messagePumpTaskExit = true;
        }

        #endregion
    }
}
