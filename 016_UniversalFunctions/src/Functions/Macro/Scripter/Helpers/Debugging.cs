namespace UniversalFunctions.Functions.Macro.Scripter.Helpers
{
    using System;
    using System.Threading;

    using UniversalFunctions.Functions.Macro.Scripter.View;

    /// <summary>
    /// Class for debugging.
    /// </summary>
    /// <remarks>The class is active only when debugging is enabled
    /// and logging is always dependent on having a debugger form.</remarks>
    public class Debugging
    {
        /// <summary>
        /// The debugger form.
        /// </summary>
        private readonly DebuggerForm _debuggerForm;

        /// <summary>
        /// Line of current pausing.
        /// </summary>
        public int Line;

        /// <summary>
        /// Initializes a new instance of the <see cref="Debugging"/> class.
        /// </summary>
        /// <param name="debuggerForm">
        /// The Debugger form.
        /// </param>
        public Debugging(DebuggerForm debuggerForm)
        {
            this._debuggerForm = debuggerForm;
        }

        /// <summary>
        /// Pausing the current execution, for debugging purpose.
        /// </summary>
        /// <param name="line">
        /// The current line.
        /// </param>
        public void Pause(int line)
        {
            // With no form there are no breakpoints, so the run never pauses.
            if (this._debuggerForm == null)
            {
                return;
            }

            // The first call after FirstLine is set never stops, even on a breakpoint; every later
            // call checks the breakpoints and step flag.
            if (this._debuggerForm.FirstLine == false)
            {
                if (this._debuggerForm.Breakpoints.Contains(line) || this._debuggerForm.BreakOnStepNext)
                {
                    // Set before the view refresh, so the paused line is the one highlighted.
                    this.Line = line;
                    // Cleared by the form's Continue or Next line button.
                    this._debuggerForm.Pause = true; // Resets in form
                    // Stepping is one-shot: only the next call stops unless Next line is clicked
                    // again.
                    this._debuggerForm.BreakOnStepNext = false;
                    this._debuggerForm.UpdateViewAndVariables();

                    // The worker polls every 100 ms. Stop or closing the form ends the wait by
                    // aborting the thread.
                    while (this._debuggerForm.Pause)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            this._debuggerForm.FirstLine = false;
        }

        /// <summary>
        /// Log to the debugger form.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public void Log(string message)
        {
            // Without a form, log messages are dropped.
            this._debuggerForm?.Log(message);
        }

        /// <summary>
        /// Reset all the debugging.
        /// </summary>
        public void Reset()
        {
            this.Line = 0;
        }
    }
}
