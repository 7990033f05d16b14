/*
 * Runs one scheduled B1 Print & Delivery job on the server. Execute loads the schedule by id and
 * checks that a matching report configuration exists. It then turns the schedule's mass delivery
 * into a list of ExternalFormPrintingData and hands that list to WorkerClass. The list comes
 * either from the mass delivery's custom SQL, read row by row, or from SQL that
 * MassDeliveryHelperController generates in the HANA or non-HANA dialect. WorkerClass runs every
 * item through one DiReportExecutionController batch, sends the collected emails and SQL actions,
 * and reports through the caller's callbacks with statistics counted from controller events.
 */
using B1Print.Control;
using B1Print.Control.DI;
using B1Print.Model;
using Shared.Function.InputVars.Controller;
using SBO;
using SBO.DataAccess;
using SBO.DI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace B1Print.ServerComponent
{
    public class B1PrintAndDeliveryExecuter
	{
        /// <summary>
        /// The callbacks are the only way results leave this class. A missing schedule uses
        /// createErrorEmail and an empty result uses createSuccessEmail; the other callbacks go to
        /// WorkerClass.Generer. Exceptions thrown by the configuration checks below are not caught
        /// here and reach the caller.
        /// </summary>
        public void Execute(string configurationId, 
            Action<string> createSuccessEmail, 
            Action<string> createErrorEmail, 
            Action<Exception, string> createKnownErrorEmail, 
            Action<IEnumerable<ExecutionError>, StringBuilder, string> createErrorEmailFromExecutionErrors)
		{
			var schedule = CompanyScheduleController.GetSchedule(configurationId);
            if (schedule == null)
            {
                // A missing schedule is reported by email rather than thrown, and nothing else
                // runs.
                createErrorEmail(string.Format("Could not find a schedule with the id: {0} in the company. Did you remove the schedule manually or without the addon running?", configurationId));
                return;
            }

            // An inactive schedule ends the run silently, and no email of any kind is produced.
            if (!schedule.Active)
            {
                //If not active, do nothing
                return;
            }

		    var selectedConfiguration = MassDeliveryController.GetConfiguration(schedule.MassDelivery);
		    // Both branches only check that a usable report configuration exists; the one actually
		    // used is chosen later. For type "00000036", a custom report configuration must exist
		    // whose mass delivery code equals the selected configuration's code. For any other
		    // type, one must exist for the form type mapped from the configuration type.
		    if (selectedConfiguration.ConfigurationType == "00000036")
		    {
		        var reportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();
		        var anyConfiguration = reportConfigurations.Any(x => x.Type.CustomMassDelivery.Code == selectedConfiguration.Code);
		        if (!anyConfiguration)
		        {
                    throw new Exception("There is no active B1 Print & Delivery report configuration for this type please create a configuration");
                }
            }
		    else
		    {
                var reportConfigAndId = ReportConfigurationController.HasConfiguration(MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType));
                if (!reportConfigAndId)
                {
                    throw new Exception("There is no active B1 Print & Delivery report configuration for this type please create a configuration");
                }
		    }

            //Get the report configuration selected
            ReportConfiguration reportConfiguration = null;
            // An empty schedule value leaves reportConfiguration null; otherwise the code takes
            // the entry whose key, as a string, equals the stored value.
            if (!string.IsNullOrEmpty(schedule.ReportConfiguration))
            {
                reportConfiguration = ReportConfigurationController.GetConfigurations().FirstOrDefault(x => x.Key.ToString() == schedule.ReportConfiguration).Value;
            }

			// Get the mass delivery selected and execute it
            var param = new ExecuteMassDeliveryParams(schedule.ReportEvent, reportConfiguration, false, false, schedule.MassDelivery, schedule.IncludeDocumentsAlreadyHandled, schedule.IncludeDocumentsAlreadyPrinted, schedule.InternalNumberFrom, schedule.InternalNumberTo, schedule.OpenOnly, schedule.ExcludeCanceled, schedule.PostingdateFrom, schedule.PostingdateTo, schedule.BpFrom, schedule.BpTo, schedule.BpGroup, schedule.BpProperties, schedule.BpPropertiesIgnore, schedule.BpPropertiesAndOr, schedule.BpIncludeBpsWithZeroBalance);

            // Exactly one of the two branches below fills this list, and its count decides whether
            // the worker runs at all.
            var externalPrintingDatate = new List<ExternalFormPrintingData>();

            if (selectedConfiguration.ConfigurationType == "00000036")
            {
                var customReportConfigurations = ReportConfigurationController.GetCustomReportConfigurations();
                var customReportConfiguration = customReportConfigurations.FirstOrDefault(x => x.Type.CustomMassDelivery.Code == selectedConfiguration.Code);

                // In the custom branch the schedule's own report configuration is dropped. Both
                // the parameters and the local variable passed to WorkerClass are replaced by the
                // custom configuration linked to this mass delivery code, which the check above
                // requires to exist.
                param.ReportConfiguration = customReportConfiguration;
                reportConfiguration = customReportConfiguration;

                // The custom SQL is executed with QueryParsingOptions.DoNotParse, so a query that
                // contains input variable placeholders is rejected before it runs.
                if (InputVarController.DoesStringContainVars(selectedConfiguration.CustomSql))
                {
                    throw new Exception("Mass Delivery contains SQL Vars ([%0], [%1]...) This is not supported by Server component");
                }

				var recordset = new B1Recordset(selectedConfiguration.CustomSql, QueryParsingOptions.DoNotParse);
                // Column names are collected once, so each row can tell whether a configured value
                // names a column or is a fixed value.
                var fieldNames = new List<string>();
			    var fields = recordset.InnerRecordset.Fields;
                for (int i = 0; i < fields.Count; i++)
                {
                    fieldNames.Add(fields.Item(i).Name);
                }

                foreach (B1RecordsetRow row in recordset.Rows)
                {
                    // Each of these settings may be a column name, which gives a per-row value, or
                    // a literal that is used unchanged for every row.
                    var docKeyValue = GetValueFromRsOrMassDeliveryFixedValue(row, fieldNames, selectedConfiguration.CustomDocKeyDi);
                    var bpCardCode = GetValueFromRsOrMassDeliveryFixedValue(row, fieldNames, selectedConfiguration.CustomBpCodeDi);
                    var contractCodeValue = GetValueFromRsOrMassDeliveryFixedValue(row, fieldNames, selectedConfiguration.CustomContactCodeDi);

                    // The language id is optional: an empty or non-numeric value leaves
                    // langIdValue null, while "12" gives 12.
                    var langIdString = GetValueFromRsOrMassDeliveryFixedValue(row, fieldNames, selectedConfiguration.CustomLangIdDi);
                    int? langIdValue = null;
                    int langId;
                    if (int.TryParse(langIdString, out langId))
                    {
                        langIdValue = langId;
                    }

                    // Custom items carry the custom form type, which WorkerClass.Generer passes to
                    // the execution controller in place of the constructor's form type.
                    var customPrintingData = new CustomPrintingData(docKeyValue, contractCodeValue, selectedConfiguration.CustomFormType, selectedConfiguration.CustomTable, selectedConfiguration.CustomDocKeyDi);

                    externalPrintingDatate.Add(new ExternalFormPrintingData(ExternalPrintSource.CustomPrinting, selectedConfiguration.CustomTable, bpCardCode, langIdValue, customPrintingData));
                }
            }
            else
            {
                // In this branch the SQL is generated from the configuration and the schedule's
                // filters in param, in the dialect that matches the company's database server.
                var executableSql = IsHanaConnection ? MassDeliveryHelperController.GetSqlFromConfigurationHana(selectedConfiguration, param) : MassDeliveryHelperController.GetSqlFromConfiguration(selectedConfiguration, param);

                // The generated SQL is also executed unparsed, so any placeholders left in it are
                // rejected in the same way as in the custom branch.
                if (InputVarController.DoesStringContainVars(executableSql))
                {
                    throw new Exception("Mass Delivery contains SQL Vars ([%0], [%1]...) This is not supported by Server component");
                }

                var recordSet = DataLayer.GetRecords(executableSql, QueryParsingOptions.DoNotParse);
                // The helper receives the records together with the schedule's
                // include-already-handled flag and report event, and returns the printing data
                // list.
                externalPrintingDatate = MassDeliveryHelperController.CreateExternalFormPrintingData(schedule.IncludeDocumentsAlreadyHandled, selectedConfiguration, recordSet, schedule.ReportEvent);
            }

            // An empty result counts as success, the worker is never created, and no batch is
            // started.
            if (externalPrintingDatate.Count == 0)
            {
                createSuccessEmail("No data found");
                return;
            }

            // "BOY_85_CDPRINT" is the form type the worker uses for DocumentPrinting items and
            // when sending emails and SQL actions; the other sources pick their own form type per
            // item.
            var executer = new WorkerClass(externalPrintingDatate, reportConfiguration, schedule.ReportEvent, "BOY_85_CDPRINT");
            executer.Generer(createSuccessEmail, createErrorEmailFromExecutionErrors, createKnownErrorEmail);
        }

        /// <summary>
        /// Resolves a configured value against the current row. The match on column names ignores
        /// case. On a match the row value is read using uid as given; otherwise uid itself is
        /// returned as a fixed value. Example: with columns "DOCENTRY" and "CARDCODE", uid
        /// "DocEntry" reads that row's value, while uid "X1" comes back as "X1".
        /// </summary>
        private static string GetValueFromRsOrMassDeliveryFixedValue(B1RecordsetRow row, IEnumerable<string> fieldsInRs, string uid)
        {
            if (fieldsInRs.Any(x => x.ToUpperInvariant() == uid.ToUpperInvariant()))
            {
                return row.GetValueAsString(uid);
            }

            return uid;
        }

        /// <summary>
        /// True when the connected company's database server type is SAP HANA, found by comparing
        /// the numeric DbServerType with the HANA enumeration value.
        /// </summary>
        private static bool IsHanaConnection
        {
            get
            {
                var t = Connection.SboCompany;
                return Convert.ToInt32(t.DbServerType) == (int) SAPbobsCOM.BoDataServerTypes.dst_HANADB;
            }
        }

        /// <summary>
        /// Runs a prepared list of printing data as one batch and reports the outcome. The counters
        /// and the log are filled only by the event handlers attached in Generer and are never
        /// reset, so a second Generer call on the same instance would add to the earlier totals.
        /// </summary>
        public class WorkerClass
        {
            private readonly List<ExternalFormPrintingData> _externalPrintingDatate;
            private readonly ReportConfiguration _reportConfiguration;
            private readonly ReportEvent _reportEvent;
            private readonly string _formtype;

            /// <summary>
            /// Action counters, incremented by ExecutionControllerActionDone and read only by
            /// CreateStats.
            /// </summary>
            int _saves;
            int _emails;
            int _prints;
            
            /// <summary>
            /// Sent-email counters, incremented by DiCreatedEmailControllerEmailSend.
            /// </summary>
            int _emailsSingle;
            int _emailsGruped;
            /// <summary>
            /// Collects every engine notification as HTML lines. It is attached to the error-email
            /// callback and to the known-error text.
            /// </summary>
            readonly StringBuilder _log = new StringBuilder();

            public WorkerClass(List<ExternalFormPrintingData> externalPrintingDatate, ReportConfiguration reportConfiguration, ReportEvent reportEvent, string formtype)
            {
                _externalPrintingDatate = externalPrintingDatate;
                _reportConfiguration = reportConfiguration;
                _reportEvent = reportEvent;
                _formtype = formtype;
            }

            /// <summary>
            /// For each item, picks the form type from the item's print source, runs it through
            /// ReactToEventBatchRun with a fresh handler id, and merges its errors and
            /// post-execution results. After the loop it sends all emails and runs the SQL actions
            /// in one call, ends the batch and picks the success or error callback. Any exception,
            /// including one for an unsupported print source, stops the whole run and is reported
            /// through createKnownErrorEmail.
            /// </summary>
            public void Generer(Action<string> createSuccessEmail, Action<IEnumerable<ExecutionError>, StringBuilder, string> createErrorEmailFromExecutionErrors, Action<Exception, string> createKnownErrorEmail)
            {
                try
                {
                    var errors = new List<ExecutionError>();
                    var diReportExecutionController = new DiReportExecutionController();
                    // Handlers are attached before BatchBegin so that notifications and action
                    // counts from the whole batch reach _log and the counters.
                    diReportExecutionController.Notify += NotificationFromEngine;
                    diReportExecutionController.ActionDone += ExecutionControllerActionDone;

                    // The batch is sized by the item count and moves forward by one after each
                    // item, whether or not that item executed.
                    diReportExecutionController.BatchBegin(_externalPrintingDatate.Count);

                    var finalPostExecutionResult = new PostExecutionResult();
                    var printedDocuments = new List<MarkAsPrinted>();
                    foreach (var data in _externalPrintingDatate)
                    {
                        var postExecutionResult = new PostExecutionResult();
                        // The handler id links this execution to its MarkAsPrinted entry below.
                        var handlerId = Guid.NewGuid().ToString();

                        ExecutionResult result;

                        switch (data.ExternalPrintSource)
                        {
                            // DocumentPrinting uses the constructor's form type.
                            // AccountBalancePrinting and InternalPrinting use fixed values, and
                            // CustomPrinting uses the form type stored on the item.
                            case ExternalPrintSource.DocumentPrinting:
                                result = diReportExecutionController.ReactToEventBatchRun(
                                _formtype,
                                _reportEvent,
                                data,
                                _reportConfiguration,
                                    postExecutionResult,
                                    handlerId,
                                    ExecutionSource.External);
                                break;
                            case ExternalPrintSource.AccountBalancePrinting:
                                result = diReportExecutionController.ReactToEventBatchRun(
                                "BOY_85_ACCTBAL",
                                _reportEvent,
                                data,
                                _reportConfiguration,
                                    postExecutionResult,
                                    handlerId,
                                    ExecutionSource.External);
								break;
                            case ExternalPrintSource.InternalPrinting:
                                result = diReportExecutionController.ReactToEventBatchRun(
                                "-1",
                                _reportEvent,
                                data,
                                _reportConfiguration,
                                    postExecutionResult,
                                    handlerId,
                                    ExecutionSource.External);
								break;
                            case ExternalPrintSource.CustomPrinting:
                                result = diReportExecutionController.ReactToEventBatchRun(
                                data.CustomPrintingData.FormType,
                                _reportEvent,
                                data,
                                _reportConfiguration,
                                    postExecutionResult,
                                    handlerId,
                                    ExecutionSource.External);
								break;
                            default:
                                throw new ArgumentException("Not supported ExternalPrintSource", "ExternalPrintSource");
                        }

                        // Errors are kept even when the item did not execute, and each is prefixed
                        // with the partner, for example "Business Partner: C20000 - <original
                        // text>".
                        foreach (var error in result.Errors)
                        {
                            error.Description = string.Format("{0}: {1} - {2}", "Business Partner", data.BpCardCode, error.Description);
                            errors.Add(error);
                        }

                        // Only executed items add emails and SQL actions. EventParameters is
                        // overwritten each time, so after the loop it holds the value from the
                        // last executed item.
                        if (result.Executed)
                        {
                            finalPostExecutionResult.CreatedEmails.AddRange(postExecutionResult.CreatedEmails);
                            finalPostExecutionResult.SqlActions.AddRange(postExecutionResult.SqlActions);
                            finalPostExecutionResult.EventParameters = postExecutionResult.EventParameters;
                        }

                        // A document is marked printed only when the item executed and its result
                        // asks for it. The record is identified by DocumentData.DocEntry and the
                        // item's table.
                        if (result.Executed && result.MarkAsPrinted)
                        {
                            printedDocuments.Add(new MarkAsPrinted(data.DocumentData.DocEntry, data.Table, handlerId));
                        }

                        diReportExecutionController.BatchIncrementCounter(1);
                    }

                    var diCreatedEmailController = new DiCreatedEmailController();
                    diCreatedEmailController.Notify += NotificationFromEngine;
                    diCreatedEmailController.EmailSend += DiCreatedEmailControllerEmailSend;

                    // The emails and SQL actions of all items are handled in this single call
                    // after the loop, together with the printed-document list and the shared
                    // errors list.
                    DiBatchExecutionHelper.SendEmailsAndExecuteSql(diCreatedEmailController, printedDocuments, errors, finalPostExecutionResult, _formtype, ExecutionSource.External, finalPostExecutionResult.EventParameters);

                    diReportExecutionController.BatchEnd();

                    // Any error in the list leads to the error callback, which also gets the log.
                    // Otherwise the success callback receives only the statistics.
                    if (errors.Count > 0)
                    {
                        createErrorEmailFromExecutionErrors(errors, _log, CreateStats());
                    }
                    else
                    {
                        createSuccessEmail(CreateStats());
                    }
                }
                catch (Exception e)
                {
                    // The known-error text is HTML holding the exception message, the log gathered
                    // so far, and the full exception text with its stack trace.
                    var stackData = new StringBuilder();
                    stackData.AppendFormat("<br/>Message: {0}", e.Message);
                    stackData.AppendFormat("Full log: {0}<br/>", _log);
                    stackData.AppendFormat("<br/>Stacktrace: {0}<br/>", e);

                    createKnownErrorEmail(e, stackData.ToString());
                }
            }

	        /// <summary>
	        /// Builds the HTML statistics block from the counters. "Emails generated" counts
	        /// EmailReport actions, while the two sent counts come from EmailSend events, so the
	        /// numbers can differ.
	        /// </summary>
	        string CreateStats()
	        {
                var stats = new StringBuilder();
                stats.Append("<br/><b>Statistics</b><br/>");
                stats.AppendFormat("Emails generated (Before grouping): {0}<br/>", _emails);
                stats.AppendFormat("Emails ungrouped sent: {0}<br/>", _emailsSingle);
                stats.AppendFormat("Emails grouped sent: {0}<br/>", _emailsGruped);
                stats.AppendFormat("Printed documents: {0}<br/>", _prints);
                stats.AppendFormat("Saved documents: {0} <br/>", _saves);

	            return stats.ToString();
	        }

	        /// <summary>
	        /// Counts sent emails by type; any other type is ignored.
	        /// </summary>
	        void DiCreatedEmailControllerEmailSend(EmailEventArgs e)
	        {
	            switch (e.EmailType)
	            {
	                case EmailSendType.SingleEmail:
                        _emailsSingle++;
                        break;
	                case EmailSendType.GroupedEmail:
                        _emailsGruped++;
                        break;
	            }
	        }

	        /// <summary>
	        /// Counts the print, save and email actions that the execution controller reports;
	        /// other action types are not counted.
	        /// </summary>
	        void ExecutionControllerActionDone(ActionEventArgs e)
	        {
	            switch (e.ReportAction)
	            {
	                case ReportActionType.PrintReport:
                        _prints++;
	                    break;
	                case ReportActionType.SaveReport:
                        _saves++;
	                    break;
	                case ReportActionType.EmailReport:
                        _emails++;
	                    break;
	            }
	        }

	        /// <summary>
	        /// Handles notifications from both controllers and appends each message as one HTML
	        /// line.
	        /// </summary>
	        void NotificationFromEngine(NotificationEventArgs e)
            {
                _log.Append(e.Message + "<br/>");
            }
        }
	}
}
