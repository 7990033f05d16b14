/*
 * Stops the current event from continuing by setting its BubbleEvent flag to false.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class BlockController
    {
        public static void BlockCommand(IFunctionActivationArguments activationsArguments)
        {
            activationsArguments.CommonEvent.BubbleEvent = false;
        }
    }
}
