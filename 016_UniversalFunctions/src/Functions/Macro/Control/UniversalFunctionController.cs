/*
 * Runs another universal function from inside a macro and passes along the calling activation's
 * add-on data, event and current form. The previous form is not copied, and the function is chosen
 * from the trimmed argument text.
 */
namespace UniversalFunctions.Functions.Macro.Control
{
    using UniversalFunctions.Model;

    public static class UniversalFunctionController
    {
        public static void UniversalFunctionCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            var args = new FunctionActivationArguments(arguments)
            {
                AddOnData = activationsArguments.AddOnData,
                CommonEvent = activationsArguments.CommonEvent,
                CurrentForm = activationsArguments.CurrentForm
            };

            Module.ExecuteUniversalFunction(arguments.Trim(), args);
        }
    }
}
