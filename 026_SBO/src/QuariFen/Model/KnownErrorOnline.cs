/*
 * Builds a known error wholly from constructor arguments, so match strings, stack-trace strings,
 * text, sources, type and action are all chosen by the caller instead of a fixed subclass.
 */
#region using directives

using System.Collections.Generic;
using SBO.Businesslogic;

#endregion

namespace SBO.QuariFen.Model
{
    internal class KnownErrorOnline : KnownError
    {
        /// <summary>
        /// URL or command handed to ExternalLauncher; null or empty means there is nothing to
        /// launch.
        /// </summary>
        private readonly string _solutionAction;

        public KnownErrorOnline(List<string> errorsToLookFor, List<string> stackTracesToLookFor, string textToDisplay, List<ErrorSource> errorSourcesToReactTo, KnownErrorType type, string solutionAction)
        {
            ErrorToLookFor = errorsToLookFor;
            StackTraceToLookFor = stackTracesToLookFor;
            TextToDisplay = textToDisplay;
            ErrorSourcesToReactTo = errorSourcesToReactTo;
            Type = type;
            _solutionAction = solutionAction;
        }

        public override bool SolutionAction()
        {
            // With no action given nothing is launched, yet the method still returns true.
            if (!string.IsNullOrEmpty(_solutionAction))
            {
                ExternalLauncher.Run(_solutionAction);
            }

            return true; //Return the action went OK, and the addon should check if now working.
        }
    }
}
