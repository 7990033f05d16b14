/*
 * Runs the report actions configured for a B1 form when a user event such as print, preview,
 * email, PDF or SMS arrives, then carries out the work those actions defer. A public ReactToEvent
 * overload corrects the event for browser access and enters ReactToNoneBatchRun, which picks a
 * report configuration, can block forms in Add or Update mode, and calls Execute for each
 * configuration line that reacts to the event. Execute loads one Crystal report per line, fills
 * its parameters and dispatches the line's action through PerformAction, which can recurse into
 * multiple or conditional sub-actions. Email and SQL actions only queue CreatedEmail and SqlAction
 * objects in a shared PostExecutionResult. The emails are sent after all lines finish, and the SQL
 * runs last and only when no error was collected. Progress messages reach subscribers through the
 * Notify event.
 */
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
using Elderix.Crystal.Model;
using Elderix.Utilities;
using Elderix.Zip.Control;
using CrystalDecisions.CrystalReports.Engine;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Dialogs;
using Shared.Control;
using Shared.Model;
using CrystalReportFileExporter = B1Print.Control.Functions.CrystalReportFileExporter;
using CrystalReportPrinter = B1Print.Control.Functions.CrystalReportPrinter;
using QueryParsingOptions = SBO.QueryParsingOptions;

namespace B1Print.Control.UI
{
    //NOTE Event on the form should be hidden when this controller is used.
    public class UiReportExecutionController
    {
        /// <summary>
        /// Signature for Notify subscribers; each call carries one message text and its
        /// NotificationType.
        /// </summary>
        public delegate void NotificationDelegate(NotificationEventArgs e);

        /// <summary>
        /// Raised through CreateNotification: Warning messages while a line is prepared or an
        /// action runs, and one Success once a run reports itself executed. When no handler is
        /// attached the messages are dropped.
        /// </summary>
        public event NotificationDelegate Notify;

        /// <summary>
        /// React to events, eg. buttons pressed.
        /// </summary>
        /// <param name="eventForm">The event's form calles Print, Screenshot som.</param>
        /// <param name="reportEvent">The event call. Eg. Print screen, send email etc.</param>
        /// <param name="doAddAndUpdateBlockCheck">If the current form is in Add or Update-mode then it's not possible to some actions, eg. printing and preview.</param>
        /// <returns>Wether a reaction occured. Eg. if no reactions occured because the event didn't match interest then false is returned.</returns>
        public ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, bool doAddAndUpdateBlockCheck, ExecutionSource executionSource)
        {
            // Every public overload first passes the event through
            // GetCorrectedReportEventForBrowserMode, so the rest of the class only sees the
            // corrected event. This one gives no data-object key and no overriding configuration,
            // so the configuration is looked up from the form.
            return ReactToNoneBatchRun(eventForm, BrowserAccessController.GetCorrectedReportEventForBrowserMode(reportEvent), null, null, doAddAndUpdateBlockCheck, executionSource);
        }

        public ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, ReportConfiguration overriddenConfigurationToUse, bool doAddAndUpdateBlockCheck, ExecutionSource executionSource)
        {
            // Same path as the first overload, but the given configuration is used instead of the
            // one GetReportConfigurationToUse would pick; passing null falls back to that lookup.
            return ReactToNoneBatchRun(eventForm, BrowserAccessController.GetCorrectedReportEventForBrowserMode(reportEvent), null, overriddenConfigurationToUse, doAddAndUpdateBlockCheck, executionSource);
        }

        public ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey, ExecutionSource executionSource)
        {
            // This overload always skips the Add/Update-mode block check and forwards the
            // data-object key into EventParameters, where the keyword and parameter mappers
            // receive it.
            return ReactToNoneBatchRun(eventForm, BrowserAccessController.GetCorrectedReportEventForBrowserMode(reportEvent), formDataObjectKey, null, false, executionSource);
        }

        /// <summary>
        /// Wraps one run: performs the report actions, then sends the queued emails, then executes
        /// the queued SQL. The order matters because the SQL must only run after the emails have
        /// gone out.
        /// </summary>
        private ExecutionResult ReactToNoneBatchRun(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey, ReportConfiguration overriddenConfigurationToUse, bool doAddAndUpdateBlockCheck, ExecutionSource executionSource)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiReactToNoneBatchRunBegin, ExtendedLogCategory.DebugTest);

            // Shared collector for deferred work: PerformActionEmail and PerformActionSQL add to
            // it during the run instead of acting at once, and this method consumes it afterwards.
            PostExecutionResult postExecutionResult = new PostExecutionResult();
            // A fresh GUID identifies this run. It is stored on each queued SqlAction and
            // CreatedEmail, so all deferred items of one run carry the same identifier.
            var executionResult = ReactToEvent(eventForm, reportEvent, formDataObjectKey, overriddenConfigurationToUse, doAddAndUpdateBlockCheck, postExecutionResult, Guid.NewGuid().ToString(), executionSource);
            // Deferred work is only carried out when the run reports itself executed. A blocked
            // run, a missing configuration or a failed last line leaves the queued emails and SQL
            // untouched.
            if (executionResult.Executed)
            {
                UiCreatedEmailController createdEmailController = new UiCreatedEmailController();
                // The email controller's notifications go to Module.ShowNotificationFromExecution,
                // not to this class's Notify subscribers.
                createdEmailController.Notify += Module.ShowNotificationFromExecution;
                // SendEmails yields entries whose Value is an ExecutionError. Only those values
                // are appended, so sending failures join the errors collected by Execute in one
                // list.
                executionResult.Errors.AddRange(createdEmailController.SendEmails(postExecutionResult.CreatedEmails, eventForm, executionSource, executionResult.EventParameters)
                    .Select(executionError =>
                    {
                        return executionError.Value;
                    }));

                // Any error, whether from report generation or from sending, suppresses every
                // queued SQL action.
                if (executionResult.Errors.Count == 0)
                {
                    //NOTE outlook 2007 needs to have the email sent before updating the sql excist the below if the sql contains update activities
                    //which is the case whe the email is being sent thought the connected contact person.
                    foreach (var sqlAction in postExecutionResult.SqlActions)
                    {
                        // The actions run in the order they were queued, and the errors returned
                        // by each are appended before the next one runs.
                        executionResult.Errors.AddRange(SqlActionHelper.ExecuteSql(sqlAction)); 
                    }
                }
            }

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiReactToNoneBatchRunEnd, ExtendedLogCategory.DebugTest);

            return executionResult;
        }

        /// <summary>
        /// Chooses the configuration, applies the optional Add/Update block and runs Execute. The
        /// PostExecutionResult and run GUID are passed through unchanged so that deferred items
        /// land in the caller's collector.
        /// </summary>
        private ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey, ReportConfiguration overriddenConfigurationToUse, bool doAddAndUpdateBlockCheck, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiReactToEventBegin, ExtendedLogCategory.DebugTest);

            // Default result for the case where no configuration is found. It is created with
            // false and an empty error list and is returned unchanged if no later step replaces
            // it.
            ExecutionResult result = new ExecutionResult(false, new List<ExecutionError>(), null);
            // An overriding configuration takes precedence. Otherwise GetReportConfigurationToUse
            // chooses one by form type and business partner, and a null from it means nothing is
            // done.
            ReportConfiguration reportConfigurationToUse = overriddenConfigurationToUse ?? GetReportConfigurationToUse(eventForm);
            if (reportConfigurationToUse != null)
            {
                if (doAddAndUpdateBlockCheck)
                {
                    // The block applies only while the form is in Add or Update mode; in any other
                    // mode the check is skipped even when requested.
                    if (eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        // Here execute means that the configuration has an action for this button.
                        // When it ends up true, the run is blocked rather than performed.
                        bool execute = false;
                        switch (reportEvent)
                        {
                            case ReportEvent.PrintButton:
                                // Each button maps to its matching action property, and one
                                // configuration line with that action is enough. Example: a
                                // PrintButton event with a single line whose PrintAction is set
                                // gives true.
                                execute = reportConfigurationToUse.Lines.Any(x => x.PrintAction != null);
                                break;
                            case ReportEvent.PrintPreviewButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.PreviewAction != null);
                                break;
                            case ReportEvent.EmailButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.EmailAction != null);
                                break;
                            case ReportEvent.PdfButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.PdfAction != null);                                
                                break;
                            case ReportEvent.WordButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.WordAction != null);
                                break;
                            case ReportEvent.ExcelButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.ExcelAction != null);
                                break;
                            case ReportEvent.SmsButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.SmsAction != null);
                                break;
                            case ReportEvent.FaxButton:
                                execute = reportConfigurationToUse.Lines.Any(x => x.FaxAction != null);
                                break;
                        }

                        // The second switch lists the same eight buttons. For any other event,
                        // execute stays false and the run is never blocked.
                        switch (reportEvent)
                        {
                            case ReportEvent.PrintButton:
                            case ReportEvent.PrintPreviewButton:
                            case ReportEvent.EmailButton:
                            case ReportEvent.PdfButton:
                            case ReportEvent.WordButton:
                            case ReportEvent.ExcelButton:
                            case ReportEvent.SmsButton:
                            case ReportEvent.FaxButton:
                                // With draft printing allowed, forms whose status value is "6" are
                                // let through. Sales or purchase documents read it from combo box
                                // 81, and form types 940 and 1250000940 read it from user data
                                // source SYS_109.
                                if (BaseConfigurationController.GetBaseConfiguration().AllowDraftPrinting)
                                {
                                    if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
                                    {
                                        if (eventForm.ComboBoxes["81"].SelectedValue == "6")
                                        {
                                            execute = false;
                                        }
                                    }
                                    else if (eventForm.TypeEx == "940" || eventForm.TypeEx == "1250000940")
                                    {
                                        if (eventForm.UserDatasources["SYS_109"].ValueAsString == "6")
                                        {
                                            execute = false;
                                        }
                                    }
                                }

                                // Blocking returns at once with the translated message, so no
                                // report is loaded and no action runs.
                                if (execute)
                                {
                                    result.Blocked = true;
                                    result.BlockedMessage = LRF.Translation.CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode;
                                    return result;
                                }
                                break;
                        }
                    }
                }

                try
                {
                    // EventParameters bundles the chosen configuration with the optional
                    // data-object key and is handed to every mapper and action in the run.
                    EventParameters eventParameters = new EventParameters(reportConfigurationToUse, formDataObjectKey);

                    // Execute replaces the default result, so its success flag, errors and
                    // mark-as-printed value become this method's result.
                    result = Execute(reportEvent, eventForm, eventParameters, postExecutionResult, runGuid);

                    if (result.Executed)
                    {
                        CreateNotification(LRF.Translation.GenerationComplete, NotificationType.Success);
                    }
                }
                catch (Exception ex)
                {
                    // Only an error recognised as a missing Crystal Reports runtime for this
                    // execution source is swallowed, and the default result is then returned. All
                    // other exceptions propagate to the caller.
                    if (MissingCrystalReportRuntimeController.ErrorIsRegardingMissingCrystalRuntime(executionSource, ex))
                    {
                        //NOTE ignore this silently as it's seems to be imposible to find any reason the runtime components is missing besides it just doesn't exist
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiReactToEventEnd, ExtendedLogCategory.DebugTest);

            return result;
        }

        /// <summary>
        /// Walks the configuration lines that react to the event and, for each one, loads its
        /// report, sets the parameters and performs its action. Errors raised by known actions are
        /// gathered into one result.
        /// </summary>
        private ExecutionResult Execute(ReportEvent reportEvent, B1Form eventForm, EventParameters eventParameters, PostExecutionResult postExecutionResult, string runGuid)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiExcuteBegin, ExtendedLogCategory.DebugTest);

            List<ExecutionError> errors = new List<ExecutionError>();

            // success is set to true at the start of every matching line and to false when that
            // line fails, so the returned flag reflects the last matching line. With no matching
            // line it stays false.
            bool success = false;
            // markAsPrinted only ever moves from false to true. It is set here from a line's top
            // action, and by sub-actions inside PerformAction through the ref parameter.
            bool markAsPrinted = false;
            // Only non-null lines that react to this event and have a Crystal report definition
            // are processed, in configuration order.
            foreach (var configurationLine in eventParameters.ReportConfiguration.Lines.Where(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(reportEvent) && configurationLine.CrystalReportDefinition != null))
            {
                success = true;
                CreateNotification(LRF.Translation.GettingReportToUse, NotificationType.Warning);
                ReportAction actionToPerform = null;
                Report reportToUse = null;
                try
                {
                    // Parameter values are read from the form once per line and used twice: to
                    // load the report and to set its parameters.
                    Dictionary<string, object> parameters = UiCrystalReportParameterMapper.MapParameters(eventForm, configurationLine.CrystalReportDefinition.Parameters, eventParameters);                    
                    reportToUse = GetReportToUse(configurationLine, parameters, eventForm, eventParameters);
                    // GetReportToUse returns a Report with a null document when loading failed,
                    // after it has already shown the error. This line is then marked failed
                    // without throwing.
                    if (reportToUse.ReportDocument != null)
                    {
                        CrystalReportController.SetParameters(reportToUse.ReportDocument, parameters);

                        // The action is chosen from the event and the line only after the report
                        // has loaded, so a load failure never reaches an action.
                        actionToPerform = ReportExecutionControllerHelper.GetActionToPerform(reportEvent, configurationLine);
                        if (!markAsPrinted)
                        {
                            markAsPrinted = actionToPerform.MarkAsPrinted;
                        }
                        PerformAction(actionToPerform, reportToUse, eventForm, postExecutionResult, runGuid, eventParameters, ref markAsPrinted);
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    //NOTE This might happen if the action was performerd on a documents that had statue closed or got cancelled because of down payment
                    //which causes SAP to show a Invalid - Document not updateable error - this is only "valid for cancel/draft to invoice", "sales draft to sales order",
                    //"sales draft to delivery", "sales draft to return", "sales draft to invoice"
                    success = false;
                    // Once an action is known, its failure is recorded and the loop continues with
                    // the next line. A failure before that point, such as in parameter mapping, is
                    // rethrown and ends the whole run.
                    if (actionToPerform != null)
                    {
                        string errorMessage = string.Format("Error performing action: [{0}] ({1})", actionToPerform, ex.Message);
                        errors.Add(new ExecutionError(errorMessage, ex));
                        if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                        {
                            // The error-log entry is cut to 254 characters by ShortenString.
                            UiErrorLogController.AddErrorLogEntry(actionToPerform, errorMessage.ShortenString(254), eventForm, eventParameters);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // The finally block closes and disposes the report after every line, success
                    // or not, unless an action set CanBeDisposed to false. ShowReport does this so
                    // the viewer keeps the document.
                    if (reportToUse != null && reportToUse.ReportDocument != null && reportToUse.CanBeDisposed)
                    {
                        reportToUse.ReportDocument.Close();
                        reportToUse.ReportDocument.Dispose();
                    }
                }
            }

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiExcuteEnd, ExtendedLogCategory.DebugTest);

            // The returned errors hold only action failures; failures that were rethrown never
            // reach this point.
            return new ExecutionResult(success, errors, markAsPrinted, eventParameters);
        }

        /// <summary>
        /// Opens the line's Crystal report with connection data chosen by the definition's
        /// data-source mode. Load failures are reported to the user and turned into a Report with a
        /// null document instead of an exception.
        /// </summary>
        private Report GetReportToUse(ReportConfigurationLine configurationLine, Dictionary<string, object> parameters, B1Form eventForm, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiGetReportToUseBegin, ExtendedLogCategory.DebugTest);

            // Connection details of the company database are fetched up front. Its username and
            // password are the defaults for every data-source mode except a custom connection.
            DatabaseInformation datbaseInformation = DatabaseInformationController.GetDatabaseInformation();
            ReportDocument reportDocument = null;
            // The configured path passes through ReplaceSharedFolder before use, and this final
            // path is the one the error form shows.
            string reportPath = ReportExecutionControllerHelper.ReplaceSharedFolder(configurationLine.CrystalReportDefinition.CrystalReportFilePath);
            try
            {
                string databaseUsername = datbaseInformation.DatabaseUsername;
                string databasePassword = datbaseInformation.DatabasePassword;
                // These locals default to no server, no database and no switching. Only the modes
                // that need them fill them in before jumping to the AsInReport case.
                bool integratedSecurity = false;
                string db = null;
                string serverDotOrSomeOtherSpecialInstanceName = null;
                bool makePropertySwitching = false;
                bool databaseDefinedOnlyOnMainReportsObjectForTheme = false;
                // The database kind follows the add-on's own connection, HANA or SQL Server,
                // unless a custom connection overrides it.
                DatabaseSource databaseSource = SBO.QuariFen.Addon.IsHanaConnection ? Elderix.Crystal.Model.DatabaseSource.Hana : Elderix.Crystal.Model.DatabaseSource.MicrosoftSqlServer;
                // Each mode fills the connection values and then jumps with goto case to
                // AsInReport, the only case that loads the document. Example: ThisDatabase sets
                // server, database and integrated security, turns property switching on, then
                // loads.
                switch (configurationLine.CrystalReportDefinition.ReportDataSource)
                {
                    case ReportDatasource.ThisDatabase:
                        serverDotOrSomeOtherSpecialInstanceName = datbaseInformation.Server;
                        db = datbaseInformation.Database;
                        integratedSecurity = datbaseInformation.UseIntegratedSecurity;
                        makePropertySwitching = true;
                        goto case ReportDatasource.AsInReport;
                    case ReportDatasource.ThisDatabaseCompatibleConnection:
                        serverDotOrSomeOtherSpecialInstanceName = datbaseInformation.Server;
                        db = datbaseInformation.Database;
                        integratedSecurity = datbaseInformation.UseIntegratedSecurity;
                        makePropertySwitching = true;
                        // This mode differs from ThisDatabase only in also setting
                        // databaseDefinedOnlyOnMainReportsObjectForTheme.
                        databaseDefinedOnlyOnMainReportsObjectForTheme = true;
                        goto case ReportDatasource.AsInReport;
                    case ReportDatasource.CustomConnection:
                        string customReportDataSource = configurationLine.CrystalReportDefinition.CustomReportDataSource;
                        AdditionalDatabaseInformation adi = AdditionalDatabaseInformationController.GetByKey(customReportDataSource);
                        // A custom connection code that no longer resolves throws here. The catch
                        // below turns that into the error form and a null document.
                        if (adi == null)
                        {
                            throw new Exception(string.Format(LRF.Translation.TheCustomReportConnectionWithCodeNoLongerExist, customReportDataSource));
                        }
                        serverDotOrSomeOtherSpecialInstanceName = adi.DatabaseServer;
                        db = adi.Database;
                        integratedSecurity = adi.UseIntegratedSecurity;
                        databaseUsername = adi.DatabaseUsername;
                        databasePassword = adi.DatabasePassword;
                        // The custom connection's own server type decides between HANA and SQL
                        // Server, independent of the add-on's connection.
                        databaseSource = adi.ServerTypeAsEnum == BoDataServerTypes.dst_HANADB ? Elderix.Crystal.Model.DatabaseSource.Hana : Elderix.Crystal.Model.DatabaseSource.MicrosoftSqlServer;
                        makePropertySwitching = true;
                        goto case ReportDatasource.AsInReport;
                    case ReportDatasource.AsInReport:
                        // When AsInReport is reached directly, it passes a null server and
                        // database, the company credentials and no property switching.
                        reportDocument = CrystalReportController.GetReportDocument(reportPath, serverDotOrSomeOtherSpecialInstanceName, db, databaseUsername, databasePassword, integratedSecurity, databaseDefinedOnlyOnMainReportsObjectForTheme, makePropertySwitching, parameters, databaseSource);
                        break;
                    default:
                        // An unknown data-source value also ends up in the catch below.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                // Any load failure is shown to the user here and is not rethrown, so
                // reportDocument stays null.
                CrystalErrorForm.OpenForm(ex, reportPath, new AdditionalInformation("SAP Crystal Reports runtime engine for .NET Framework (13.x)", "B1 Print & Delivery"));
                if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                {
                    UiErrorLogController.AddErrorLogEntry(null, ex.ToString().ShortenString(254), eventForm, eventParameters);
                }
            }
            // The returned Report is disposable by default. Execute checks its document for null
            // before using it.
            var report = new Report(reportDocument, canBeDisposed: true);

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiGetReportToUseEnd, ExtendedLogCategory.DebugTest);

            return report;
        }

        /// <summary>
        /// Dispatches one action by type. Multiple and conditional actions recurse into their
        /// sub-actions on the same report, and the ref flag lets any of them raise mark-as-printed.
        /// </summary>
        private void PerformAction(ReportAction action, Report report, B1Form eventForm, PostExecutionResult postExecutionResult, string runGuid, EventParameters eventParameters, ref bool markAsPrinted)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionBegin, ExtendedLogCategory.DebugTest);

            // A null action does nothing except write the log entries.
            if (action != null)
            {
                // result starts with empty notes, so ShowReport and the multiple and conditional
                // cases still produce a delivery-log entry with empty notes. Cases that return
                // null skip the entry.
                PerformActionResult result = new PerformActionResult(string.Empty);
                switch (action.Type)
                {
                    case ReportActionType.ShowReport:
                        CreateNotification(LRF.Translation.DisplayingReport, NotificationType.Warning);
                        string activeMdiChildName = null;
                        // The viewer gets the form's unique ID as its MDI parent name, except for
                        // configurations whose type code is 00000035, which get null.
                        if (eventParameters.ReportConfiguration.Type.Code != "00000035")
                        {
                            activeMdiChildName = eventForm.UniqueID;
                        }
                        // Under browser access, the document goes to
                        // CrystalReportBrowserAccessController instead of the desktop viewer.
                        if (SBO.QuariFen.Addon.IsBrowserAccess())
                        {
                            CrystalReportBrowserAccessController.HandleBrowserAccess(report.ReportDocument);
                        }
                        else
                        {
                            CrystalReportDisplayer.Show(action, report.ReportDocument, activeMdiChildName, eventParameters.ReportConfiguration);
                        }
                        // The document now belongs to the viewer, so Execute's finally block must
                        // not close it.
                        report.CanBeDisposed = false;
                        break;

                    case ReportActionType.PrintReport:
                        CreateNotification(LRF.Translation.PrintingReport, NotificationType.Warning);
                        result = PerformActionPrint(action, report, eventForm, eventParameters);
                        break;

                    case ReportActionType.SaveReport:
                        CreateNotification(LRF.Translation.SavingReport, NotificationType.Warning);
                        result = PerformActionSave(action, report.ReportDocument, eventForm, eventParameters);
                        break;

                    case ReportActionType.EmailReport:
                        CreateNotification(LRF.Translation.CreatingEmail, NotificationType.Warning);
                        result = PerformActionEmail(action, report.ReportDocument, eventForm, postExecutionResult, runGuid, eventParameters);
                        break;

                    case ReportActionType.SqlAction:
                        CreateNotification(LRF.Translation.PreparingSQL, NotificationType.Warning);
                        result = PerformActionSQL(eventForm, action, postExecutionResult, runGuid, eventParameters);
                        break;

                    case ReportActionType.MultipleActions:
                        // Sub-actions run in order on the same report and share the run GUID and
                        // the post-execution collector.
                        foreach (ReportAction subAction in action.ReportActionMultiple.SubActions)
                        {
                            // A directly nested multiple action is rejected only when the loop
                            // reaches it, after earlier sub-actions have already run.
                            if (subAction.Type == ReportActionType.MultipleActions)
                            {
                                throw new ApplicationException("It is not allowed to have a multiple action as a sub-action for another multiple-action. Please correct the configuration");
                            }

                            // A sub-action can raise the caller's markAsPrinted flag through the
                            // ref parameter before it runs; the flag is never reset.
                            if (subAction.MarkAsPrinted && !markAsPrinted)
                            {
                                markAsPrinted = true;
                            }

                            PerformAction(subAction, report, eventForm, postExecutionResult, runGuid, eventParameters, ref markAsPrinted);
                        }
                        break;

                    case ReportActionType.CreateActivity:
                        CreateNotification(LRF.Translation.CreatingActivity, NotificationType.Warning);
                        result = PerformActionCreateActivity(action, report.ReportDocument, eventForm, eventParameters);
                        break;

                    case ReportActionType.ConditionalAction:
                        // The condition query decides which sub-actions apply. An empty list means
                        // nothing happens for this action.
                        List<ReportAction> conditionalActions = GetConditionalActions(action, eventForm, eventParameters);
                        if (conditionalActions.Count > 0)
                        {
                            // Unlike the multiple case, this nesting check covers the whole list
                            // before any conditional sub-action executes.
                            if (conditionalActions.Any(x => x.Type == ReportActionType.ConditionalAction))
                            {
                                throw new ApplicationException("It is not allowed to have conditional actions as a sub-action for another conditional-action. Please correct the configuration");
                            }

                            foreach (ReportAction conditionalAction in conditionalActions)
                            {
                                if (conditionalAction.MarkAsPrinted && !markAsPrinted)
                                {
                                    markAsPrinted = true;
                                }

                                PerformAction(conditionalAction, report, eventForm, postExecutionResult, runGuid, eventParameters, ref markAsPrinted);
                            }
                        }
                        break;

                    case ReportActionType.InternalMessage:
                        CreateNotification(LRF.Translation.CreatingInternalMessage, NotificationType.Warning);
                        result = PerformInternalMessage(action, report.ReportDocument, eventForm, eventParameters);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // When the base configuration enables the delivery log, an entry is written for
                // every performed action, with each sub-action logged on its own as well.
                if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog && result != null)
                {
                    UiDeliveryLogController.AddDeliveryLogEntry(action, result.Notes, eventForm, eventParameters);
                }
            }

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionEnd, ExtendedLogCategory.DebugTest);
        }

        /// <summary>
        /// Sends a B1 internal message whose subject and body are keyword-resolved in the business
        /// partner's language, optionally linked to the form's document and carrying the report as
        /// an attachment.
        /// </summary>
        private PerformActionResult PerformInternalMessage(ReportAction action, ReportDocument reportDocument, B1Form eventForm, EventParameters eventParameters)
        {
            ReportActionInternalMessage actionInternalMessage = action.ReportActionInternalMessage;
            // Recipients come from the configured user string through UserController.
            List<string> messageRecievers = UserController.GetUsersFromStringWithUsers(actionInternalMessage.Users);
            // The business partner's language is the culture for every keyword replacement in the
            // message.
            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            string subject = UiKeywordMapper.ReplaceKeywords(eventForm, actionInternalMessage.Subject, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            string message = UiKeywordMapper.ReplaceKeywords(eventForm, actionInternalMessage.Message, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            BoMsgPriorities priority = actionInternalMessage.Priority;
            BoObjectTypes? objectToLinkTo = null;
            string objectKeyToLinkTo = null;
            // Only with AddInternalLink does the message reference the form's document: it uses
            // the document key and the object ID derived from the form type, converted to
            // BoObjectTypes.
            if (actionInternalMessage.AddInternalLink)
            {
                objectKeyToLinkTo = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm).ToString();
                objectToLinkTo = (BoObjectTypes)Convert.ToInt32(B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx).ToString());
            }
            int? attachmentEntity = null;
            // With AttachReport, the report is exported under a keyword-based name and stored as
            // an attachment whose entry number is passed on; otherwise it stays null.
            if (actionInternalMessage.AttachReport)
            {
                string attachmentFileName = UiKeywordMapper.ReplaceKeywords(eventForm, actionInternalMessage.AttachReportTemplate, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
                attachmentEntity = AttachmentController.CreateAttachment(reportDocument, attachmentFileName, actionInternalMessage.AttachReportType);
            }
            var internalLinkTitle = UiKeywordMapper.ReplaceKeywords(eventForm, actionInternalMessage.InternalLinkTitle, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            var internalLinkDescription = UiKeywordMapper.ReplaceKeywords(eventForm, actionInternalMessage.InternalLinkDescription, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            CreateInternalMessage.SendInternalMessage(messageRecievers,
                                                      subject,
                                                      message,
                                                      priority,
                                                      objectToLinkTo,
                                                      objectKeyToLinkTo,
                                                      internalLinkTitle,
                                                      internalLinkDescription,
                                                      attachmentEntity);
            // The delivery-log note lists the configured user string as written and the resolved
            // subject.
            return new PerformActionResult("To: " + actionInternalMessage.Users + ": subject: " + subject);
        }

        /// <summary>
        /// Selects the sub-actions of a conditional action by running its condition query against
        /// the form's data.
        /// </summary>
        private List<ReportAction> GetConditionalActions(ReportAction action, B1Form eventForm, EventParameters eventParameters)
        {
            string queryToExecute = action.ReportActionConditionalAction.ConditionQuery;
            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            queryToExecute = UiKeywordMapper.ReplaceKeywords(eventForm, queryToExecute, eventParameters.FormDataObjectKey, bp.Lang, eventParameters);

            // The keyword-resolved query runs through the best available data layer with MSSQL
            // 2016 code handling, and its single value is upper-cased.
            string result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(queryToExecute, QueryParsingOptions.HandleMSSQL2016Code).ToUpperInvariant();

            // Matching is case-insensitive because both sides are upper-cased, and every entry
            // with a matching key is returned in stored order. Example: a query result of 'yes'
            // against keys 'YES' and 'NO' returns the action under 'YES'.
            return action.ReportActionConditionalAction.PossibleActions.Where(x => x.Key.ToUpperInvariant() == result).Select(x => x.Value).ToList();
        }

        private PerformActionResult PerformActionSQL(B1Form eventForm, ReportAction action, PostExecutionResult postExecutionResult, string runGuid, EventParameters eventParameters)
        {
            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            // The SQL keywords are replaced now, while the form still holds the values. The SQL
            // itself runs later in ReactToNoneBatchRun, after the emails are sent and only if no
            // error occurred.
            var sql = new SqlAction(UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionSql.Sql, eventParameters.FormDataObjectKey, bp.Lang, eventParameters),
                                    action,
                                    runGuid);
            postExecutionResult.SqlActions.Add(sql);
            // The empty note means the delivery-log entry for the SQL action does not contain its
            // text.
            return new PerformActionResult(string.Empty);
        }

        /// <summary>
        /// Resolves the copy count and page range, lets the user choose a printer when configured,
        /// prints, and reports the printer name and copies for the delivery log.
        /// </summary>
        private PerformActionResult PerformActionPrint(ReportAction action, Report report, B1Form eventForm, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionPrintBegin, ExtendedLogCategory.DebugTest);

            // Copies, from-page and to-page are each resolved the same way: keyword replacement,
            // then the SQL-prefixed replacement when present, then an invariant-culture integer
            // parse that throws on failure. Copies has no default, so an empty value fails.
            string numberOfCopies = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionPrint.NumberOfCopies, eventParameters.FormDataObjectKey, eventParameters: eventParameters);
            if (B1DynamicSyntax.IsSqlPrefixed(numberOfCopies))
            {
                numberOfCopies = B1DynamicSyntax.HandleSpecialSqlReplacement(numberOfCopies);
            }
            if (!int.TryParse(numberOfCopies, NumberStyles.Integer, CultureInfo.InvariantCulture, out var actionPrintNumberOfCopies))
            {
                throw new ApplicationException(string.Format(LRF.Translation.NumberOfCopiesCouldNotBeDetermined, action.ReportActionPrint.NumberOfCopies));
            }

            string fromPage = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionPrint.FromPage, eventParameters.FormDataObjectKey, eventParameters: eventParameters);
            // An empty from-page means page 1.
            if (string.IsNullOrWhiteSpace(fromPage))
            {
                fromPage = "1";
            }
            if (B1DynamicSyntax.IsSqlPrefixed(fromPage))
            {
                fromPage = B1DynamicSyntax.HandleSpecialSqlReplacement(fromPage);
            }
            if (!int.TryParse(fromPage, NumberStyles.Integer, CultureInfo.InvariantCulture, out var actionPrintFromPage))
            {
                throw new ApplicationException(string.Format(LRF.Translation.PrintFromPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration, action.ReportActionPrint.FromPage));
            }

            string toPage = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionPrint.ToPage, eventParameters.FormDataObjectKey, eventParameters: eventParameters);
            // An empty to-page becomes 9999, so an unset range prints pages 1 to 9999. Example:
            // from '' and to '3' gives pages 1 to 3.
            if (string.IsNullOrWhiteSpace(toPage))
            {
                toPage = "9999";
            }
            if (B1DynamicSyntax.IsSqlPrefixed(toPage))
            {
                toPage = B1DynamicSyntax.HandleSpecialSqlReplacement(toPage);
            }
            if (!int.TryParse(toPage, NumberStyles.Integer, CultureInfo.InvariantCulture, out var actionPrintToPage))
            {
                throw new ApplicationException(string.Format(LRF.Translation.PrintToPageCouldNotBeDeterminedBasedOnPleaseCheckTheConfiguration, action.ReportActionPrint.ToPage));
            }

            PrinterSettings printerSettings = null;
            // With UsePrinterDialog the user picks the printer. The dialog starts with the parsed
            // copy count, allows page ranges and preselects any configured printer.
            if (action.ReportActionPrint.UsePrinterDialog)
            {
                PrintDialog printDialog = new PrintDialog
                {
                    PrinterSettings = { Copies = (short)actionPrintNumberOfCopies },
                    AllowSomePages = true,
                };
                if (!string.IsNullOrEmpty(action.ReportActionPrint.PrinterName))
                {
                    printDialog.PrinterSettings.PrinterName = action.ReportActionPrint.PrinterName;
                }
                var choice = PrinterDialog.ChoosePrinter(printDialog);                
                if (choice != null)
                {
                    printerSettings = choice;
                }
                else
                {
                    // Cancelling the dialog returns null: nothing is printed and, because
                    // PerformAction skips null results, no delivery-log entry is written.
                    return null;
                }
            }
                       
            // printerSettings is null unless the dialog was used; the configured printer name,
            // copies and page range are passed in either case.
            CrystalReportPrinter.Print(report.ReportDocument, action.ReportActionPrint.PrinterName, actionPrintNumberOfCopies, actionPrintFromPage, actionPrintToPage, printerSettings);

            // The printer named in the log note is the dialog's choice, else the configured
            // printer, else the translated default-printer text.
            string printerName;
            if (printerSettings != null)
            {
                printerName = printerSettings.PrinterName;
            }
            else
            {
                printerName = string.IsNullOrEmpty(action.ReportActionPrint.PrinterName) ? LRF.Translation.DefaultPrinter : action.ReportActionPrint.PrinterName;
            }

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionPrintEnd, ExtendedLogCategory.DebugTest);

            return new PerformActionResult(string.Format(LRF.Translation.PrintedOnPrinterCopies, printerName, actionPrintNumberOfCopies));
        }        

        /// <summary>
        /// Builds an email for later sending: it resolves recipients and texts, exports the report
        /// and gathers additional files into a per-action temp folder, then queues the result.
        /// </summary>
        private PerformActionResult PerformActionEmail(ReportAction action, ReportDocument reportDocument, B1Form eventForm, PostExecutionResult postExecutionResult, string runGuid, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionEmailBegin, ExtendedLogCategory.DebugTest);

            // The business partner supplies the language for the localized subject, body and
            // file-name templates, and the BP code stored on the email.
            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            var emails = UiEmailMapper.GetEmails(eventForm, action.ReportActionEmail.Recipients, eventParameters.FormDataObjectKey, bp, eventParameters);
            var subject = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.GetSubject(bp.Lang), eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            var body = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.GetBody(bp.Lang), eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);

            //NOTE Due to possible network attacks we save to the local drive. This require that the temp folder is available
            //     to save the xls file.
            string tempFolder = Path.GetTempPath() + "\\B1PRINT_" + Guid.NewGuid();
            // attachments holds the exported report and any zip archive, while otherAttachments
            // holds additional files that are sent as they are.
            List<string> attachments = new List<string>();
            List<string> otherAttachments = new List<string>();
            // NoType means the email carries no exported report.
            if (action.ReportActionEmail.AttachmentType != ReportExportType.NoType)
            {
                // The folder is created here when there is a report attachment. A zip of
                // additional attachments also writes into this folder, and creates it on that
                // path as well.
                Directory.CreateDirectory(tempFolder);

                //NOTE Due to possible network attacks we save to the local drive. This require that the temp folder is available
                //     to save the xls file.                
                string filePathWhereAttachmentIsToBeCreated = tempFolder + "\\" + FileMapper.MakeFileSafe(UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.GetAttachmentFileTemplate(bp.Lang), eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters), "_");
                // Export returns the final path, which can differ from the requested one, so the
                // returned path is the one that gets attached.
                filePathWhereAttachmentIsToBeCreated = CrystalReportFileExporter.Export(reportDocument, action.ReportActionEmail.AttachmentType, filePathWhereAttachmentIsToBeCreated);
                attachments.Add(filePathWhereAttachmentIsToBeCreated);
            }

            // Additional attachments are a semicolon-separated list, and empty entries are
            // dropped. Example: 'a.pdf;;b.pdf' yields two entries.
            if (!string.IsNullOrEmpty(action.ReportActionEmail.AdditionalAttachments))
            {
                string[] additionalAttachments = action.ReportActionEmail.AdditionalAttachments.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string attachment in additionalAttachments)
                {
                    string additionalAttachmentValue = UiKeywordMapper.ReplaceKeywords(eventForm, attachment, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
                    // After keyword replacement, every entry goes through the SQL replacement. A
                    // multi-value result is expanded into several paths, and an empty result is
                    // skipped.
                    additionalAttachmentValue = B1DynamicSyntax.HandleSpecialSqlReplacement(additionalAttachmentValue);

                    if (additionalAttachmentValue.IsSqlMultiPrefixed())
                    {
                        var multiValues = additionalAttachmentValue.HandleSpecialSqlMultiReplacement();
                        foreach (var multiAttachment in multiValues)
                        {
                            HandleAdditionalAttachment(otherAttachments, multiAttachment, action.ReportActionEmail.IgnoreMissingAdditionalAttachments);
                        }
                    }
                    else if(!string.IsNullOrEmpty(additionalAttachmentValue))
                    {
                        HandleAdditionalAttachment(otherAttachments, additionalAttachmentValue, action.ReportActionEmail.IgnoreMissingAdditionalAttachments);
                    }
                }

                // With compression on, all collected additional files are zipped into one archive
                // inside the temp folder.
                if (action.ReportActionEmail.CompressAdditionalAttachments)
                { 
                    // The zip name comes from dynamic keywords on row 0 and is trimmed; a blank
                    // result falls back to the translated Attachments text.
                    string fileName = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, action.ReportActionEmail.CompressAdditionalAttachmentsZipName, DynamicItemDataOutputStyle.RawValue).Trim();
                    fileName = string.IsNullOrWhiteSpace(fileName) ? LRF.Translation.Attachments : fileName;
                    string zipFileName = tempFolder + "\\" + fileName;
                    zipFileName = FileMapper.MakeFileSafe(zipFileName, "_");
                    // A name without an extension gets .zip, while a name that already has one
                    // keeps it.
                    if (!Path.HasExtension(zipFileName))
                    {
                        zipFileName = Path.ChangeExtension(zipFileName, "zip");
                    }

                    // The folder is created here as well because the report branch above may not
                    // have run; creating an existing folder does nothing.
                    Directory.CreateDirectory(tempFolder);
                    ZipController.ZipFiles(otherAttachments, zipFileName);
                    attachments.Add(zipFileName);

                    // Clearing the list keeps the zipped files from also being sent one by one.
                    otherAttachments.Clear();
                }
            }

            // The sender address is resolved only when an SMTP configuration is set; otherwise it
            // stays empty.
            string fromEmailSmtp = string.Empty;
            if (action.ReportActionEmail.SmtpConfiguration != null)
            {
                fromEmailSmtp = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.SmtpConfiguration.FromEmail, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            }
            // Nothing is sent here: the email, its temp folder and the run GUID are queued for
            // UiCreatedEmailController in ReactToNoneBatchRun.
            postExecutionResult.CreatedEmails.Add(new CreatedEmail(emails, subject, body, attachments, otherAttachments, action, tempFolder, null, runGuid, fromEmailSmtp, bp.BpCode));

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionEmailEnd, ExtendedLogCategory.DebugTest);

            // Returning null means PerformAction writes no delivery-log entry for the email at
            // this point.
            return null;
        }

        /// <summary>
        /// Creates a B1 activity for the form's business partner from the action's settings,
        /// optionally linked to the document and carrying the report as an attachment.
        /// </summary>
        private PerformActionResult PerformActionCreateActivity(ReportAction action, ReportDocument reportDocument, B1Form eventForm, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionCreateActivityBegin, ExtendedLogCategory.DebugTest);

            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            
            // An activity needs a business partner, so a missing BP code throws; Execute records
            // this as an action error.
            if (string.IsNullOrEmpty(bp.BpCode))
            {
                throw new Exception(LRF.Translation.YouCantCreateACreateActivityActionOnAnObjectThatDoesNotHaveABusinessPartnerAttached);
            }

            var actionCreateActivity = action.ReportActionCreateActivity;
            var remarks = UiKeywordMapper.ReplaceKeywords(eventForm, actionCreateActivity.Remarks, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            var details = UiKeywordMapper.ReplaceKeywords(eventForm, actionCreateActivity.Content, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
            var activity = actionCreateActivity.Activity;
            var activityType = actionCreateActivity.ActivityType;
            string subjectAsTextBoxSelection = actionCreateActivity.Subject;
            string documentKey = string.Empty;
            string docType = string.Empty;
            // With LinkDocument, the form's document key and object ID are passed; otherwise both
            // stay empty strings.
            if (actionCreateActivity.LinkDocument)
            {
                documentKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm).ToString();
                docType = B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx).ToString();
            }
            int contactPerson = 0;
            CreateActivityContactPersonType contactPersonType = actionCreateActivity.ContactPersonType;
            // DocumentSelectedContactPerson uses the form's contact person when one is found.
            // Otherwise the type falls back to DefaultContactPerson and the code stays 0.
            if (contactPersonType == CreateActivityContactPersonType.DocumentSelectedContactPerson)
            {
                int? ContactPersonFromExecution = UiBusinessPartnerMapper.GetContactPersonCode(eventForm, eventParameters);
                if (ContactPersonFromExecution != null)
                {
                    contactPerson = (int)ContactPersonFromExecution;
                }
                else
                {
                    contactPersonType = CreateActivityContactPersonType.DefaultContactPerson;
                }
            }

            bool linkToDocument = actionCreateActivity.LinkDocument;
            int? attachmentDocId = null;
            // AttachReport exports the report as an attachment and passes its ID; without it the
            // ID stays null.
            if (actionCreateActivity.AttachReport)
            {
                string attachmentFileName = UiKeywordMapper.ReplaceKeywords(eventForm, actionCreateActivity.AttachReportTemplate, eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters);
                attachmentDocId = AttachmentController.CreateAttachment(reportDocument, attachmentFileName, actionCreateActivity.AttachReportType);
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

            // The subject is stored as text and converted with Convert.ToInt32, so a non-numeric
            // value throws a FormatException and a null value gives 0.
            int activityCode = CreateActivityController.CreateActivity(bp, remarks, details, activity, activityType, Convert.ToInt32(subjectAsTextBoxSelection), contactPersonType, linkToDocument, documentKey, docType, attachmentDocId, personal, inactive, closed, assignedTo, reminder, reminderPeriod, reminderType, userType, contactPerson, durationType, duration, daysFromNow, time);

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionCreateActivityEnd, ExtendedLogCategory.DebugTest);

            // The new activity's number goes into the delivery-log note.
            return new PerformActionResult(string.Format(LRF.Translation.CreatedActivityWithNumber, activityCode));
        }

        private static void HandleAdditionalAttachment(List<string> additionalAttachmentsList, string attachment, bool ignoreMissingAttachment)
        {
            // A path that names a file adds that file, and a folder adds only the files directly
            // inside it, not those in subfolders. Anything else throws unless missing attachments
            // are to be ignored, in which case it is skipped.
            if (File.Exists(attachment))
            {
                additionalAttachmentsList.Add(attachment);
            }
            else if (Directory.Exists(attachment))
            {
                additionalAttachmentsList.AddRange(Directory.GetFiles(attachment));
            }
            else if (!ignoreMissingAttachment)
            {
                throw new FileNotFoundException(string.Format("Could not find the additional attachment: {0}. Please verify that the file exist and you have access to it.", attachment));
            }
        }

        private static PerformActionResult PerformActionSave(ReportAction action, ReportDocument reportDocument, B1Form eventForm, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionSaveBegin, ExtendedLogCategory.DebugTest);

            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            // Despite its name, folder holds the keyword-resolved, file-safe target path built
            // from the language-specific template.
            string folder = FileMapper.MakeFileSafe(UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionSave.GetTemplateFileName(bp.Lang), eventParameters.FormDataObjectKey, culture: bp.Lang, eventParameters: eventParameters), "_");
            // The exporter's returned path replaces it. That path is launched with
            // ExternalLauncher when OpenAfterGeneration is set and is recorded as the delivery-log
            // note.
            folder = CrystalReportFileExporter.Export(reportDocument, action.ReportActionSave.ReportExportType, folder);
            if (action.ReportActionSave.OpenAfterGeneration)
            {
                ExternalLauncher.Run(folder);
            }
            
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiPerformActionSaveEnd, ExtendedLogCategory.DebugTest);

            return new PerformActionResult(folder);
        }

        /// <returns>null when the reportConfiguration isn't set up to be used on the current form or no BP is attched when <see cref="ReportConfigurationType.ReportSelection"/> is used. </returns>
        public static ReportConfiguration GetReportConfigurationToUse(B1Form eventForm)
        {
            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiGetReportConfigurationToUseBegin, ExtendedLogCategory.DebugTest);

            ReportConfiguration reportConfigurationToUse = null;
            // The form type is first corrected by UiFormTypeController, and every later lookup
            // uses the corrected type.
            string correctFormTypeForExternalPrinting = UiFormTypeController.CorrectFormtypeForUse(eventForm.TypeEx);
            ReportConfigurationCollection possibleReportConfigurations = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(correctFormTypeForExternalPrinting);
            // With no configuration for the form type the method returns null, and ReactToEvent
            // then does nothing.
            if (possibleReportConfigurations.Count > 0)
            {
                // The choice falls through three steps: a BP-specific selection for BP-controlled
                // form types, then the default configuration, then the first one.
                if (ReportSelectionController.IsFormTypeBpControlled(correctFormTypeForExternalPrinting))
                {
                    reportConfigurationToUse = GetBpSelectedReportConfiguration(eventForm, possibleReportConfigurations, correctFormTypeForExternalPrinting);
                }

                if (reportConfigurationToUse == null)
                {
                    reportConfigurationToUse = possibleReportConfigurations.GetDefault(correctFormTypeForExternalPrinting);
                }

                if (reportConfigurationToUse == null)
                {
                    reportConfigurationToUse = possibleReportConfigurations.GetFirst(correctFormTypeForExternalPrinting);
                }
            }

            Log.WriteExtendedDefaultLogEntry(LRF.Translation.B1PUiGetReportConfigurationToUseEnd, ExtendedLogCategory.DebugTest);

            return reportConfigurationToUse;
        }

        private static ReportConfiguration GetBpSelectedReportConfiguration(B1Form eventForm, ReportConfigurationCollection possibleReportConfigurations, string correctFormTypeForExternalPrinting)
        {
            ReportConfiguration reportConfigurationToUse = null;
            // No event parameters are passed, so the business partner is read from the form alone.
            // An empty BP code returns null, and the caller falls back to the default.
            string bpCode = UiBusinessPartnerMapper.GetBpModel(eventForm, null).BpCode;
            if (!string.IsNullOrEmpty(bpCode))
            {
                reportConfigurationToUse = ReportSelectionController.GetReportConfigurationFromBpAndFormType(bpCode, correctFormTypeForExternalPrinting, possibleReportConfigurations);
            }
            return reportConfigurationToUse;
        }

        private void CreateNotification(string message, NotificationType type)
        {
            // The event is checked for subscribers before it is invoked, so with none attached the
            // call does nothing.
            if (Notify != null)
            {
                Notify.Invoke(new NotificationEventArgs(message, type));
            }
        }
    }
}
