/*
 * Runs a scheduled batch. It executes the configuration's SQL, gives the first column of every
 * returned row to a universal function, and reports the outcome through email callbacks passed in
 * by the caller. Execute fills instance fields with the key count, the success count and the error
 * texts. CreateStats turns the two counts into the HTML statistics block at the start of both the
 * success body and the error body. A missing schedule is reported as an error email, a missing
 * configuration is thrown to the caller, and other failures go to the known-error callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DI;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileExporter;
using UniversalFunctions.Model;


namespace UniversalFunctions.ServerComponent
{
    public class UffeController
    {
        #region Private Properties

        /// <summary>
        /// Holds one text for each failed return value, or one for an exception from the batch
        /// call; a non-empty list selects the error email.
        /// </summary>
        readonly List<string> _errors = new List<string>();
        /// <summary>
        /// _dockeys is the number of keys the SQL returned and _generated is the number of
        /// successful return values; only CreateStats reads them.
        /// </summary>
        int _dockeys = 0;
        int _generated = 0;

        #endregion

        #region Public Methods

        public void Execute(string configurationId, Action<string> createErrorEmail, Action<string> createSuccessEmail, Action<Exception, string> createKnownErrorEmail )
        {
            UniversalFunctionCompanySchedule schedule = UniversalFunctionScheduleController.GetScheduleByConfigurationId(configurationId);

            if (schedule == null)
            {
                createErrorEmail.Invoke(
                    "Could not find a schedule with the id: "
                    + configurationId
                    + " in the company. Did you remove the schedule manually or without the addon running?"
                    );
                return;
            }
            var configuration = UniversalFunctionBatchController.GetConfiguration(schedule.BatchConfiguration);
            if (configuration == null)
            {
                // This throw is outside the try below, so it reaches the caller directly and not
                // through any callback.
                throw new Exception("Could not find a UF batch configuration with id: " + schedule.BatchConfiguration);
            }

            string sqlStm = configuration.Sql;
 
            try
            {
                // An inactive schedule produces no callback at all.
                if (schedule.Active)
                {
                    B1Recordset rs = null;

                    try { rs = new B1Recordset(sqlStm); }
                    catch (Exception ex)
                    {
                        // A SQL failure sends the error email here and leaves rs null, so the rest
                        // of the run is skipped.
                        createErrorEmail.Invoke(string.Format("Could not execute SQL: {0} : {1}", sqlStm, ex.ToString()));
                    }

                    if (rs != null)
                    {
                        if (rs.RecordCount == 0)
                        {
                            createSuccessEmail.Invoke("No data found");
                        }
                        else
                        {
                            try
                            {
                                // Only the first column of each row is used, read as a string, so
                                // the SQL must return the keys in its first column.
                                List<String> results = rs.Rows.Select(row => row[0].GetValueAsString()).ToList();

                                _dockeys = results.Count;

                                var function = new Function();
                                var returnValues = function.ActivateFunctionForBatch(results, configuration.UniversalFunction, configuration.LoggingEnabled);
                                // Example: 10 keys with 7 successful return values give "DocKeys
                                // found: 10" and "Documents generated: 7", plus three entries in
                                // _errors, so the error email carries the statistics followed by
                                // three error lines.
                                _generated = returnValues.Count(x => x.Success);

                                foreach (var returnObj in returnValues.Where(x => !x.Success))
                                {
                                    _errors.Add(returnObj.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                // If the batch call throws, _dockeys already holds the new count
                                // while _generated keeps its earlier value.
                                _errors.Add(string.Format("<b>Could not execute. Error:</b> {0} : {1}", ex.Message, ex.StackTrace));
                            }
                            if (_errors.Count == 0)
                            {
                                createSuccessEmail.Invoke(CreateStats());
                            }
                            else
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append(CreateStats());
                                sb.Append("<br/><b>Error(s):</b><br/>");
                                foreach (string error in _errors)
                                {
                                    sb.AppendFormat("{0}<br/>", error);
                                }
                                createErrorEmail.Invoke(sb.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch also receives exceptions thrown by the email callbacks invoked inside
                // the try.
                string msg = "Error executing UFFE: " + configuration.UniversalFunction + " : " + ex;
                createKnownErrorEmail.Invoke(ex, msg);

                return;
            }
        }
        #endregion

        #region Private Methods

        string CreateStats()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<br/><b>Statistics</b><br/>");
            sb.AppendFormat("DocKeys found: {0}<br/>", _dockeys);
            sb.AppendFormat("Documents generated: {0}<br/><br/>", _generated);

            return sb.ToString();            
        }

        #endregion
    }
}
