/*
 * Runs the universal functions attached to a line-loop action for one row. It builds fresh
 * activation arguments from the caller's, sets the event's source and target row, and copies the
 * resulting forms and form stack back so the next row sees them. The FirstPassMade flag makes the
 * first call run the next-function step twice and every later call run it once.
 */
namespace UniversalFunctions.Functions.LineLoop.Control
{
    using UniversalFunctions.Model;

    public static class ActionUniversalFunctionHandler
    {
        public static void ExecuteUniversalFunctions(IFunctionActivationArguments activationsArguments, int sourceRowCounter, int targetRowCounter, ConfigurationLineLoopAction lineLoopAction, ConfigurationLineLoop configurationLineLoop)
        {
            // The flag lives on the action's function list, so it stays set for every later row
            // that uses the same action object.
            if (!lineLoopAction.UniversalFunctions.FirstPassMade)
            {
                ExecuteNextUniversalFunction(activationsArguments, sourceRowCounter, targetRowCounter, lineLoopAction, configurationLineLoop);
                lineLoopAction.UniversalFunctions.FirstPassMade = true;
            }
            
            ExecuteNextUniversalFunction(activationsArguments, sourceRowCounter, targetRowCounter, lineLoopAction, configurationLineLoop);
        }

        private static void ExecuteNextUniversalFunction(IFunctionActivationArguments activationsArguments, int sourceRowCounter, int targetRowCounter, ConfigurationLineLoopAction lineLoopAction, ConfigurationLineLoop configurationLineLoop)
        {
            // An empty name means there is nothing to run, and the caller's arguments are then
            // left untouched.
            if (lineLoopAction.UniversalFunctions.GetNextUniversalFunctionToExecute() != string.Empty)
            {
                var args = new FunctionActivationArguments(lineLoopAction.UniversalFunctions.GetNextUniversalFunctionToExecute())
                    {
                        AddOnData = activationsArguments.AddOnData, 
                        CommonEvent = activationsArguments.CommonEvent, 
                        PreviousForm = activationsArguments.PreviousForm, 
                        CurrentForm = activationsArguments.CurrentForm,
                        FormStack = activationsArguments.FormStack
                    };

                // With no previous form, or when it is the current one, both rows point at the
                // source row. Otherwise the target row is the count of executed lines: in a matrix
                // loop, source row 7 that is the third executed line gives SourceRow 7 and
                // TargetRow 3.
                if ((args.PreviousForm == null) || (args.PreviousForm.UniqueID == args.CurrentForm.UniqueID))
                {
                    args.CommonEvent.SourceRow = sourceRowCounter;
                    args.CommonEvent.TargetRow = sourceRowCounter;
                }
                else
                {
                    args.CommonEvent.SourceRow = sourceRowCounter;
                    args.CommonEvent.TargetRow = targetRowCounter;
                }

                Module.ExecuteUniversalFunction(args.Code, args);

                // Written back so that the loop's GetFormToUse and LineLoopFreeze steps follow any
                // forms this function replaced.
                activationsArguments.PreviousForm = args.PreviousForm;
                activationsArguments.CurrentForm = args.CurrentForm;
                activationsArguments.FormStack = args.FormStack;
            }
        }
    }
}
