/*
 * Runs the report actions configured for a form event and gathers what they produce. A report
 * configuration is chosen for the form type, either the one passed in or one picked by business
 * partner, default or first entry. Each configuration line that reacts to the event then gets a
 * Crystal report with mapped parameters, and its action is carried out. Actions include show,
 * print, save, email, SQL, activity, internal message, and grouped or conditional sets. Emails and
 * SQL statements are not run inline but queued in a PostExecutionResult. The non-batch entry point
 * sends and runs them afterwards. BatchBegin and BatchEnd bracket a batch, in which reports and
 * the chosen printer are reused and notifications carry a progress counter.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using B1Print.Control.Functions;
using B1Print.IXVONIX;
using B1Print.Model;
using Elderix.Crystal.Control;
using Elderix.Utilities;
using Elderix.Zip.Control;
using CrystalDecisions.CrystalReports.Engine;
using SAPbobsCOM;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;
using SBO.UI.Dialogs;
using Shared.Control;

#endregion

namespace B1Print.Control.DI
{
	/// <summary>
	/// Holds per-run state (batch flags, report cache, cached printer settings), so one instance
	/// should drive one batch at a time; calls are expected in the order BatchBegin, the batch
	/// entry points, then BatchEnd.
	/// </summary>
	public class DiReportExecutionController
    {
		#region Actions
        /// <summary>
        /// Signature of the handlers told which action type was just completed for a configuration
        /// line.
        /// </summary>
        public delegate void ActionDelegate(ActionEventArgs e);
        /// <summary>
        /// Raised once per configuration line after its action (including any sub-actions) ran
        /// without throwing.
        /// </summary>
        public event ActionDelegate ActionDone;

		/// <summary>
		/// Raises ActionDone only when a handler is attached, so callers without listeners pay
		/// nothing.
		/// </summary>
		public void OnActionDone(ReportActionType reportAction)
		{
			if (ActionDone != null)
				ActionDone(new ActionEventArgs(reportAction));
		}
		#endregion
		#region Notifications
		/// <summary>
		/// Signature of the handlers that receive progress and status messages.
		/// </summary>
		public delegate void NotificationDelegate(NotificationEventArgs e);
        /// <summary>
        /// Status messages built by CreateNotification; nothing is sent when no handler is
        /// attached.
        /// </summary>
        public event NotificationDelegate Notify;
		#endregion
		#region Cached reports handling

		/// <summary>
		/// True between BatchBegin and BatchEnd; switches report disposal to caching, printer
		/// selection to reuse, and adds the counter prefix to notifications.
		/// </summary>
		private bool _inBatchRun;
		/// <summary>
		/// 1-based position of the current item in the batch, shown as the first number of the
		/// "n/total" notification prefix.
		/// </summary>
		private int _inBatchCount;
		/// <summary>
		/// Item total shown in the notification prefix; a value of -1 suppresses the prefix
		/// entirely.
		/// </summary>
		private int _inBatchTotalCount;

		/// <summary>
		/// Reports kept alive during a batch, keyed by Crystal report definition code, so later
		/// items with the same definition can be served from it.
		/// </summary>
		private Dictionary<string, Report> _cachedReports = new Dictionary<string, Report>();

        /// <summary>
        /// Printer chosen through the dialog during a batch; once set it is reused for every later
        /// print that asks for the dialog, so the user is asked only once.
        /// </summary>
        private PrinterSettings _cachedBatchPrinterSettings;
        /// <summary>
        /// Set when the user cancels a printer dialog; while set, every later print attempt throws
        /// at once instead of prompting again.
        /// </summary>
        private bool _printerselectionCancel;

        /// <summary>
        /// Starts a batch of totalCount items. Calling it again while a batch is running resets the
        /// counter and total but keeps the existing report cache.
        /// </summary>
        public void BatchBegin(int totalCount)
		{
            _printerselectionCancel = false;
			_inBatchCount = 1;
			_inBatchTotalCount = totalCount;

			// A fresh cache is created only when no batch is active, so a nested BatchBegin does
			// not discard reports that are still cached.
			if (!_inBatchRun)
			{
				_cachedReports = new Dictionary<string, Report>();
				_inBatchRun = true;
			}
		}

		/// <summary>
		/// Advances the progress counter, e.g. from 3 to 5 with an increment of 2, giving "5/10:
		/// ..." in the next notification.
		/// </summary>
		public void BatchIncrementCounter(int increment = 1)
		{
			_inBatchCount += increment;
		}

		/// <summary>
		/// Ends a batch; does nothing when no batch is running, so a second call is harmless.
		/// </summary>
		public void BatchEnd()
		{
			if (_inBatchRun)
			{
                _printerselectionCancel = false;
				// Releases every report cached during the batch; after this the reports in the
				// cache must not be used.
				ReportExecutionControllerHelper.EmptyReportCache(_cachedReports);
				_inBatchRun = false;
				// Clears the status display once the batch is over.
				CreateNotification(string.Empty, NotificationType.Clear);
			}
		}

		#endregion


		#region Event Reactions
		/// <summary>
		/// Batch entry point that uses the configuration resolved from the form type; emails and
		/// SQL are left queued in postExecutionResult for the caller.
		/// </summary>
		public ExecutionResult ReactToEventBatchRun(string eventFormType,
		                                            ReportEvent reportEvent,
		                                            ExternalFormPrintingData externalFormPrintingData,
		                                            PostExecutionResult postExecutionResult,
		                                            string runGuid,
		                                            ExecutionSource executionSource)
		{
			return ReactToEvent(eventFormType, reportEvent, externalFormPrintingData, null, postExecutionResult, runGuid, executionSource);
		}

		/// <summary>
		/// Batch entry point with an explicit configuration; when overriddenConfigurationToUse is
		/// null, ReactToEvent falls back to the resolved configuration.
		/// </summary>
		public ExecutionResult ReactToEventBatchRun(string eventFormType,
													ReportEvent reportEvent,
													ExternalFormPrintingData externalFormPrintingData,
													ReportConfiguration overriddenConfigurationToUse,
													PostExecutionResult postExecutionResult,
													string runGuid,
													ExecutionSource executionSource)
		{
			return ReactToEvent(eventFormType, reportEvent, externalFormPrintingData, overriddenConfigurationToUse, postExecutionResult, runGuid, executionSource);
		}

		/// <summary>
		/// Single-run entry point: executes the event, then sends the queued emails and runs the
		/// queued SQL itself, using a new GUID as the run identifier.
		/// </summary>
		public ExecutionResult ReactToNoneBatchRun(string eventFormType,
		                                           ReportEvent reportEvent,
		                                           ExternalFormPrintingData externalFormPrintingData,
		                                           ReportConfiguration overriddenConfigurationToUse,
		                                           ExecutionSource executionSource)
		{
			// Local collector for emails and SQL actions queued during this run, processed below
			// once execution has finished.
			var postExecutionResult = new PostExecutionResult();

			ExecutionResult executionResult = ReactToEvent(eventFormType,
			                                               reportEvent,
			                                               externalFormPrintingData,
			                                               overriddenConfigurationToUse,
			                                               postExecutionResult,
			                                               Guid.NewGuid().ToString(),
			                                               executionSource);

			EventParameters eventParameters = executionResult.EventParameters;
		    bool hasExecuted = executionResult.Executed;

			// Emails and SQL are handled only when at least one configuration line reported
			// execution; otherwise nothing was queued that needs sending.
			if (hasExecuted)
			{
				var sendEmails = new DiCreatedEmailController();
				sendEmails.Notify += Module.ShowNotificationFromExecution;

                // Email failures are appended to the same error list as action errors, so they
                // also block the SQL step below.
                executionResult.Errors.AddRange(sendEmails.SendEmails(postExecutionResult.CreatedEmails, eventFormType, executionSource, eventParameters).Select(executionError => executionError.Value));

			    // SQL actions run only when no error at all occurred, e.g. one failed email or one
			    // failed print means none of the queued SQL statements is executed.
			    if (executionResult.Errors.Count == 0)
			    {
                    foreach (SqlAction sqlAction in postExecutionResult.SqlActions)
			            executionResult.Errors.AddRange(SqlActionHelper.ExecuteSql(sqlAction));
			    }
			}

			return executionResult;
		}

		/// <summary>
		/// Resolves the configuration, runs Execute, and records the EventParameters on
		/// postExecutionResult so later email and SQL handling can use them.
		/// </summary>
		private ExecutionResult ReactToEvent(string eventFormType,
		                                     ReportEvent reportEvent,
		                                     ExternalFormPrintingData externalFormPrintingData,
		                                     ReportConfiguration overriddenConfigurationToUse, 
		                                     PostExecutionResult postExecutionResult,
		                                     string runGuid,
		                                     ExecutionSource executionSource)
		{
			// Default result for the case where no configuration exists or the Crystal runtime is
			// missing: not executed, no errors.
			var executionResult = new ExecutionResult(false, new List<ExecutionError>(), null);
			// An explicit configuration wins; otherwise the best match for the form type is looked
			// up, which may still be null.
			ReportConfiguration reportConfiguration = overriddenConfigurationToUse ?? GetReportConfigurationToUse(eventFormType, externalFormPrintingData);

			if (reportConfiguration != null)
			{
				try
				{
					var eventParameters = new EventParameters(reportConfiguration, string.Empty);
					postExecutionResult.EventParameters = eventParameters;
					// The result of Execute replaces the default result only when it returns; a
					// thrown exception leaves the default result in place.
					executionResult = Execute(eventFormType, reportEvent, externalFormPrintingData, postExecutionResult, runGuid, executionSource, eventParameters);

					if (executionResult.Executed)
					{
						// In a batch the success message is suppressed; per-item success is left
						// to the batch caller.
						if (!_inBatchRun)
						{
							CreateNotification(Translation.GenerationComplete, NotificationType.Success);
						}
					}
				}
				catch (Exception ex)
				{
					// Failures caused by a missing Crystal Reports runtime are handled by that
					// controller and end in a not-executed result; every other exception is
					// rethrown.
					if (!MissingCrystalReportRuntimeController.ErrorIsRegardingMissingCrystalRuntime(executionSource, ex))
						throw;
				}
			}

			return executionResult;
		}

		/// <summary>
		/// Loops over the configuration lines that react to reportEvent and have a report
		/// definition. Per line it maps parameters, gets the report, performs the action and then
		/// either caches or disposes the report. The result carries the executed flag, the
		/// collected errors and the mark-as-printed flag.
		/// </summary>
		private ExecutionResult Execute(string eventFormType,
		                          ReportEvent reportEvent,
		                          ExternalFormPrintingData externalFormPrintingData,
		                          PostExecutionResult postExecutionResult,
		                          string runGuid,
		                          ExecutionSource executionSource,
		                          EventParameters eventParameters)
		{
			List<ExecutionError> executionErrorsList = new List<ExecutionError>();
			bool hadConfigurationLines = false;
			bool markAsPrinted = false;

			// Lines that are null, ignore this event, or lack a Crystal report definition are
			// skipped silently and do not count as executed.
			foreach (ReportConfigurationLine configurationLine in eventParameters.ReportConfiguration.Lines.Where(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(reportEvent) && configurationLine.CrystalReportDefinition != null))
			{
				hadConfigurationLines = true;
				CreateNotification(Translation.GettingReportToUse, NotificationType.Warning);

				ReportAction reportAction = null;
				Report report = null;
				try
				{
					// Parameter values are mapped from the form data before the report is
					// obtained, and the same dictionary is applied to the report document below.
					Dictionary<string, object> parameters = DiCrystalReportParameterMapper.MapParameters(eventFormType, configurationLine.CrystalReportDefinition.Parameters, externalFormPrintingData, eventParameters);
					// May return a report served from _cachedReports during a batch rather than a
					// newly loaded one.
					report = ReportExecutionControllerHelper.GetReportToUse(executionSource, configurationLine, parameters, _cachedReports, eventFormType, externalFormPrintingData, eventParameters);

					// A report without a document performs no action and marks the run as not
					// executed.
					if (report.ReportDocument != null)
					{
						CrystalReportController.SetParameters(report.ReportDocument, parameters);
						reportAction = ReportExecutionControllerHelper.GetActionToPerform(reportEvent, configurationLine);

						// Once any line's action requests mark-as-printed, the flag stays true for
						// the rest of the loop; it can never be switched back off.
						if (!markAsPrinted)
						{
							markAsPrinted = reportAction.MarkAsPrinted;
						}

						// Perform the action on the report
						PerformAction(eventFormType, reportAction, report, externalFormPrintingData, postExecutionResult, runGuid, executionSource, eventParameters, ref markAsPrinted);
						OnActionDone(reportAction.Type);
					}
					else
					{
						// This flag reflects the outcome of the most recent line: a later line
						// with no document sets it to false even if an earlier line ran.
						hadConfigurationLines = false;
					}
				}
				catch (Exception ex)
				{
					// A failed line also sets the executed flag to false, so a final failing line
					// yields Executed == false.
					hadConfigurationLines = false;
					// Once an action had been chosen, the failure is recorded as an error and the
					// loop moves on to the next line.
					if (reportAction != null)
					{
						string exceptionMessage = string.Format("Error performing action: [{0}] ({1})", reportAction, ex.Message);
						executionErrorsList.Add(new ExecutionError(exceptionMessage, ex));

						if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
						{
							DiErrorLogController.AddErrorLogEntry(eventFormType, reportAction, exceptionMessage.ShortenString(254), externalFormPrintingData, eventParameters);
						}
					}
					else
					{
						// Failures before an action was chosen, such as in parameter mapping or
						// report loading, abort the whole run.
						throw;
					}
				}
				finally
				{
					if (report != null)
					{
						// In a batch a disposable report is cached by definition code, and only
						// the first report per code is kept; outside a batch it is closed and
						// disposed. Reports marked not disposable, e.g. ones being shown, are left
						// open either way.
						if (_inBatchRun && report.CanBeDisposed && !_cachedReports.ContainsKey(configurationLine.CrystalReportDefinition.Code))
						{
							_cachedReports.Add(configurationLine.CrystalReportDefinition.Code, report);
						}
						else if (!_inBatchRun && report.ReportDocument != null && report.CanBeDisposed)
						{
							report.ReportDocument.Close();
							report.ReportDocument.Dispose();
						}
					}
				}
			}

			// The EventParameters passed in are handed back so the caller can pass them on to
			// email sending.
			return new ExecutionResult(hadConfigurationLines, executionErrorsList, markAsPrinted, eventParameters);
		}

		/// <summary>
		/// Dispatches one action by its type; grouped and conditional actions recurse into this
		/// method for their sub-actions. markAsPrinted is passed by reference so any sub-action can
		/// raise it for the whole run.
		/// </summary>
		private void PerformAction(string eventFormType,
		                           ReportAction action,
		                           Report report,
		                           ExternalFormPrintingData externalFormPrintingData,
		                           PostExecutionResult postExecutionResult,
		                           string runGuid,
		                           ExecutionSource executionSource,
		                           EventParameters parameters,
		                           ref bool markAsPrinted)
		{
			if (action != null)
			{
				// Starts as an empty-note result, so action types that do not set a result (show,
				// multiple, conditional) still produce a delivery-log entry.
				PerformActionResult performActionResult = new PerformActionResult(string.Empty);
				switch (action.Type)
				{
					case ReportActionType.ShowReport:
						CreateNotification(Translation.DisplayingReport, NotificationType.Warning);
						CrystalReportDisplayer.Show(action, report.ReportDocument, null, parameters.ReportConfiguration);
						// A displayed report stays in use by the viewer, so it is flagged to
						// prevent Execute's finally block from closing, disposing or caching it.
						report.CanBeDisposed = false;
						break;
					case ReportActionType.PrintReport:
                        CreateNotification(Translation.PrintingReport, NotificationType.Warning);
						performActionResult = PerformActionPrint(eventFormType, action, report, externalFormPrintingData, executionSource);
						break;
					case ReportActionType.SaveReport:
						CreateNotification(Translation.SavingReport, NotificationType.Warning);
						performActionResult = PerformActionSave(eventFormType, action, report.ReportDocument, externalFormPrintingData, executionSource);
						break;
					case ReportActionType.EmailReport:
						CreateNotification(Translation.CreatingEmail, NotificationType.Warning);
						performActionResult = PerformActionEmail(eventFormType, action, report.ReportDocument, externalFormPrintingData, postExecutionResult, runGuid, executionSource);
						break;
					case ReportActionType.SqlAction:
						CreateNotification(Translation.PreparingSQL, NotificationType.Warning);
						performActionResult = PerformActionSQL(eventFormType, action, externalFormPrintingData, postExecutionResult, executionSource, runGuid);
						break;
					case ReportActionType.MultipleActions:
						// Sub-actions run in order. A nested multiple action throws only when it
						// is reached, after any earlier sub-actions have already run.
						foreach (ReportAction reportAction in action.ReportActionMultiple.SubActions)
						{
							if (reportAction.Type == ReportActionType.MultipleActions)
							{
								throw new ApplicationException("It is not allowed to have a multiple action as a sub-action for another multiple-action. Please correct the configuration");
							}

							// A sub-action asking for mark-as-printed raises the shared flag
							// before it runs; the flag is never cleared here.
							if (reportAction.MarkAsPrinted && !markAsPrinted)
							{
								markAsPrinted = true;
							}
							PerformAction(eventFormType, reportAction, report, externalFormPrintingData, postExecutionResult, runGuid, executionSource, parameters, ref markAsPrinted);
						}

						break;
					case ReportActionType.CreateActivity:
						CreateNotification(Translation.CreateActivity, NotificationType.Warning);
						performActionResult = PerformActionCreateActivity(eventFormType, action, report.ReportDocument, externalFormPrintingData, executionSource, parameters);
						break;
					case ReportActionType.ConditionalAction:
						// The selected actions are those whose key matches the condition query's
						// result; the list may be empty, in which case nothing runs.
						List<ReportAction> reportActions = GetConditionalActions(eventFormType, action, externalFormPrintingData, executionSource);

						if (reportActions.Count > 0)
						{
							// The check covers only the selected actions, and it happens before
							// any of them runs, so a nested conditional action stops the group
							// before anything runs.
							if (reportActions.Any(x => x.Type == ReportActionType.ConditionalAction))
							{
								throw new ApplicationException("It is not allowed to have conditional actions as a sub-action for another conditional-action. Please correct the configuration");
							}

							// All matching actions run in list order; several keys matching the
							// same result means several actions run.
							foreach (ReportAction reportAction in reportActions)
							{
								if (reportAction.MarkAsPrinted && !markAsPrinted)
								{
									markAsPrinted = true;
								}

								PerformAction(eventFormType, reportAction, report, externalFormPrintingData, postExecutionResult, runGuid, executionSource, parameters, ref markAsPrinted);
							}
						}

						break;
					case ReportActionType.InternalMessage:
						CreateNotification(Translation.CreatingInternalMessage, NotificationType.Warning);
						performActionResult = PerformActionInternalMessage(eventFormType, action, report.ReportDocument, externalFormPrintingData, executionSource, parameters);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				// The parent action of a multiple or conditional group is logged too, in addition
				// to each sub-action's own entry. A null result, as returned for email actions,
				// writes no log entry.
				if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog && performActionResult != null)
				{
					DiDeliveryLogController.AddDeliveryLogEntry(eventFormType, action, performActionResult.Notes, externalFormPrintingData, parameters);
				}
			}
		}

		/// <summary>
		/// Sends an internal message to the configured users, optionally linking the source object
		/// and attaching an exported copy of the report. Subject and message text have keywords
		/// replaced first.
		/// </summary>
		private PerformActionResult PerformActionInternalMessage(string eventFormType, ReportAction action, ReportDocument reportDocument, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource, EventParameters parameters)
		{
			ReportActionInternalMessage internalMessageAction = action.ReportActionInternalMessage;

			List<string> users = UserController.GetUsersFromStringWithUsers(internalMessageAction.Users);

			string subject = DiKeywordMapper.ReplaceKeywords(eventFormType, internalMessageAction.Subject, externalFormPrintingData, executionSource);
			string message = DiKeywordMapper.ReplaceKeywords(eventFormType, internalMessageAction.Message, externalFormPrintingData, executionSource);
			BoMsgPriorities priority = internalMessageAction.Priority;

			BoObjectTypes? objectType = null;
			string objectKey = null;
			// The link key depends on what is printed: a custom configuration uses the custom
			// document key; document printing uses ItemCode for table OITT and DocEntry otherwise;
			// account-balance forms use the BP card code.
			if (internalMessageAction.AddInternalLink)
			{
				if (parameters.ReportConfiguration.Type.IsCustom)
				{
					objectKey = externalFormPrintingData.CustomPrintingData.DocKey;
				}
				else
				{
					string eventFormType_ = eventFormType;

					// For form types matching none of these branches, objectKey stays null while
					// objectType is still set from the table below.
					if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType_))
					{
						string table = externalFormPrintingData.Table;
						if (table == "OITT")
						{
							objectKey = externalFormPrintingData.DocumentData.ItemCode;
						}
						else
						{
							objectKey = externalFormPrintingData.DocumentData.DocEntry.ToString(CultureInfo.InvariantCulture);
						}
					}
					else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType_) ||
						ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType_))
					{
						objectKey = externalFormPrintingData.BpCardCode;
					}
				}

				// The object type comes from the table of the printed data and is converted to the
				// SAP Business One object-type enum through its integer value.
				objectType = (BoObjectTypes)Convert.ToInt32(ObjectType.GetFromTable(externalFormPrintingData.Table));
			}

			int? attachmentAbsEntry = null;
			// The report is exported using the keyword-expanded template and the configured
			// format, and the resulting attachment entry is passed on with the message.
			if (internalMessageAction.AttachReport)
			{
				string attachReportTemplate = DiKeywordMapper.ReplaceKeywords(eventFormType, internalMessageAction.AttachReportTemplate, externalFormPrintingData, executionSource);

				attachmentAbsEntry = AttachmentController.CreateAttachment(reportDocument, attachReportTemplate, internalMessageAction.AttachReportType);
			}
			
			string internalLinkTitle = DiKeywordMapper.ReplaceKeywords(eventFormType, internalMessageAction.InternalLinkTitle, externalFormPrintingData, executionSource);
			string internalLinkDesc = DiKeywordMapper.ReplaceKeywords(eventFormType, internalMessageAction.InternalLinkDescription, externalFormPrintingData, executionSource);

			// Link title and description are expanded even when no link is added; they are passed
			// along regardless.
			CreateInternalMessage.SendInternalMessage(users, subject, message, priority, objectType, objectKey, internalLinkTitle, internalLinkDesc, attachmentAbsEntry);

			// The delivery-log note records the raw user list and the expanded subject.
			return new PerformActionResult("To: " + internalMessageAction.Users + ": subject: " + subject);
		}

		/// <summary>
		/// Runs the keyword-expanded condition query and returns the actions whose key equals its
		/// result, compared without regard to case.
		/// </summary>
		private List<ReportAction> GetConditionalActions(string eventFormType, ReportAction action, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
		{
			string queryToDetermineCondition = action.ReportActionConditionalAction.ConditionQuery;
			queryToDetermineCondition = DiKeywordMapper.ReplaceKeywords(eventFormType, queryToDetermineCondition, externalFormPrintingData, executionSource);
			// The query result is upper-cased with the invariant culture so the key comparison
			// below ignores case.
			string resultOfQueryToDetermineCondition = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(queryToDetermineCondition, QueryParsingOptions.ParseDynamicSyntax).ToUpperInvariant();

			// Example: a result of "yes" becomes "YES" and matches keys "Yes" or "YES", but not
			// "Y"; an unmatched result returns an empty list.
			return action.ReportActionConditionalAction.PossibleActions.Where(x => x.Key.ToUpperInvariant() == resultOfQueryToDetermineCondition).Select(x => x.Value).ToList();
		}

		/// <summary>
		/// Queues the keyword-expanded SQL with its action and run GUID; it is executed later, and
		/// only by ReactToNoneBatchRun or a batch caller.
		/// </summary>
		private PerformActionResult PerformActionSQL(string eventFormType, ReportAction action, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, ExecutionSource executionSource, string runGuid)
		{
			// Keywords are replaced now, while the form data is at hand, so the queued statement
			// no longer depends on that data.
			postExecutionResult.SqlActions.Add(new SqlAction(DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionSql.Sql, externalFormPrintingData, executionSource), action, runGuid));
			return new PerformActionResult(string.Empty);
		}

		/// <summary>
		/// Prints the report after resolving copies and page range from keyword-expanded, possibly
		/// SQL-prefixed, settings, optionally through a printer dialog.
		/// </summary>
		private PerformActionResult PerformActionPrint(string eventFormType, ReportAction action, Report report, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
		{
            // A printer selection that was already cancelled aborts this print as well.
            if (_printerselectionCancel)
            {
                throw new Exception(Translation.UserCanceledPrinterSelectionAbortingPrinting);
            }

			string numberOfCopiesAsString = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionPrint.NumberOfCopies, externalFormPrintingData, executionSource);
			// A SQL-prefixed value is replaced by its query result, so the copy count can come
			// from data.
			if (B1DynamicSyntax.IsSqlPrefixed(numberOfCopiesAsString))
			{
                numberOfCopiesAsString = B1DynamicSyntax.HandleSpecialSqlReplacement(numberOfCopiesAsString);
			}

            int numberOfCopies;
            // A non-integer copy count after expansion aborts the print with the configured,
            // unexpanded value in the message.
            if (!int.TryParse(numberOfCopiesAsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out numberOfCopies))
            {
                throw new ApplicationException(string.Format(Translation.NumberOfCopiesCouldNotBeDetermined, action.ReportActionPrint.NumberOfCopies));
            }

            string fromPage = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionPrint.FromPage, externalFormPrintingData, executionSource);
            // An empty start page means page 1; combined with the empty end-page default below,
            // blank settings print pages 1 to 9999, i.e. the whole report in practice.
            if (string.IsNullOrWhiteSpace(fromPage))
            {
                fromPage = "1";
            }

            if (B1DynamicSyntax.IsSqlPrefixed(fromPage))
            {
                fromPage = B1DynamicSyntax.HandleSpecialSqlReplacement(fromPage);
            }

            int fromPageAsInt;
            if (!int.TryParse(fromPage, NumberStyles.Integer, CultureInfo.InvariantCulture, out fromPageAsInt))
            {
                throw new ApplicationException(string.Format(Translation.PrintFromPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration, action.ReportActionPrint.FromPage));
            }

            string toPage = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionPrint.ToPage, externalFormPrintingData, executionSource);
            // An empty end page defaults to 9999.
            if (string.IsNullOrWhiteSpace(toPage))
            {
                toPage = "9999";
            }

            if (B1DynamicSyntax.IsSqlPrefixed(toPage))
            {
                toPage = B1DynamicSyntax.HandleSpecialSqlReplacement(toPage);
            }

            int toPageAsInt;
            if (!int.TryParse(toPage, NumberStyles.Integer, CultureInfo.InvariantCulture, out toPageAsInt))
            {
                throw new ApplicationException(string.Format(Translation.PrintToPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration, action.ReportActionPrint.ToPage));
            }

            // Stays null unless a dialog is used, in which case Print works from the configured
            // printer name instead.
            PrinterSettings printerSettings = null;
            if (action.ReportActionPrint.UsePrinterDialog)
			{
                // In a non-interactive session no dialog is shown and the configured printer name
                // is used even when a dialog is requested.
                if (Environment.UserInteractive)
                {
                    var printDialog = new PrintDialog
                                      {
                                          PrinterSettings = {Copies = (short)numberOfCopies},
                                          AllowSomePages = true
                                      };

                    if (!string.IsNullOrEmpty(action.ReportActionPrint.PrinterName))
                    {
                        printDialog.PrinterSettings.PrinterName = action.ReportActionPrint.PrinterName;
                    }

                    // Within a batch, only the first dialog is shown; the settings chosen there
                    // serve every later print in the batch.
                    if (_inBatchRun)
                    {
                        // This dialog is prefilled with the copy count and configured printer and
                        // allows page selection.
                        if (_cachedBatchPrinterSettings == null)
                        {
                            var tempPrinterSettings = PrinterDialog.ChoosePrinter(printDialog);
                            if (tempPrinterSettings != null)
                            {
                                _cachedBatchPrinterSettings = tempPrinterSettings;
                            }
                            else
                            {
                                // Cancelling sets the flag so every remaining print in the batch
                                // fails immediately instead of asking again.
                                _printerselectionCancel = true;
                                throw new Exception(Translation.UserCanceledPrinterSelectionAbortingPrinting);
                            }
                        }

                        printerSettings = _cachedBatchPrinterSettings;
                    }
                    else
                    {
                        // Outside a batch the user is asked on every print; cancelling also sets
                        // the shared cancel flag.
                        var tempPrinterSettings = PrinterDialog.ChoosePrinter();
                        if (tempPrinterSettings != null)
                        {
                            printerSettings = tempPrinterSettings;
                        }
                        else
                        {
                            _printerselectionCancel = true;
                            throw new Exception(Translation.UserCanceledPrinterSelectionAbortingPrinting);
                        }
                    }
                }
            }

            // The configured printer name and the dialog settings are both passed; the printer
            // shown in the log note is taken from the dialog settings when present.
            CrystalReportPrinter.Print(report.ReportDocument, action.ReportActionPrint.PrinterName, numberOfCopies, fromPageAsInt, toPageAsInt, printerSettings);
            string resultText;
		    // The log note names the printer that was chosen, the configured one, or the
		    // translated default-printer text when no name is set.
		    if (printerSettings != null)
		    {
		        resultText = printerSettings.PrinterName;
		    }
		    else
		    {
                resultText = string.IsNullOrEmpty(action.ReportActionPrint.PrinterName) ? Translation.DefaultPrinter : action.ReportActionPrint.PrinterName;
		    }

		    return new PerformActionResult(string.Format(Translation.PrintedOnPrinterCopies, resultText, numberOfCopies));
		}

		/// <summary>
		/// Builds the email without sending it: the recipients, subject and body in the BP's
		/// language, the exported report, and any extra files. The email is queued on
		/// postExecutionResult. It returns null, so no delivery-log entry is written for emails
		/// here.
		/// </summary>
		private PerformActionResult PerformActionEmail(string eventFormType, ReportAction action, ReportDocument reportDocument, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource)
		{
			BusinessPartnerModel bp = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);
			var reportActionEmail = action.ReportActionEmail;

			List<EmailElement> emailElements = DiEmailMapper.GetEmails(eventFormType, reportActionEmail.Recipients, externalFormPrintingData, bp, executionSource);
			string subject = DiKeywordMapper.ReplaceKeywords(eventFormType, reportActionEmail.GetSubject(bp.Lang), externalFormPrintingData, executionSource);
			string text = DiKeywordMapper.ReplaceKeywords(eventFormType, reportActionEmail.GetBody(bp.Lang), externalFormPrintingData, executionSource);
			// A per-action temporary folder with a GUID in its name keeps attachments from
			// different emails apart; it is passed with the email so later processing knows where
			// the files are.
			string mainAttachmentDir = System.IO.Path.GetTempPath() + "\\B1PRINT_" + Guid.NewGuid();

			var attachments = new List<string>();
			var additionalAttachments = new List<string>();

			// Email attachment main report
			if (reportActionEmail.AttachmentType != ReportExportType.NoType)
			{
				// The folder is created only when there is something to write into it.
				Directory.CreateDirectory(mainAttachmentDir);

				// The file name is keyword-expanded and made file-safe; Export returns the actual
				// file path, which is what gets attached.
				string fileTemplate = mainAttachmentDir + "\\" + DiKeywordMapper.ReplaceKeywords(eventFormType, reportActionEmail.GetAttachmentFileTemplate(bp.Lang), externalFormPrintingData, executionSource).MakeFileSafe("_");
				fileTemplate = CrystalReportFileExporter.Export(reportDocument, reportActionEmail.AttachmentType, fileTemplate);
				attachments.Add(fileTemplate);
			}

			// Email additional attachments
			if (!string.IsNullOrEmpty(reportActionEmail.AdditionalAttachments))
			{
				// Additional attachments are a semicolon-separated list; empty entries are dropped
				// before expansion.
				string[] stringFileInformation = reportActionEmail.AdditionalAttachments.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string fileInformation in stringFileInformation)
				{
					string fileInformation_ = DiKeywordMapper.ReplaceKeywords(eventFormType, fileInformation, externalFormPrintingData, executionSource);
				    // Each entry is keyword-expanded and may be a SQL query whose result is the
				    // path.
				    fileInformation_ = B1DynamicSyntax.HandleSpecialSqlReplacement(fileInformation_);

                    // Multi-prefixed entries expand to several paths, each checked separately.
                    if (EmailMapperHelper.IsSqlMultiPrefixed(fileInformation_))
                    {
                        string[] multiAttachments = EmailMapperHelper.HandleSpecialSqlMultiReplacement(fileInformation_).ToArray();
                        foreach (string attachment in multiAttachments)
                        {
                            HandleAdditionalAttachment(additionalAttachments, attachment, reportActionEmail.IgnoreMissingAdditionalAttachments);
                        }
                    }
                    else
                    {
                        // An entry that expands to an empty string is skipped rather than reported
                        // as missing.
                        if (!string.IsNullOrEmpty(fileInformation_))
                            HandleAdditionalAttachment(additionalAttachments, fileInformation_, reportActionEmail.IgnoreMissingAdditionalAttachments);
                    }
                }
			}

			// Add attachments to additional attachments zip
			if (action.ReportActionEmail.CompressAdditionalAttachments)
			{
			    // The zip name is keyword-expanded and trimmed; blank names fall back to the
			    // translated attachments name.
			    string additionalAttachmentsZipName = DiKeywordMapper.ReplaceKeywords(eventFormType, reportActionEmail.CompressAdditionalAttachmentsZipName, externalFormPrintingData, executionSource).Trim();
				additionalAttachmentsZipName = string.IsNullOrWhiteSpace(additionalAttachmentsZipName) ? Translation.Attachments : additionalAttachmentsZipName;

			    string completePath = mainAttachmentDir + "\\" + additionalAttachmentsZipName;
				completePath = completePath.MakeFileSafe("_");

				// A name without an extension gets ".zip", e.g. "Invoices" becomes "Invoices.zip",
				// while "Docs.7z" is kept as is.
				if (!System.IO.Path.HasExtension(completePath))
					completePath = System.IO.Path.ChangeExtension(completePath, "zip");

			    // Created here as well because the folder may not exist yet when no main report
			    // was exported.
			    Directory.CreateDirectory(mainAttachmentDir);
			    ZipController.ZipFiles(additionalAttachments, completePath);				
				attachments.Add(completePath);
                // After zipping, only the archive travels with the email; the loose files are no
                // longer listed as additional attachments.
                additionalAttachments.Clear();
			}

            string fromEmail = string.Empty;
		    // The sender address comes from the server SMTP settings for external runs and from
		    // the window SMTP settings for window runs. It stays empty when that setting is
		    // missing, and any other execution source throws.
		    switch (executionSource)
		    {
                case ExecutionSource.External:
                    if (reportActionEmail.SmtpConfigurationServer != null)
                    {
                        fromEmail = DiKeywordMapper.ReplaceKeywords(eventFormType, reportActionEmail.SmtpConfigurationServer.FromEmail, externalFormPrintingData, executionSource);
                    }
                    break;
                case ExecutionSource.Window:
                    if (reportActionEmail.SmtpConfiguration != null)
                    {
                        fromEmail = DiKeywordMapper.ReplaceKeywords(eventFormType, reportActionEmail.SmtpConfiguration.FromEmail, externalFormPrintingData, executionSource);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("executionSource");
		    }

		    // The email carries the run GUID and the BP code along with its content for later
		    // sending and logging.
		    var createdEmail = new CreatedEmail(emailElements, subject, text, attachments, additionalAttachments, action, mainAttachmentDir, externalFormPrintingData, runGuid, fromEmail, bp.BpCode);
			postExecutionResult.CreatedEmails.Add(createdEmail);

			return null;
		}

		/// <summary>
		/// Creates an activity for the business partner of the printed object with keyword-expanded
		/// remarks and content, an optional document link and an optional exported report
		/// attachment. The delivery-log note contains the new activity's number.
		/// </summary>
		private PerformActionResult PerformActionCreateActivity(string eventFormType, ReportAction action, ReportDocument reportDocument, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource, EventParameters parameters)
		{
			BusinessPartnerModel bp = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);
			// Activities need a business partner, so objects without a BP code fail this action.
			if (string.IsNullOrEmpty(bp.BpCode))
			{
				throw new Exception(Translation.YouCantCreateACreateActivityActionOnAnObjectThatDoesNotHaveABusinessPartnerAttached);
			}

			ReportActionCreateActivity actionCreateActivity = action.ReportActionCreateActivity;

			string remarks = DiKeywordMapper.ReplaceKeywords(eventFormType, actionCreateActivity.Remarks, externalFormPrintingData, executionSource);
			string content = DiKeywordMapper.ReplaceKeywords(eventFormType, actionCreateActivity.Content, externalFormPrintingData, executionSource);
			
			BoActivities activity = actionCreateActivity.Activity;
			int activityType = actionCreateActivity.ActivityType;
			string subject =  actionCreateActivity.Subject;

			string linkDocumentKey = string.Empty;
			string linkDocumentType = string.Empty;
			// The linked key follows the same rules as the internal-message link: custom key, item
			// code for OITT, document entry, or BP card code.
			if (actionCreateActivity.LinkDocument)
			{
				if (parameters.ReportConfiguration.Type.IsCustom)
				{
					linkDocumentKey = externalFormPrintingData.CustomPrintingData.DocKey;
				}
				else
				{
					string eventFormType_ = eventFormType;

					if(ExternalFormPrintingController.IsFormTypeDocumentPrinting (eventFormType_))
					{
						string table = externalFormPrintingData.Table;
						if (table == "OITT")
						{
							linkDocumentKey = externalFormPrintingData.DocumentData.ItemCode;
						}
						else
						{
							linkDocumentKey = externalFormPrintingData.DocumentData.DocEntry.ToString(CultureInfo.InvariantCulture);
						}
					}
					else if(ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType_) ||
						ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType_))
					{
						linkDocumentKey = externalFormPrintingData.BpCardCode;
					}
				}

				linkDocumentType = ObjectType.GetFromTable(externalFormPrintingData.Table);
			}

			int contactPersonCode = 0;
			CreateActivityContactPersonType createActivityContactPersonType = actionCreateActivity.ContactPersonType;
			// The document's own contact person is used when it has one; otherwise the type falls
			// back to the BP's default contact person and the code stays 0.
			if (createActivityContactPersonType == CreateActivityContactPersonType.DocumentSelectedContactPerson)
			{
				int? documentSelectedContactPersonCode = DiBusinessPartnerMapper.GetContactPersonCode(eventFormType, externalFormPrintingData);
				if (documentSelectedContactPersonCode.HasValue)
				{
					contactPersonCode = documentSelectedContactPersonCode.Value;
				}
				else
				{
					createActivityContactPersonType = CreateActivityContactPersonType.DefaultContactPerson;
				}
			}

			bool linkDocument = actionCreateActivity.LinkDocument;
			int? attachmentAbsEntry = null;

			if (actionCreateActivity.AttachReport)
			{
				string attachReportTemplate = DiKeywordMapper.ReplaceKeywords(eventFormType, actionCreateActivity.AttachReportTemplate, externalFormPrintingData, executionSource);

				attachmentAbsEntry = AttachmentController.CreateAttachment(reportDocument, attachReportTemplate, actionCreateActivity.AttachReportType);
			}

			bool personal = actionCreateActivity.Personal;
			bool inactive = actionCreateActivity.Inactive;
			bool closed = actionCreateActivity.Closed;
			int assignedTo = actionCreateActivity.AssignedTo;
			bool reminder = actionCreateActivity.Reminder;
			double reminderPeriod = actionCreateActivity.ReminderPeriod;
			BoDurations reminderType = actionCreateActivity.ReminderType;
			CreateActivityUserType userType = actionCreateActivity.UserType;
			BoDurations durationType = actionCreateActivity.DurationType;
			int daysFromNow = actionCreateActivity.DaysFromNow;
			double duration = actionCreateActivity.Duration;
			B1Time time = actionCreateActivity.Time;

			// The configured subject is converted with Convert.ToInt32, so it must hold an
			// integer; an empty or missing subject becomes 0 and non-numeric text throws.
			int createActivity = CreateActivityController.CreateActivity(bp, remarks, content, activity, activityType, Convert.ToInt32(subject), createActivityContactPersonType, linkDocument, linkDocumentKey, linkDocumentType, attachmentAbsEntry, personal, inactive, closed, assignedTo, reminder, reminderPeriod, reminderType, userType, contactPersonCode, durationType, duration, daysFromNow, time);

			return new PerformActionResult(string.Format(Translation.CreatedActivityWithNumber, createActivity));
		}

		/// <summary>
		/// Adds an existing file, or all files directly inside an existing folder, to the list;
		/// anything else is skipped or raises FileNotFoundException depending on
		/// ignoreMissingAttachment.
		/// </summary>
		private static void HandleAdditionalAttachment(List<string> additionalAttachmentsList, string attachment, bool ignoreMissingAttachment)
        {
			if (File.Exists(attachment))
			{
				additionalAttachmentsList.Add(attachment);
			}
			else if (Directory.Exists(attachment))
			{
				// Directory.GetFiles without a search option returns only the folder's top-level
				// files, not those in subfolders.
				additionalAttachmentsList.AddRange(Directory.GetFiles(attachment));
			}
			else if (!ignoreMissingAttachment)
			{
				throw new FileNotFoundException(string.Format("Could not find the additional attachment: {0}. Please verify that the file exist and you have access to it.", attachment));
			}
        }

		/// <summary>
		/// Exports the report to a file whose name template is chosen by the BP's language, then
		/// optionally opens it; the exported path becomes the delivery-log note.
		/// </summary>
		private static PerformActionResult PerformActionSave(string eventFormType, ReportAction action, ReportDocument reportDocument, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
		{
			BusinessPartnerModel mainBp = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);

			// The keyword-expanded template is made file-safe, replacing disallowed characters
			// with "_".
			string templateFileName = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionSave.GetTemplateFileName(mainBp.Lang), externalFormPrintingData, executionSource);
			templateFileName = templateFileName.MakeFileSafe("_");
			
			// Export returns the final path, which may differ from the template, so it replaces
			// the name used afterwards.
			templateFileName = CrystalReportFileExporter.Export(reportDocument, action.ReportActionSave.ReportExportType, templateFileName);

			if (action.ReportActionSave.OpenAfterGeneration)
			{
				ExternalLauncher.Run(templateFileName);
			}

			return new PerformActionResult(templateFileName);
		}
		#endregion
		#region Helpers
		/// <summary>
		/// Picks the configuration for a form type: the BP-specific one for BP-controlled forms,
		/// else the default, else the first; returns null when the form type has no configurations.
		/// </summary>
		public static ReportConfiguration GetReportConfigurationToUse(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
		{
			string correctedFormTypeForExternalPrinting = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(eventFormType, externalFormPrintingData);
			ReportConfiguration bestReportConfiguration = null;

			ReportConfigurationCollection reportConfigurations = ReportConfigurationController.GetConfigurations();
			ReportConfigurationCollection possibleReportConfigurations = reportConfigurations.GetConfigurationsFromFormType(correctedFormTypeForExternalPrinting);
			if (possibleReportConfigurations.Count > 0) //There are possible configurations
			{
				// Only BP-controlled form types consult the business partner's own report
				// selection.
				if (ReportSelectionController.IsFormTypeBpControlled(correctedFormTypeForExternalPrinting))
				{
					bestReportConfiguration = GetBpSelectedReportConfiguration(eventFormType, possibleReportConfigurations, externalFormPrintingData, correctedFormTypeForExternalPrinting);
				}

				// A BP without a specific selection, or a form type that is not BP-controlled,
				// falls through to the default configuration.
				if (bestReportConfiguration == null)
				{
					bestReportConfiguration = possibleReportConfigurations.GetDefault(correctedFormTypeForExternalPrinting);
				}

				// With no default marked, the first configuration for the form type is used.
				if (bestReportConfiguration == null)
				{
					bestReportConfiguration = possibleReportConfigurations.GetFirst(correctedFormTypeForExternalPrinting);
				}
			}

			return bestReportConfiguration;
		}

		/// <summary>
		/// Looks up the report selection stored for the printed object's business partner; returns
		/// null when the object has no BP code.
		/// </summary>
		private static ReportConfiguration GetBpSelectedReportConfiguration(string eventFormType, ReportConfigurationCollection possibleReportConfigurations, ExternalFormPrintingData externalFormPrintingData, string correctFormTypeForExternalPrinting)
		{
		    ReportConfiguration bestReportConfiguration = null;
			string bpCode = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData).BpCode;
			if (!string.IsNullOrEmpty(bpCode))
			{
				bestReportConfiguration = ReportSelectionController.GetReportConfigurationFromBpAndFormType(bpCode, correctFormTypeForExternalPrinting, possibleReportConfigurations);
			}

			return bestReportConfiguration;
		}
		#endregion ------- HELPERS -------

        #region Notifications
        /// <summary>
        /// Sends a notification to the Notify handler, prefixing batch progress when a batch total
        /// is known.
        /// </summary>
        private void CreateNotification(string message, NotificationType type)
        {
            if (Notify != null)
            {
                // Example: count 3, total 10 and "Printing report" give "3/10: Printing report";
                // outside a batch or with total -1 the message is sent unchanged.
                if (_inBatchRun && _inBatchTotalCount != -1)
                {
                    message = string.Format("{0}/{1}: {2}", _inBatchCount, _inBatchTotalCount, message);
                }

                Notify(new NotificationEventArgs(message, type));
            }
        }
        #endregion
    }
}
