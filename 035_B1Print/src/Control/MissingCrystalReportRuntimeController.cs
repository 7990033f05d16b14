/*
 * Recognises report failures caused by a missing Crystal Reports runtime and, with the user's
 * consent, opens an external page.
 */
using System;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.UI;

namespace B1Print.Control
{
    public static class MissingCrystalReportRuntimeController
    {       
        public static bool ErrorIsRegardingMissingCrystalRuntime(ExecutionSource executionSource, Exception ex)
        {
            // Returns true for any matching window run, even if the user declines the prompt.
            // Other sources always return false.
            if (executionSource == ExecutionSource.Window && ex.Message.ToUpperInvariant().Contains("CRYSTALDECISIONS"))
            {
                if (Notification.Prompt(LRF.Translation.CrystalReportErrorMissingRuntime))
                {
                    ExternalLauncher.Run("http://www.elderix-it.com/sbo");
                }

                return true;
            }

            return false;
        }
    }
}
