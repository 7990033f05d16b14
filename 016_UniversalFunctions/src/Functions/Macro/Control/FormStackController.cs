/*
 * Steps a macro back one form: the previous form becomes current, and the next form popped from
 * the stack becomes previous; with an empty stack, previous is left as it was.
 */
using SBO.Logging;
using SBO.UI;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class FormStackController
    {
        public static void PopFormStack(IFunctionActivationArguments activationsArguments)
        {
            if (activationsArguments.PreviousForm != null)
            {
                activationsArguments.CurrentForm = activationsArguments.PreviousForm;
            }

            if (activationsArguments.FormStack.Count > 0)
            {
                activationsArguments.PreviousForm = activationsArguments.FormStack.Pop();
            }
        }
    }
}
