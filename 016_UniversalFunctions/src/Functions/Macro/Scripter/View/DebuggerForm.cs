namespace UniversalFunctions.Functions.Macro.Scripter.View
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using ScintillaNET;

    using UniversalFunctions.Functions.Macro.Scripter.Control;
    using UniversalFunctions.Functions.Macro.Scripter.Helpers;
    using UniversalFunctions.Model;

    /// <summary>
    /// The debugger form.
    /// </summary>
    public partial class DebuggerForm : Form
    {
        /// <summary>
        /// The activations arguments.
        /// </summary>
        private readonly IFunctionActivationArguments _activationsArguments;

        /// <summary>
        /// The breakpoint margin.
        /// </summary>
        private const int BreakpointMargin = 1;

        /// <summary>
        /// The breakpoint marker.
        /// </summary>
        private const int BreakpointMarker = 3;

        /// <summary>
        /// The root function to use.
        /// </summary>
        private Macro.Scripter.Functions.Root _rootFunction;

        /// <summary>
        /// The script to run.
        /// </summary>
        private string _script;

        /// <summary>
        /// The thead to perform the script on.
        /// </summary>
        private Thread _runThread;

        /// <summary>
        /// The debugging class.
        /// </summary>
        private readonly Debugging _debugging;

        /// <summary>
        /// The <see cref="DateTime"/>.
        /// </summary>
        private DateTime _logDateTime;

        /// <summary>
        /// Value indicating whether the form should close.
        /// </summary>
        private bool _shouldClose;

        /// <summary>
        /// Flag indiciating when a thread should be paused.
        /// </summary>
        public bool Pause { get; set; }

        /// <summary>
        /// Flag indicating if this is the first line performed.
        /// </summary>
        public bool FirstLine = true;

        /// <summary>
        /// A list of all the present break points in the script.
        /// </summary>
        public List<int> Breakpoints;

        /// <summary>
        /// Value indicating whether the script should break on the next script.
        /// </summary>
        public bool BreakOnStepNext;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerForm"/> class.
        /// </summary>
        /// <param name="script"> The script to run. </param>
        /// <param name="activationsArguments"> The activation argument to compile the script with. </param>
        public DebuggerForm(string script, IFunctionActivationArguments activationsArguments)
        {
            this._activationsArguments = activationsArguments;
            this.InitializeComponent();

            this.DebugScript.Text = script;
            this.DebugScript.ReadOnly = true;

            this._debugging = new Debugging(this);

            this.Breakpoints = new List<int>();
            this.Breakpoints.Add(0); // Just to be on the safe side, in really stupid scripts with nothing else than function calls in them

            // Colors
            this.DebugScript.Styles[1].BackColor = Color.White;
            this.DebugScript.Styles[1].ForeColor = Color.Black;

            // Style 2 marks the line the run is paused on (see UpdateScriptView).
            this.DebugScript.Styles[2].BackColor = Color.Maroon;
            this.DebugScript.Styles[2].ForeColor = Color.White;
        }

        /// <summary>
        /// The debugger form load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DebuggerFormLoad(object sender, EventArgs e)
        {
            this.DebugScript.Margins[0].Width = 20;

            var margin = this.DebugScript.Margins[BreakpointMargin];

            margin.Width = 16;
            margin.Sensitive = true;
            margin.Type = MarginType.Symbol;
            margin.Mask = uint.MaxValue; // Show all markers
            margin.Cursor = MarginCursor.Arrow;

            // Markers
            var marker = this.DebugScript.Markers[BreakpointMarker];
            marker.Symbol = MarkerSymbol.Circle;
            marker.SetBackColor(Color.Maroon);
            marker.SetForeColor(Color.Black);

            // On top only until the form is first shown, where DebuggerFormShown clears it, so the
            // window opens in front without staying there.
            this.TopMost = true;

            // The macro starts running as soon as the window loads.
            this.StartDebug();
        }

        /// <summary>
        /// The button continue event.
        /// </summary>
        /// <param name="sender">
        /// The object.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnResume(object sender, EventArgs e)
        {
            // If it's already run once
            if (this._runThread != null && this._runThread.IsAlive)
            {
                // A paused run is only released here and BreakOnStepNext stays as it is, so it
                // runs on to the next breakpoint. A finished or stopped run is started again from
                // the top.
                this.Pause = false;
            }
            else
            {
                this.VariablesView.Enabled = true;

                this.StartDebug();
            }
        }

        /// <summary>
        /// The start debug.
        /// </summary>
        private void StartDebug()
        {
            // Line goes back to 0 so the first view refresh highlights the top line until the
            // worker pauses somewhere.
            this._debugging.Reset();
            this.UpdateButton(true);
            // The text is read here on the UI thread; the worker only reads this copy.
            this._script = this.DebugScript.Text;
            this.LogWindow.Clear();
            this.VariablesView.Clear();

            // A background thread does not keep the process alive after the form is gone.
            this._runThread = new Thread(this.ScriptWorkerDoWork) { IsBackground = true };
            this._runThread.Start();

            this.UpdateViewAndVariables();
        }

        /// <summary>
        /// Update tha view and variables.
        /// </summary>
        public void UpdateViewAndVariables()
        {
            if (!this.InvokeRequired)
            {
                this.UpdateScriptView();
                this.UpdateVariables();
            }
            else
            {
                this.Invoke((MethodInvoker)delegate
                {
                    this.UpdateScriptView();
                    this.UpdateVariables();
                });
            }
        }

        /// <summary>
        /// Update the buttons.
        /// </summary>
        /// <param name="start">
        /// The start.
        /// </param>
        private void UpdateButton(bool start)
        {
            if (start)
            {
                // Start is left as it is on a new run; Stop disables all three buttons.
                this.UpdateButtonStatus(this.BtnStop, true);
                this.UpdateButtonStatus(this.BtnContinue, true);
            }
            else
            {
                this.UpdateButtonStatus(this.BtnStart, false);
                this.UpdateButtonStatus(this.BtnStop, false);
                this.UpdateButtonStatus(this.BtnContinue, false);
            }
        }

        /// <summary>
        /// Delegate updating the toolstrips
        /// </summary>
        /// <param name="button">The button to update</param>
        /// <param name="enabled"> The enabled state.</param>
        private delegate void DelegateUpdateToolstrip(ToolStripButton button, bool enabled);

        /// <summary>
        /// Update the button status.
        /// </summary>
        /// <param name="button">
        /// The <see cref="ToolStripButton"/> to update the status on.
        /// </param>
        /// <param name="enabled">
        /// The enabled.
        /// </param>
        private void UpdateButtonStatus(ToolStripButton button, bool enabled)
        {
            // Any exception from the update is swallowed, so a button change never ends the
            // caller, including the worker thread.
            try
            {
                if (this.toolStrip1.InvokeRequired)
                {
                    this.toolStrip1.Invoke(new DelegateUpdateToolstrip(this.UpdateButtonStatus), button, enabled);
                }
                else
                {
                    button.Enabled = enabled;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The delegate clear textbox.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        private delegate void DelegateClearTextbox(RichTextBox item);

        /// <summary>
        /// The clear textbox status.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        private void ClearTextboxStatus(RichTextBox item)
        {
            // Invoke waits, so the box is empty when this returns on either thread.
            if (item.InvokeRequired)
            {
                item.Invoke(new DelegateClearTextbox(this.ClearTextboxStatus), item);
            }
            else
            {
                item.Clear();
            }
        }

        /// <summary>
        /// The button stop click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnStopClick(object sender, EventArgs e)
        {
            this.Stop();
        }

        /// <summary>
        /// Stop the script debugger.
        /// </summary>
        private void Stop()
        {
            this.Log("Macro completed. Please close the debug window to continue working in SAP!");
            this.UpdateButton(false);
            this.ClearTextboxStatus(this.VariablesView);
            this._rootFunction = null;

            // When Stop runs at the end of ScriptWorkerDoWork, it is on the worker itself, and
            // Abort ends that thread. From the Stop button it aborts the worker, even one blocked
            // in Debugging.Pause.
            if (this._runThread != null)
            {
                var thread = this._runThread;
                this._runThread = null;
                thread.Abort();
            }
        }

        /// <summary>
        /// The button continue click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BtnContinueClick(object sender, EventArgs e)
        {
            // Release the pause and make the next Debugging.Pause call stop, breakpoint or not.
            this.Pause = false;
            this.BreakOnStepNext = true;
            this.UpdateUi();
        }

        /// <summary>
        /// Updates the script thread.
        /// </summary>
        private void UpdateUi()
        {
            // Message pump on the UI thread until the worker pauses again, the form closes or Stop
            // clears _runThread. DoEvents keeps the form and the worker's BeginInvoke log calls
            // running meanwhile.
            while (!this._shouldClose // If we are not shutting down
                   && !this.Pause // If the script is not paused
                   && this._runThread != null) // If the script is still running
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }

            // _runThread is null once Stop ran, so there is no paused line to show.
            if (this._runThread != null)
            {
                // Updates the script and variables
                this.UpdateScriptView();
                this.UpdateVariables();
            }
        }

        /// <summary>
        /// The script worker do work.
        /// </summary>
        private void ScriptWorkerDoWork()
        {
            try
            {
                // The user text is wrapped in one SCRIPT/BEGIN … END block with \r line breaks, so
                // the parser always gets a single script root.
                var fullScript = "SCRIPT\rBEGIN\r" + this._script + "\rEND";

                // The same Unicode encoding is used to write and to read the stream, so the text
                // comes back unchanged.
                var str = new MemoryStream(Encoding.Unicode.GetBytes(fullScript));
                var sr = new StreamReader(str, Encoding.Unicode);

                this.Log("Starting parser");

                var parser = new ScriptParser(sr, this._activationsArguments, this._debugging, Function.ActivateMacro);
                var node = parser.StartParsing();
                sr.Close();

                // If parsing fails, nothing runs and Stop follows below.
                if (parser.Sucess)
                {
                    this._rootFunction = LoadClasses.CreateClassFromNode(node);
                    this.Log("Parsing done, macro ready to run");
                    try
                    {
                        // Errors thrown while the macro runs are logged here. Errors from parsing
                        // or building the class tree fall to the outer catch.
                        this._rootFunction.DoWork();
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (Exception ex)
                    {
                        this.Log("Exception in macro: " + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log("Could not compile the macro, please check your macro for errors");
                this.Log(ex.Message);
            }

            // Reached on every path, so buttons and stores are reset after success, macro error or
            // compile error.
            this.Stop();
        }

        /// <summary>
        /// The update script view.
        /// </summary>
        private void UpdateScriptView()
        {
            // Reset the old marker
            foreach (var oldLines in this.DebugScript.Lines)
            {
                // Marker 0 is the current-line marker. It is taken off every line first so only
                // one line carries it.
                oldLines.MarkerDelete(0);
            }

            // _debugging.Line is a zero-based editor line index set by the worker in
            // Debugging.Pause.
            var lineCur = this.DebugScript.Lines[this._debugging.Line];
            lineCur.MarkerAdd(0);

            // Reset the styling
            this.DebugScript.StartStyling(0);
            this.DebugScript.SetStyling(this.DebugScript.TextLength, 1);

            this.DebugScript.StartStyling(lineCur.Position); // highlight the line
            this.DebugScript.SetStyling(lineCur.Length, 2);
        }

        /// <summary>
        /// The update variables.
        /// </summary>
        private void UpdateVariables()
        {
            this.ClearTextboxStatus(this.VariablesView);

            // Each store's value is evaluated here; a store whose value throws is left out of the
            // list.
            foreach (var def in DataStore.GetDefinitions)
            {
                try
                {
                    // Shown as "@STORE1 = 42" for a definition named STORE1 holding 42.
                    this.VariablesView.AppendText($"@{def.Name} = {def.Expression.GetValue()}{Environment.NewLine}");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Write to log
        /// </summary>
        /// <param name="message">Message to append</param>
        public void Log(string message)
        {
            try
            {
                if (!this.LogWindow.InvokeRequired)
                {
                    // To avoid memory buildup we remove the text-content when it has 
                    // reached a size that can cause performance problems
                    if (this.LogWindow.TextLength > this.LogWindow.MaxLength)
                    {
                        // Clearing drops all earlier lines at once.
                        this.LogWindow.Clear();
                    }
                   
                    // Keep track of the last time we logged to display the time on each row
                    this._logDateTime = DateTime.Now;
                    message = string.Format("{0:00}:{1:00}:{2:00}  {3}{4}",
                            this._logDateTime.Hour, this._logDateTime.Minute, this._logDateTime.Second, message,
                            Environment.NewLine);

                    this.LogWindow.AppendText(message);
                    this.LogWindow.ScrollToCaret();
                }
                else
                {
                    // BeginInvoke does not wait, so the worker keeps running. The line is appended
                    // later on the UI thread in the order posted.
                    this.BeginInvoke(new WriteDelegate(this.Log), message);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The delegate write.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        private delegate void WriteDelegate(string message);

        /// <summary>
        /// The debugger form form closing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DebuggerFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // _shouldClose ends the UpdateUi wait loop; the abort ends a worker that may be
            // blocked in Debugging.Pause.
            this._shouldClose = true;
            this._runThread?.Abort();
        }

        /// <summary>
        /// The debugger form shown.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DebuggerFormShown(object sender, EventArgs e)
        {
            this.TopMost = false;
        }

        /// <summary>
        /// The debug script margin click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DebugScript_MarginClick(object sender, MarginClickEventArgs e)
        {
            if (e.Margin == BreakpointMargin) // We want margin 1
            {
                // Map the click position to the editor line it falls on.
                var line = this.DebugScript.Lines[this.DebugScript.LineFromPosition(e.Position)];
                var text = line.Text;

                // We can't add a breakpoint on BEGIN/END
                if (text.ToUpperInvariant().StartsWith("BEGIN") || text.ToUpperInvariant().StartsWith("END"))
                {
                    return;
                }

                // MarkerGet returns a bitmask with bit n set for marker n, so this tests marker 3
                // and toggles it.
                if ((line.MarkerGet() & (1 << BreakpointMarker)) > 0)
                {
                    line.MarkerDelete(BreakpointMarker);
                }
                else
                {
                    line.MarkerAdd(BreakpointMarker);
                }

                // Generate the new breakpoints
                var lineNumber = 0;
                var breakpoints = new List<int>();
                foreach (var newLine in this.DebugScript.Lines)
                {
                    if ((newLine.MarkerGet() & (1 << BreakpointMarker)) > 0)
                    {
                        breakpoints.Add(lineNumber);
                    }

                    lineNumber++;
                }

                // Save it for later use
                this.Breakpoints = breakpoints;
            }
        }
    }
}
