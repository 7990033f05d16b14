/*
 * Lists the business-partner letters of a dunning wizard run and prints them through the DI report
 * execution controller. GetDunningWizardLines reads one line per partner and letter.
 * ExecuteBatchAction hands all lines to a background worker, which runs each line as a batch
 * report and sends the created emails in one pass. On an error-free run the worker also writes the
 * report event into the wizard's status field. ExecuteAction instead runs only the first line on
 * the calling thread and returns its result. GetWizardId finds the wizard behind a form, and the
 * two status methods read and write its header row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using B1Print.Model;
using B1Print.View;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1Print.Control
{
    public class DunningWizardController
    {
        public const string DunningWizardObjectType = "BOY_DUN";

        // Special snippets for use in SQLs for Print source queries
        public const string SpecialWizardIdKeyword = "$[BOY_DUNNING_WIZARDID]";
        public const string SpecialBpCodeKeyword = "$[BOY_DUNNING_CARDCODE]";
        public const string SpecialLetterNumKeyword = "$[BOY_DUNNING_LETTERNUM]";

        /// <summary>
        /// Returns one DunningWizardLine per partner, letter number and letter level of the given
        /// wizard, ordered by card code. GROUP BY collapses the several DWZ2 rows of one letter
        /// into one, and only rows with ChckLine 'N' are read. A non-null selectedLineData narrows
        /// the result to that partner's single letter.
        /// </summary>
        public static List<DunningWizardLine> GetDunningWizardLines(int wizardId, View.SelectedLineData selectedLineData)
        {
            string whereSnippet = string.Empty;

            if (selectedLineData != null)
            {
                whereSnippet = " AND T0.CardCode='" + Elderix.Utilities.StringHelper.PrepareAsSqlValue(selectedLineData.CardCode) + "' AND T0.LetterNum = " + selectedLineData.LetterNum + " ";
            }

            var sql = new StringBuilder();
            sql.AppendFormat(@"SELECT", string.Empty);
            sql.AppendFormat(@" T0.LetterNum,");
            sql.AppendFormat(@" T0.LetterLvl,");
            sql.AppendFormat(@" T0.CardCode,");
            sql.AppendFormat(@" T2.WizardName,");
            sql.AppendFormat(@" T1.LangCode,");
            sql.AppendFormat(@" T2.CreateDate,");
            sql.AppendFormat(@" T2.ToDueDate");
            sql.AppendFormat(@" FROM {0} T0", "DWZ2");
            sql.AppendFormat(@" JOIN {0} T1 ON T0.CardCode = T1.CardCode", "OCRD");
            sql.AppendFormat(@" JOIN {0} T2 ON T0.WizardId = T2.WizardId", "ODWZ");
            sql.AppendFormat(@" WHERE T0.WizardId='{0}' AND T0.ChckLine='N' {1}", wizardId, whereSnippet);
            sql.AppendFormat(@" GROUP BY T0.WizardId, T2.WizardName, T2.CreateDate, T2.ToDueDate, T0.CardCode, T1.LangCode, T0.LetterNum, T0.LetterLvl");
            sql.AppendFormat(@" ORDER BY T0.CardCode");

            var dunningWizardLines = new List<DunningWizardLine>();

            // Each row combines the wizard header (name, create date, due-date limit) with the
            // partner's language code, mapped by column name.
            using (var rw = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString()))
            {
                foreach (var row in rw.Rows)
                {
                    var wizardName = row.GetValueAsString("WizardName");

                    dunningWizardLines.Add(new DunningWizardLine(wizardId, wizardName, row.GetValueAsString("CardCode"), 
                        row.GetValueAsInteger("LetterNum"), row.GetValueAsString("LetterLvl"), 
                        row.GetValueAsInteger("LangCode"), row.GetValueAsDateTime("CreateDate"), row.GetValueAsDateTime("ToDueDate")));
                }
            }

            return dunningWizardLines;
        }

        /// <summary>
        /// Returns as soon as the thread starts, so results, errors and the status update are all
        /// handled by WorkerClass.Generate on that thread. Each line is wrapped as OCRD print data
        /// keyed by card code and language.
        /// </summary>
        public static void ExecuteBatchAction(SBO.UI.B1Form eventForm, int wizardId, List<DunningWizardLine> dunningWizardLines, ReportEvent eReportEvent)
        {
            var selectedLines = new List<ExternalFormPrintingData>();
            foreach (var line in dunningWizardLines)
            {
                selectedLines.Add(new ExternalFormPrintingData(ExternalPrintSource.DunningWizard, "OCRD", line.CardCode, line.LangCode, 
                    new DunningWizardData(line.WizardId, line.WizardName, line.LetterNum, line.LetterLevel, line.DueDate, line.ToDueDate)));
            }

            var thread = new Thread(new WorkerClass(eventForm, wizardId, selectedLines, eReportEvent).Generate);
            thread.Start();
        }

        /// <summary>
        /// Uses only the first line and returns null for an empty list. Unlike the batch path, it
        /// runs on the calling thread, may use an overriding configuration and never touches the
        /// wizard status.
        /// </summary>
        public static ExecutionResult ExecuteAction(SBO.UI.B1Form eventForm, List<DunningWizardLine> dunningWizardLines, Model.ReportEvent eReportEvent, Model.ReportConfiguration overriddenConfigurationToUse)
        {
            var diReportExecutionController = new Control.DI.DiReportExecutionController();
            diReportExecutionController.Notify += Module.ShowNotificationFromExecution;

            var dunningWizardLine = dunningWizardLines.FirstOrDefault();
            if (dunningWizardLine != null)
            {
                var data = new ExternalFormPrintingData(ExternalPrintSource.DunningWizard, "OCRD", dunningWizardLine.CardCode, dunningWizardLine.LangCode, 
                    new DunningWizardData(dunningWizardLine.WizardId, dunningWizardLine.WizardName, dunningWizardLine.LetterNum, dunningWizardLine.LetterLevel, dunningWizardLine.DueDate, dunningWizardLine.ToDueDate));

                return diReportExecutionController.ReactToNoneBatchRun(eventForm.TypeEx, eReportEvent, data, overriddenConfigurationToUse, ExecutionSource.Window);
            }

            return null;
        }
       
        /// <summary>
        /// Holds everything the background thread needs. The form type is read in the constructor,
        /// on the calling thread.
        /// </summary>
        private class WorkerClass
        {
            private readonly string _eventFormType;
            private readonly SBO.UI.B1Form _eventForm;
            private readonly int _wizardId;
            private readonly List<Model.ExternalFormPrintingData> _selectedLines;
            private readonly Model.ReportEvent _reportEvent;

            public WorkerClass(SBO.UI.B1Form eventForm, int wizardId, List<Model.ExternalFormPrintingData> selectedLines, Model.ReportEvent reportEvent)
            {
                _eventFormType = eventForm.TypeEx;
                _eventForm = eventForm;
                _wizardId = wizardId;
                _selectedLines = selectedLines;
                _reportEvent = reportEvent;
            }

            /// <summary>
            /// The inner finally makes BatchEnd run even when a line throws, so the batch progress
            /// is always closed. The wizard status is updated only when no line or email produced
            /// an error and no exception escaped. Otherwise the collected errors are shown, or the
            /// exception was already reported on its own.
            /// </summary>
            public void Generate()
            {
                var errorList = new List<Model.ExecutionError>();

                var hasB1Exception = false;
                try
                {
                    var diReportExecutionController = new Control.DI.DiReportExecutionController();
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;

                    try
                    {
                        diReportExecutionController.BatchBegin(_selectedLines.Count);

                        var combinedPostExecutionResult = new Model.PostExecutionResult();

                        foreach (var selectedLine in _selectedLines)
                        {
                            // Each line gets a fresh token and its own PostExecutionResult, so one
                            // line's results cannot mix with another's before the merge.
                            var executionToken = Guid.NewGuid().ToString();

                            var postExecutionResult = new Model.PostExecutionResult();

                            var executionResult = diReportExecutionController.ReactToEventBatchRun(
                                _eventFormType, _reportEvent, selectedLine, postExecutionResult,  
                                executionToken, Model.ExecutionSource.Window);

                            // Emails of executed lines are gathered for a single send after the
                            // loop. EventParameters keeps only the value from the last executed
                            // line.
                            if (executionResult.Executed)
                            {
                                combinedPostExecutionResult.CreatedEmails.AddRange(postExecutionResult.CreatedEmails);
                                combinedPostExecutionResult.EventParameters = postExecutionResult.EventParameters;
                            }

                            foreach (var executionError in executionResult.Errors)
                            {
                                // Each error is prefixed with its document number so the combined
                                // list shows which line it came from, e.g. "<Document>: 17 -
                                // <message>".
                                executionError.Description = SboTranslation.Document + ": " + selectedLine.DocumentData.DocNum + " - " + executionError.Description;

                                errorList.Add(executionError);
                            }

                            // Every line is counted, executed or not, so the counter reaches the
                            // total given to BatchBegin.
                            diReportExecutionController.BatchIncrementCounter(1);
                        }

                        var diCreatedEmailController = new Control.DI.DiCreatedEmailController();
                        diCreatedEmailController.Notify += Module.ShowNotificationFromExecution;

                        var retval = diCreatedEmailController.SendEmails(combinedPostExecutionResult.CreatedEmails, _eventForm.TypeEx, Model.ExecutionSource.Window,
                            combinedPostExecutionResult.EventParameters);

                        // Email errors join the same list, so a failed send also blocks the status
                        // update in the finally below.
                        errorList.AddRange(retval.Select(executionError => executionError.Value));

                        SBO.UI.Notification.StatusbarSuccess(LRF.Translation.PrintingComplete);
                    }
                    finally
                    {
                        diReportExecutionController.BatchEnd();
                    }
                }
                catch (Exception ex)
                {
                    hasB1Exception = true;
                    Addon.ShowError(ex);
                }
                finally
                {
                    if (errorList.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(errorList);
                    }
                    else if (!hasB1Exception)
                    {
                        UpdateWizardStatus(_wizardId, _reportEvent);
                    }
                }
            }

        }

        public static int GetWizardId(SBO.UI.B1Form eventForm)
        {
            // Reads the wizard name and create date from the form's items "21" and "22" and
            // matches them against ODWZ. The date is compared as yyyyMMdd, so only the day counts.
            var wizardName = eventForm.EditTexts["21"].GetDataSourceValueAsString();
            var createDate = eventForm.EditTexts["22"].GetDataSourceValueAsDateTime();
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(string.Format("SELECT WizardId FROM {0} WHERE WizardName='{1}' AND CreateDate = '{2}'",
                    "ODWZ", Elderix.Utilities.StringHelper.PrepareAsSqlValue(wizardName), createDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture)));
        }

        public static string GetStatusFromWizardByWizardId(int wizardId)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT Status FROM {0} WHERE WizardId='{1}'",
                    "ODWZ", wizardId));
        }

        public static void UpdateWizardStatus(int wizardId, ReportEvent eReportEvent)
        {
            // The enum's integer value is what gets stored in U_BOY_85_DSTATUS, so renumbering
            // ReportEvent changes what stored statuses mean.
            var eventInteger = Convert.ToInt32(eReportEvent);

            //Update custom field with status
            DataLayer.ExecuteCommand(string.Format("UPDATE {0} SET U_{1} = {2} WHERE WizardId = {3}", "ODWZ",
                "BOY_85_DSTATUS", eventInteger, wizardId));
        }
    }
}
