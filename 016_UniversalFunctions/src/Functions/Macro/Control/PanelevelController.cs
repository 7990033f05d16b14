/*
 * Sets the current form's pane level to the trimmed argument parsed as an integer; non-numeric
 * text throws.
 */
using System;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class PanelevelController
    {
        public static void PanelevelCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            activationsArguments.CurrentForm.PaneLevel = Convert.ToInt32(arguments.Trim());
        }
    }
}
