/*
 * Sends a run's created emails first, then runs its SQL actions and marks its documents as
 * printed, skipping both for any run whose email failed. Errors from email and SQL are appended to
 * the caller's list. Marking is skipped entirely for custom report types.
 */
using System.Linq;
using System.Collections.Generic;
using B1Print.IXVONIX;
using B1Print.Model;
namespace B1Print.Control.DI
{
    public static class DiBatchExecutionHelper
    {
        public static void SendEmailsAndExecuteSql(DiCreatedEmailController diCreatedEmailController, IEnumerable<MarkAsPrinted> markAsPrinted, List<ExecutionError> errorsDuringBatchRun, PostExecutionResult executionResult, string fromType, ExecutionSource executionSource, EventParameters eventParameters)
        {
            List<KeyValuePair<string, ExecutionError>> executionErrors = diCreatedEmailController.SendEmails(executionResult.CreatedEmails, fromType, executionSource, eventParameters);

            errorsDuringBatchRun.AddRange(executionErrors.Select(executionError => executionError.Value));

            foreach (var sqlAction in executionResult.SqlActions)
            {
                // Email failures come back keyed by RunGuid, so a failed run gets no SQL side
                // effects.
                if (executionErrors.Any(x => x.Key == sqlAction.RunGuid)) continue;
                errorsDuringBatchRun.AddRange(SqlActionHelper.ExecuteSql(sqlAction));
            }

            if (markAsPrinted != null)
            {
                foreach (MarkAsPrinted mark in markAsPrinted)
                {
                    // A null eventParameters counts as non-custom, so marking still happens.
                    if (eventParameters != null && eventParameters.ReportConfiguration.Type.IsCustom) continue;
                    if (executionErrors.Any(x => x.Key == mark.RunGuid)) continue;
                    MarkAsPrintedController.MarkAsPrinted(mark.DocEntry, mark.Table);
                }
            }
        }
    }
}
