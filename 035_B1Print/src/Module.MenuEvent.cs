/*
 * Handles menu clicks in the client before it acts on them; apart from the base call, nothing is
 * done once the action has run. Add-on menu IDs open the add-on's own windows or run cache and
 * credential upkeep. A set of numeric menu IDs is turned into report events (print, preview,
 * email, Word, Excel, PDF, fax, SMS) for the current form, and each of them passes the same gates
 * in the same order: an ignore list by form type, a personal credential check, then either a
 * background run or a synchronous run through _reportExecutionController, FinalizeExecution and
 * CheckForBlockNotifications. The outcome is written to pVal.BubbleEvent, which decides whether
 * the client goes on with its own handling of the menu. After the switch, menu IDs built from
 * right-click prefixes are routed to RightClickReactToEvent or to the report configuration editor.
 */
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using System;
using System.Linq;

namespace B1Print
{
    public partial class Module : ModuleAdapter
    {

        #region Menu Event
        /// <summary>
        /// Menu event method
        /// Contains logic for processing the menu event
        /// </summary>
        /// <param name="pVal">Menu event arguments containing information on the event</param>
        /// <param name="eventForm">The form where the menu event occured</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first and in both phases, so any base-class handling of the
            // same menu ID happens ahead of the report logic below, which only runs in the before
            // phase.
            base.EventMenu(pVal, eventForm);

            // Only the before phase is handled, because clearing BubbleEvent is how this method
            // stops the client's own processing, and that has to happen before the client acts.
            // The after phase of every menu ID passes through with nothing done here.
            if (pVal.BeforeAction)
            {
                // Exact menu IDs are matched here. IDs built from a prefix plus a suffix are not
                // listed and are checked after the switch, and those checks run for every ID,
                // including ones already matched here. No case label begins with one of those
                // prefixes, so a given ID is handled by at most one of the two parts.
                switch (pVal.MenuUID)
                {
                    // The report definition window is created with a null argument and the
                    // instance is not kept, so the constructor call is the whole effect of this
                    // case.
                    case "BOY_85_REPORT_DEF":
                        new B1Print.View.ReportDefinitionForm(null);
                        break;
                    // Opens report selection with no argument, unlike the right-click case further
                    // down, which passes a value read from the current form.
                    case "BOY_85_BP":
                        B1Print.View.ReportSelectionForm.OpenForm();
                        break;
                    // Opens the error log window; eventForm is not used by this case.
                    case "BOY_85_ERR_LOG":
                        B1Print.View.ErrorLogForm.OpenForm();
                        break;
                    // Clears the stored exchange credentials at once, with no confirmation prompt
                    // in this method, unlike the cache refresh below.
                    case "BOY_85_CL_PEXC_CRE":
                        ClearExchangeCredentials();
                        break;
                    // Opens the delivery log with no form, whereas the next case passes eventForm
                    // to OpenForm.
                    case "BOY_85_DEL_LOG":
                        B1Print.View.DeliveryLogForm.OpenForm();
                        break;
                    case "BOY_85_RC_DEL_LOG":
                        //Open delivery log specifically for this document
                        B1Print.View.DeliveryLogForm.OpenForm(eventForm);
                        break;
                    // Reads the edit text with UID "5" on the current form and passes its string
                    // value as the only argument, so this menu ID is only expected on forms that
                    // have an item with that UID. The same UID is read for form types "134", "170"
                    // and "426" in the right-click case below.
                    case "BOY_85_ABR":
                        B1Print.View.AccountBalanceForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
                        break;
                    // The refresh only runs when the user confirms the prompt; on a refusal
                    // nothing happens and no message is shown. The completion message comes after
                    // RefreshCache returns, so it is not reached if that call throws.
                    case "BOY_85_REFRESH":
                        //Are you sure prompt
                        if (Notification.Prompt(Translation.AreYouSureYouWishToRefreshCache))
                        {
                            RefreshCache();
                            Notification.MessageBox(Translation.RefreshOfCacheCompleted);
                        }
                        break;
                    case "BOY_85_SET_DB_INFO":
                        // Opens the database information window from the SBO.QuariFen library
                        // rather than one of this add-on's own views.
                        SBO.QuariFen.View.DatabaseInformationInternalForm.OpenForm();
                        break;

                    #region Print Events
                    // Print runs the shared output pipeline with ReportEvent.PrintButton. Each
                    // branch writes its own "B1P&D: Print" log entry under the SAP_Client
                    // category, so the logged sequence shows which branch was taken: ignored,
                    // credentials, background, blocked, normal, failed.
                    case "520":
                        {
                            // The form type logged here is that of eventForm as received; the
                            // later steps work on the form returned by
                            // CorrectFormIfPressedFromUdfSidebar instead.
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                            // Form types on the ignore list skip the whole pipeline: BubbleEvent
                            // is left as it came in, so this method does not stop the client's own
                            // print, and only the start and end entries are logged.
                            if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // From here on the corrected form is used for the credential
                                // check, the background check and the report run; only
                                // CheckForBlock below is still given eventForm.
                                var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                                // When credentials are needed for this form, the print is
                                // cancelled by clearing BubbleEvent and no report is generated.
                                // The second argument is passed as true in every output case of
                                // this method.
                                if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                                {
                                    pVal.BubbleEvent = false;
                                    // This break leaves the whole switch at once, so the "Print
                                    // ended" entry below is not written on this path. The
                                    // right-click prefix checks after the switch still run but
                                    // find no match for this ID.
                                    break;
                                }
                                else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                                {
                                    // Background mode is only checked after the credential check,
                                    // so a form that needs credentials is never handed to the
                                    // background run.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    // The block check is made against eventForm, not the corrected
                                    // form, while the background run below receives the corrected
                                    // form.
                                    var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.PrintButton);

                                    // A blocked result cancels the client's print and shows the
                                    // controller's message as a status bar warning; no report is
                                    // generated on this path.
                                    if (check.Blocked)
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = false;
                                        Notification.StatusbarWarning(check.BlockedMessage);
                                    }
                                    else
                                    {
                                        // This method sets no BubbleEvent on this branch; pVal is
                                        // handed to the background run along with the event and
                                        // the corrected form, so whether the client carries on is
                                        // left to that call.
                                        RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.PrintButton, form);
                                    }
                                }
                                else
                                {
                                    // The synchronous path: the report is generated during this
                                    // menu call, and its outcome decides BubbleEvent through two
                                    // gates in order.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    // ReactToEvent is called with doAddAndUpdateBlockCheck set to
                                    // true and ExecutionSource.Window, the same arguments in every
                                    // output case, and returns the ExecutionResult that both later
                                    // gates read. Any exception from the calls in this block is
                                    // caught below.
                                    try
                                    {
                                        //Execute the print
                                        ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.PrintButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        //Check execution result using the final execution
                                        pVal.BubbleEvent = FinalizeExecution(form, result);
                                        // FinalizeExecution has just set BubbleEvent from the
                                        // corrected form and the result; a false value cancels the
                                        // client's print and skips the block notification check.
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        // Trace: FinalizeExecution true and
                                        // CheckForBlockNotifications false leave BubbleEvent
                                        // false, so the print is cancelled and "Print (blocked)"
                                        // is logged; both true leave it true; FinalizeExecution
                                        // false alone cancels, and the second call is then not
                                        // made.
                                        if (pVal.BubbleEvent)        //If success, view result
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                            // Overwrites the true value left by FinalizeExecution,
                                            // so the final BubbleEvent is true only when both
                                            // calls returned true.
                                            pVal.BubbleEvent = CheckForBlockNotifications(result);
                                            if (!pVal.BubbleEvent)
                                            {
                                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logs the full exception text and shows it to the user,
                                        // but leaves BubbleEvent as it stood when the exception
                                        // was thrown: the incoming value if ReactToEvent or
                                        // FinalizeExecution failed, or true if
                                        // CheckForBlockNotifications failed.
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        Addon.ShowError(ex);
                                    }
                                }
                            }

                            // Written on every path except the credential cancel, which broke out
                            // of the switch earlier: after an ignored form type, a blocked or
                            // started background run, and a synchronous run that succeeded, was
                            // cancelled or threw.
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Print ended", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            break;
                        }
                    
                    // Print preview runs the same pipeline with ReportEvent.PrintPreviewButton and
                    // its own log label. Unlike the other output cases it writes no "check for
                    // block notification" entry before CheckForBlockNotifications.
                    case "519":
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                        // An ignored form type goes straight to the "PrintPreview ended" entry,
                        // leaving BubbleEvent as it came in.
                        if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            // The corrected form feeds every later step of this case except
                            // CheckForBlock, which is given eventForm.
                            var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                            if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                            {
                                // Cancels the preview; the break skips the "PrintPreview ended"
                                // entry, as in the print case.
                                pVal.BubbleEvent = false;
                                break;
                            }
                            else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // As with print, the block check looks at eventForm while the
                                // background run gets the corrected form.
                                var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.PrintPreviewButton);

                                if (check.Blocked)
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    pVal.BubbleEvent = false;
                                    Notification.StatusbarWarning(check.BlockedMessage);
                                }
                                else
                                {
                                    // BubbleEvent is left to the background run, which receives
                                    // pVal.
                                    RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.PrintPreviewButton, form);
                                }
                            }
                            else
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // Same two-gate outcome as print: BubbleEvent ends true only when
                                // FinalizeExecution and then CheckForBlockNotifications both
                                // return true.
                                try
                                {
                                    //Execute the printpreview
                                    ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.PrintPreviewButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    //Check execution result using the final execution
                                    pVal.BubbleEvent = FinalizeExecution(form, result);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    if (pVal.BubbleEvent)        //If success, view result
                                    {
                                        // Only reached when FinalizeExecution returned true.
                                        pVal.BubbleEvent = CheckForBlockNotifications(result);
                                        if (!pVal.BubbleEvent)
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors are logged and shown without changing BubbleEvent, as
                                    // in the print case.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                    Addon.ShowError(ex);
                                }
                            }
                        }
                        // Not reached when the credential check broke out of the switch.
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PrintPreview ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                        break;

                    // Email runs the pipeline with ReportEvent.EmailButton. Its "email ended"
                    // entry sits inside the ignore check, so for an ignored form type only the
                    // "email initiated" entry is logged, while the other output cases write an end
                    // entry either way.
                    case "6657":
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                            // An ignored form type leaves BubbleEvent unchanged and, in this case
                            // alone, writes no end entry.
                            if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // The corrected form is used for the credential check, the
                                // background check, the background run and the synchronous run.
                                var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                                if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                                {
                                    // Cancels the email; the break leaves the switch before the
                                    // end entry.
                                    pVal.BubbleEvent = false;
                                    break;
                                }
                                else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    // The block check uses eventForm, the uncorrected form, with
                                    // ReportEvent.EmailButton.
                                    var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.EmailButton);

                                    if (check.Blocked)
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = false;
                                        // The controller's blocked message goes to the status bar
                                        // and the client's own email handling is stopped.
                                        Notification.StatusbarWarning(check.BlockedMessage);
                                    }
                                    else
                                    {
                                        // No BubbleEvent value is set here; the background run
                                        // receives pVal.
                                        RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.EmailButton, form);
                                    }
                                }
                                else
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    // Synchronous email: same ReactToEvent arguments and the same
                                    // two gates as print, so BubbleEvent ends true only if both
                                    // gates pass.
                                    try
                                    {
                                        //Execute the email
                                        ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.EmailButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        //Check execution result using the final execution
                                        pVal.BubbleEvent = FinalizeExecution(form, result);
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        if (pVal.BubbleEvent)        //If success, view result
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                            // CheckForBlockNotifications only runs after
                                            // FinalizeExecution returned true, and its result
                                            // replaces that true value.
                                            pVal.BubbleEvent = CheckForBlockNotifications(result);
                                            if (!pVal.BubbleEvent)
                                            {
                                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure is logged with the full exception and shown,
                                        // with BubbleEvent left as it stood when the exception was
                                        // thrown.
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        Addon.ShowError(ex);
                                    }
                                }

                                // Only written for form types that passed the ignore check and did
                                // not need credentials.
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: email ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                            }

                            break;
                        }
                    // Export to Word runs the pipeline with ReportEvent.WordButton; branch order,
                    // arguments and log placement match the print case.
                    case "7170":
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                        // Ignored form types skip to the "Word ended" entry with BubbleEvent
                        // unchanged.
                        if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                            // A form that needs credentials stops the Word export here.
                            if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                            {
                                pVal.BubbleEvent = false;
                                // Leaves the switch, skipping the "Word ended" entry.
                                break;
                            }
                            else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // The block check is given eventForm while the background run
                                // receives the corrected form.
                                var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.WordButton);

                                if (check.Blocked)
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    pVal.BubbleEvent = false;
                                    Notification.StatusbarWarning(check.BlockedMessage);
                                }
                                else
                                {
                                    // BubbleEvent is left to the background run, which receives
                                    // pVal.
                                    RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.WordButton, form);
                                }
                            }
                            else
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // Synchronous Word export with the same two gates deciding
                                // BubbleEvent.
                                try
                                {
                                    //Execute the Word
                                    ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.WordButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    //Check execution result using the final execution
                                    pVal.BubbleEvent = FinalizeExecution(form, result);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    // Only when FinalizeExecution returned true is the block
                                    // notification check made.
                                    if (pVal.BubbleEvent)        //If success, view result
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = CheckForBlockNotifications(result);
                                        if (!pVal.BubbleEvent)
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is logged and shown; BubbleEvent is not reset
                                    // here.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                    Addon.ShowError(ex);
                                }
                            }
                        }
                        // Not written when the credential check broke out of the switch.
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Word ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                        break;

                    // Export to Excel runs the pipeline with ReportEvent.ExcelButton, mirroring
                    // the print case step for step.
                    case "7169":
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                        // Ignored form types skip to the "Excel ended" entry with BubbleEvent
                        // unchanged.
                        if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                            // A form that needs credentials stops the Excel export and leaves the
                            // switch before the end entry.
                            if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                            {
                                pVal.BubbleEvent = false;
                                break;
                            }
                            else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // The block check looks at eventForm; the background run below
                                // gets the corrected form.
                                var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.ExcelButton);

                                if (check.Blocked)
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    pVal.BubbleEvent = false;
                                    Notification.StatusbarWarning(check.BlockedMessage);
                                }
                                else
                                {
                                    // BubbleEvent is left to the background run, which receives
                                    // pVal.
                                    RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.ExcelButton, form);
                                }
                            }
                            else
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // Synchronous Excel export: BubbleEvent ends true only when both
                                // FinalizeExecution and CheckForBlockNotifications return true.
                                try
                                {
                                    //Execute the Excel
                                    ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.ExcelButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    //Check execution result using the final execution
                                    pVal.BubbleEvent = FinalizeExecution(form, result);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    if (pVal.BubbleEvent)        //If success, view result
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = CheckForBlockNotifications(result);
                                        if (!pVal.BubbleEvent)
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is logged and shown; BubbleEvent keeps its
                                    // value at the point of failure.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                    Addon.ShowError(ex);
                                }
                            }
                        }
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Excel ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                        break;

                    // Export to PDF runs the pipeline with ReportEvent.PdfButton, mirroring the
                    // print case step for step.
                    case "7176":
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                        // Ignored form types skip to the "PDF ended" entry with BubbleEvent
                        // unchanged.
                        if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                            // A form that needs credentials stops the PDF export and leaves the
                            // switch before the end entry.
                            if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                            {
                                pVal.BubbleEvent = false;
                                break;
                            }
                            else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // The block check looks at eventForm; the background run below
                                // gets the corrected form.
                                var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.PdfButton);

                                if (check.Blocked)
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    pVal.BubbleEvent = false;
                                    Notification.StatusbarWarning(check.BlockedMessage);
                                }
                                else
                                {
                                    // BubbleEvent is left to the background run, which receives
                                    // pVal.
                                    RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.PdfButton, form);
                                }
                            }
                            else
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // Synchronous PDF export: BubbleEvent ends true only when both
                                // FinalizeExecution and CheckForBlockNotifications return true.
                                try
                                {
                                    //Execute the PDF
                                    ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.PdfButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    //Check execution result using the final execution
                                    pVal.BubbleEvent = FinalizeExecution(form, result);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    if (pVal.BubbleEvent)        //If success, view result
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = CheckForBlockNotifications(result);
                                        if (!pVal.BubbleEvent)
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is logged and shown; BubbleEvent keeps its
                                    // value at the point of failure.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                    Addon.ShowError(ex);
                                }
                            }
                        }
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: PDF ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                        break;

                    // Fax runs the pipeline with ReportEvent.FaxButton, mirroring the print case
                    // step for step.
                    case "6659":
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                        // Ignored form types skip to the "Fax ended" entry with BubbleEvent
                        // unchanged.
                        if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                            // A form that needs credentials stops the fax and leaves the switch
                            // before the end entry.
                            if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                            {
                                pVal.BubbleEvent = false;
                                break;
                            }
                            else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // The block check looks at eventForm; the background run below
                                // gets the corrected form.
                                var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.FaxButton);

                                if (check.Blocked)
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    pVal.BubbleEvent = false;
                                    Notification.StatusbarWarning(check.BlockedMessage);
                                }
                                else
                                {
                                    // BubbleEvent is left to the background run, which receives
                                    // pVal.
                                    RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.FaxButton, form);
                                }
                            }
                            else
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // Synchronous fax: BubbleEvent ends true only when both
                                // FinalizeExecution and CheckForBlockNotifications return true.
                                try
                                {
                                    //Execute the FAX
                                    ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.FaxButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    //Check execution result using the final execution
                                    pVal.BubbleEvent = FinalizeExecution(form, result);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    if (pVal.BubbleEvent)        //If success, view result
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = CheckForBlockNotifications(result);
                                        if (!pVal.BubbleEvent)
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is logged and shown; BubbleEvent keeps its
                                    // value at the point of failure.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                    Addon.ShowError(ex);
                                }
                            }
                        }
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: Fax ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                        break;

                    // SMS runs the pipeline with ReportEvent.SmsButton, mirroring the print case
                    // step for step.
                    case "6658":
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS initiated for formtype: " + eventForm.TypeEx, SBO.Logging.ExtendedLogCategory.SAP_Client);

                        // Ignored form types skip to the "SMS ended" entry with BubbleEvent
                        // unchanged.
                        if (!Control.DI.ExternalFormPrintingController.ShouldIgnore(eventForm.TypeEx))
                        {
                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS initiated (not ignored)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                            var form = CorrectFormIfPressedFromUdfSidebar(eventForm);

                            // A form that needs credentials stops the SMS and leaves the switch
                            // before the end entry.
                            if (Control.PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(form, true))
                            {
                                pVal.BubbleEvent = false;
                                break;
                            }
                            else if (Control.BackgroundController.IsBackgroundModeEnabledAndSupported(form))
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (in background)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // The block check looks at eventForm; the background run below
                                // gets the corrected form.
                                var check = Control.BackgroundController.CheckForBlock(eventForm, ReportEvent.SmsButton);

                                if (check.Blocked)
                                {
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    pVal.BubbleEvent = false;
                                    Notification.StatusbarWarning(check.BlockedMessage);
                                }
                                else
                                {
                                    // BubbleEvent is left to the background run, which receives
                                    // pVal.
                                    RunReportGenerationInBackgroundForMenuEvent(pVal, ReportEvent.SmsButton, form);
                                }
                            }
                            else
                            {
                                SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (normal)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                // Synchronous SMS: BubbleEvent ends true only when both
                                // FinalizeExecution and CheckForBlockNotifications return true.
                                try
                                {
                                    //Execute the SMS
                                    ExecutionResult result = _reportExecutionController.ReactToEvent(form, ReportEvent.SmsButton, doAddAndUpdateBlockCheck: true, executionSource: ExecutionSource.Window);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (event done - starting final execution)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    //Check execution result using the final execution
                                    pVal.BubbleEvent = FinalizeExecution(form, result);
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (final execution done)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                    if (pVal.BubbleEvent)        //If success, view result
                                    {
                                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (check for block notification)", SBO.Logging.ExtendedLogCategory.SAP_Client);

                                        pVal.BubbleEvent = CheckForBlockNotifications(result);
                                        if (!pVal.BubbleEvent)
                                        {
                                            SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (blocked)", SBO.Logging.ExtendedLogCategory.SAP_Client);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is logged and shown; BubbleEvent keeps its
                                    // value at the point of failure.
                                    SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS (failed): " + ex, SBO.Logging.ExtendedLogCategory.SAP_Client);
                                    Addon.ShowError(ex);
                                }
                            }
                        }
                        SBO.Logging.Log.WriteExtendedDefaultLogEntry("B1P&D: SMS ended", SBO.Logging.ExtendedLogCategory.SAP_Client);
                        break;
                        #endregion

                    #region Mass Delivery
                    // The menu item is removed first, so it is gone whether or not a mapping
                    // follows. The custom report configurations are searched for the first whose
                    // form type equals eventForm.TypeEx ignoring case, via ToUpperInvariant on
                    // both sides; a configuration with form type "abc" matches a form of type
                    // "ABC". Mapping only runs when such a configuration exists, is marked custom
                    // and names a non-empty custom mass delivery table, which is passed to MapForm
                    // with eventForm.
                    case "BOY_85_DYN_SYN_MAP":
                        //Remove mapping menu
                        B1MenuItem.RemoveMenuItem("BOY_85_DYN_SYN_MAP");

                        //Get Report Configurations
                        ReportConfiguration config = B1Print.Control.ReportConfigurationController.GetCustomReportConfigurations().FirstOrDefault(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant());

                        //Call the UI information from field mapper
                        if (config != null && config.Type.IsCustom && config.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant() && !String.IsNullOrEmpty(config.Type.CustomMassDelivery.CustomTable))
                            Control.UiInformationFromFieldMapperController.MapForm(eventForm, config.Type.CustomMassDelivery.CustomTable);
                        // With no matching configuration, or a match without a custom table, the
                        // case ends having only removed the menu item; BubbleEvent is not changed.
                        break;

                    // The menu item is removed first, then the form type decides which edit text,
                    // if any, supplies the argument to ReportSelectionForm.OpenForm. Form types
                    // not listed fall to the default and open nothing, though the menu item is
                    // still removed.
                    case "BOY_85_RC_BP":
                        //Remove mapping menu
                        B1MenuItem.RemoveMenuItem("BOY_85_RC_BP");

                        // Each listed form type reads a fixed item UID and passes its string value
                        // without checks; form types with no matching field call OpenForm with no
                        // argument.
                        switch (eventForm.TypeEx)
                        {
                            // For form type "134" the edit text "5" value is only passed when the
                            // data source value of combo box "40" is not "S"; when it is exactly
                            // "S", the window opens with no argument. The comparison is exact and
                            // case-sensitive.
                            case "134":     // Open BP    
                                if (eventForm.ComboBoxes["40"].GetDataSourceValueAsString() != "S")
                                    View.ReportSelectionForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
                                else
                                    View.ReportSelectionForm.OpenForm();
                                break;

                            // All nineteen form types in this group take their argument from edit
                            // text "4".
                            case "139":
                            case "149":
                            case "60091":
                            case "133":
                            case "65300":
                            case "60090":
                            case "180":
                            case "181":
                            case "140":
                            case "65301":
                            case "65308":
                            case "60092":
                            case "182":
                            case "179":
                            case "65309":
                            case "143":
                            case "141":
                            case "540000988":
                            case "142":
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["4"].ValueAsString);
                                break;

                            // Form type "992" reads edit text "3", as do "940" and "1250000940"
                            // further down.
                            case "992":
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["3"].ValueAsString);
                                break;
                            // These two form types open the window with no argument, as do
                            // "60120", "720", "721" and "85" below.
                            case "184":     // Open BP
                            case "191":     // Open BP
                                View.ReportSelectionForm.OpenForm();
                                break;
                            // Form types "320" and "651" both read edit text "9".
                            case "320":     // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["9"].ValueAsString);
                                break;
                            // Form type "60110" reads edit text "14".
                            case "60110":   // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["14"].ValueAsString);
                                break;
                            // Form type "60150" reads edit text "48".
                            case "60150":   // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["48"].ValueAsString);
                                break;
                            // Form type "60126" reads edit text "2".
                            case "60126":   // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["2"].ValueAsString);
                                break;
                            case "60120":   // Open BP
                                View.ReportSelectionForm.OpenForm();
                                break;
                            case "651":     // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["9"].ValueAsString);
                                break;
                            case "720":    
                            case "721":    
                                View.ReportSelectionForm.OpenForm();
                                break;
                            case "85":     // Open BP
                                View.ReportSelectionForm.OpenForm();
                                break;
                            // Both read edit text "5", the same UID used for "134" above.
                            case "170":    // Open BP
                            case "426":    // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["5"].ValueAsString);
                                break;
                            case "940":    // Open BP
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["3"].ValueAsString);
                                break;
                            case "1250000940":
                                View.ReportSelectionForm.OpenForm(eventForm.EditTexts["3"].ValueAsString);
                                break;
                            // Any other form type opens nothing; the menu item has already been
                            // removed above.
                            default:
                                break;

                        }
                        break;

                    // Sets _addEventHappenedFromSaveAsDraft only for form types that
                    // SBO.ID.FormType.IsSalesOrPurchaseDocument accepts. BeforeAction is already
                    // true inside this block, so the form type check alone decides. The flag is
                    // set to true here and never cleared in this method, and BubbleEvent is not
                    // touched, so this case does not stop the client's own handling.
                    case "5907":
                        if (pVal.BeforeAction && SBO.ID.FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
                            _addEventHappenedFromSaveAsDraft = true;
                        break;

                        #endregion
                    // Unmatched IDs reach the prefix checks below with nothing done.
                    default:
                        break;
                }

                #region RCMC - Right Click Menu Click

                // The first matching prefix wins and is passed on with its ReportEvent to
                // RightClickReactToEvent. For the edit prefix, every occurrence of it is removed
                // and the rest converted with Convert.ToInt32, so "BOY_85_REPEDIT_12" opens
                // ReportConfigurationForm with 12; a rest that is not a whole number makes
                // Convert.ToInt32 throw, and this method does not catch it.
                if (pVal.MenuUID.StartsWith("BOY_85_REPPREVIEW_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPREVIEW_", ReportEvent.PrintPreviewButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPPRINT_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPRINT_", ReportEvent.PrintButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPEMAIL_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPEMAIL_", ReportEvent.EmailButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPPDF_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPDF_", ReportEvent.PdfButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPWORD_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPWORD_", ReportEvent.WordButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPEXCEL_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPEXCEL_", ReportEvent.ExcelButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPFAX_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPFAX_", ReportEvent.FaxButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPSMS_"))
                    RightClickReactToEvent(pVal, eventForm, "BOY_85_REPSMS_", ReportEvent.SmsButton);
                else if (pVal.MenuUID.StartsWith("BOY_85_REPEDIT_"))
                    B1Print.View.ReportConfigurationForm.OpenForm(Convert.ToInt32(pVal.MenuUID.Replace("BOY_85_REPEDIT_", String.Empty)));
                #endregion
            }
        }
        #endregion        
    }
}
