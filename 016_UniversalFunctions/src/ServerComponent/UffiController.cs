/*
 * Runs a scheduled file import on the server and reports the outcome through email callbacks
 * supplied by the caller. Execute finds the schedule, loads its batch configuration and, if the
 * schedule is active, runs the import. It then sends one error or success report built from the
 * per-file results, plus an optional in-progress warning. CreateStats and CreateInProgressWarning
 * build the HTML fragments for those reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities.FileHandler.Model;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter;

namespace UniversalFunctions.ServerComponent
{
    public class UffiController
    {
        public void Execute(string configurationId, Action<string> createErrorEmail, Action<string> createSuccessEmail, Action<Exception, string> createKnownErrorEmail)
        {
            var schedule = UniversalFunctionScheduleController.GetScheduleByConfigurationId(configurationId);
            // When no schedule matches, the error callback gets a message naming the ID, and
            // nothing else runs.
            if (schedule != null)
            {
                var batchConfiguration = UniversalFunctionBatchController.GetConfiguration(schedule.BatchConfiguration);
                // This throw sits outside the try below, so a missing batch configuration reaches
                // the caller instead of createKnownErrorEmail.
                if (batchConfiguration == null)
                    throw new Exception("Could not find a UF batch configuration with id: " + schedule.BatchConfiguration);

                try
                {
                    // An inactive schedule sends no email at all.
                    if (schedule.Active)
                    {

                        var importer = new Function();
                        var importResult = importer.ActivateFunctionServer(batchConfiguration.UniversalFunction, batchConfiguration.LoggingEnabled);

                        // With no result entries, the success callback still fires, with the text
                        // "No data found".
                        if (importResult.FileHandlerResultCollection.Count > 0)
                        {
                            // One failed entry turns the whole run into an error report. For
                            // example, 3 entries with 1 failure send stats of 3 found, 2 success
                            // and 1 error, followed by the failing entry.
                            if (importResult.FileHandlerResultCollection.Any(x => x.FileHandlerResultStatus != FileHandlerResultStatus.Success))
                            {
                                var sbError = new StringBuilder();
                                sbError.Append(CreateStats(importResult.FileHandlerResultCollection));
                                sbError.Append("<br/><b>Error(s):</b><br/>");

                                foreach (
                                    var result in
                                        importResult.FileHandlerResultCollection.Where(
                                            x => x.FileHandlerResultStatus != FileHandlerResultStatus.Success))
                                {
                                    // Each failing entry is written through its ToString via
                                    // AppendFormat.
                                    sbError.AppendFormat("{0}<br/><br/>", result);
                                }

                                createErrorEmail(sbError.ToString());
                            }
                            else
                                createSuccessEmail(CreateStats(importResult.FileHandlerResultCollection));
                        }
                        else
                            createSuccessEmail("No data found");

                        // Checked after the report above and independently of it, so one run can
                        // send both a report and this warning, the warning through
                        // createSuccessEmail.
                        if (importResult.InProgressFileExist && schedule.WarningEmail)
                            createSuccessEmail(CreateInProgressWarning(importResult.InProgressFileNames));
                    }
                }
                catch (Exception ex)
                {
                    // Concatenating ex puts its full ToString text, including the type, message
                    // and stack trace, into the message.
                    var message = string.Concat("Error executing UFFI: ", batchConfiguration.UniversalFunction, " : ",
                                                ex);
                    createKnownErrorEmail(ex, message);
                }
            }
            else
                createErrorEmail(string.Format("Could not find a schedule with the id: {0} in the company. Did you remove the schedule manually or without the addon running?", configurationId));
        }

        /// <summary>
        /// All three counts come from the same list: found is the total, and success plus error
        /// always add up to it.
        /// </summary>
        private string CreateStats(List<FileHandlerResultEntry> importResult)
        {
            var sb = new StringBuilder();
            sb.Append("<br/><b>Statistics:</b><br/>");
            sb.AppendFormat("Documents found: {0}<br/>", importResult.Count);
            sb.AppendFormat("Documents sucess: {0}<br/>",
                            importResult.Count(result => result.FileHandlerResultStatus == FileHandlerResultStatus.Success));
            sb.AppendFormat("Documents error: {0}<br/>",
                            importResult.Count(result => result.FileHandlerResultStatus != FileHandlerResultStatus.Success));
            return sb.ToString();
        }

        /// <summary>
        /// Lists each file name on its own line; an empty list yields only the headings.
        /// </summary>
        private string CreateInProgressWarning(List<string> inProgressFileNames)
        {
            var sb = new StringBuilder();
            sb.Append("<br/><b>Files in progress was found during the run.</b><br/>");
            sb.Append("<b>Please check if there are any errors in the Windows Event Viewer.</b><br/>");
            sb.Append("<br/><b>Files found:</b><br/>");
            foreach (var file in inProgressFileNames)
            {
                sb.AppendFormat("{0}<br/><br/>", file);
            }
            return sb.ToString();
        }
    }
}
