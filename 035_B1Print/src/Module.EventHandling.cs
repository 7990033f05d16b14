/*
 * Handles the add-on's part of the Business One client events. These are the right-click menus
 * that list the report configurations for a form, the reports run after a document is added, and
 * the reports started from menus, either in the foreground or on a thread-pool worker. Both paths
 * end in FinalizeExecution or HandleFormDataAddActionResult. These open the error form or mark the
 * record as printed, and the menu paths also decide whether the client's own handling of the event
 * goes on. License, permission-tree and cache-refresh hooks are set up here too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using B1Print.Control;
using B1Print.Control.DI;
using B1Print.Control.UI;
using B1Print.IXVONIX;
using B1Print.Model;
using B1Print.View;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;
using SBO.UI.Events;
using SBO.Businesslogic;
using SBO.UI;
using Shared.Control;
using SAPbouiCOM;

namespace B1Print
{
    public partial class Module : ModuleAdapter
    {
        /// <summary>
        /// Removes every personal Exchange credential stored for the current Windows user together
        /// with the current Business One user. It asks first, so a declined prompt leaves
        /// everything in place and shows no message.
        /// </summary>
        private static void ClearExchangeCredentials()
        {
            string loggedInWindowsUsername = WindowsIdentity.GetCurrent().Name;
            string loggedInSAPB1Username = UserInformation.CurrentUser.Username;

            // The lookup is keyed on both user names, so credentials saved under another Windows
            // account with the same Business One user are not part of this list.
            List<PersonalExchangeCredentials> exchangeList =
                PersonalExchangeCredentialsController.GetExchangeConfigurationsForUser(loggedInWindowsUsername,
                                                                                         loggedInSAPB1Username);
            // An empty list skips the prompt and only shows a status-bar warning.
            if (exchangeList.Count > 0)
            {
                StringBuilder question = new StringBuilder();
                question.AppendLine(Translation.AreYouSureYouWantToResetAllYourPersonalExchangeCredentials);
                if (SBO.UI.Notification.Prompt(question.ToString()))
                {
                    foreach (PersonalExchangeCredentials credentials in exchangeList)
                    {
                        PersonalExchangeCredentialsController.RemovePersonalExchangeCredentials(credentials);
                    }
                    SBO.UI.Notification.StatusbarSuccess(Translation.YourExchangeCredentialsHaveBeenReset);
                }
            }
            else
            {
                SBO.UI.Notification.StatusbarWarning(Translation.YouDoNotHaveAnyExchangeCredentialsToClear);
            }
        }

        /// <summary>
        /// Starts report generation for a menu event on a thread-pool worker, but only when the
        /// form's chosen configuration has at least one non-null line that reacts to eventType and
        /// has a Crystal report definition. Otherwise the method only logs and leaves BubbleEvent
        /// untouched, so the client goes on with its own handling.
        /// </summary>
        private static void RunReportGenerationInBackgroundForMenuEvent(B1MenuEvent pVal, ReportEvent eventType, B1Form formToExecuteOn)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: RunReportGenerationInBackgroundForMenuEvent - Begin", ExtendedLogCategory.Debug);

            ReportConfiguration reportConfiguration = UiReportExecutionController.GetReportConfigurationToUse(formToExecuteOn);
            if (reportConfiguration != null &&
                reportConfiguration.Lines.Any(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(eventType) && configurationLine.CrystalReportDefinition != null))
            {
                //mark this event to not be reacted again since it is being handled in the background:
                pVal.BubbleEvent = false;

                // From here the caller returns at once. The worker's result is handled through
                // FinalizeExecution, whose bubble value is discarded because the event has already
                // been answered.
                ThreadPool.QueueUserWorkItem(c =>
                {
                    try
                    {
                        BackgroundController backgroundController = new BackgroundController();
                        ExecutionResult backgroundExecutionResult = backgroundController.RunInBackground(formToExecuteOn, eventType);
                        FinalizeExecution(formToExecuteOn, backgroundExecutionResult);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions on the worker thread are caught here, because an exception
                        // escaping a thread-pool callback would end the process.
                        Addon.ShowError(ex);
                    }
                });
            }

            Log.WriteExtendedDefaultLogEntry("B1P&D: RunReportGenerationInBackgroundForMenuEvent - End", ExtendedLogCategory.Debug);
        }

        /// <summary>
        /// Maps a form whose TypeEx starts with "-" to its parent form, but only when a report
        /// configuration exists for the type without the dash. For example, TypeEx "-X" is checked
        /// as "X". Any other form is returned unchanged.
        /// </summary>
        private B1Form CorrectFormIfPressedFromUdfSidebar(B1Form eventForm)
        {
            B1Form correctedForm = eventForm;
            if (correctedForm.TypeEx.StartsWith("-") && ReportConfigurationController.HasConfiguration(correctedForm.TypeEx.Substring(1)))
            {
                //UDF sidebar - which is not part of the normal events
                B1Form parent = B1Form.GetParentFormToSidebar(correctedForm.UniqueID);
                // When no parent is found, the sidebar form itself is returned after the warning,
                // so callers still receive a form and never null.
                if (parent != null)
                {
                    correctedForm = parent;
                }
                else
                {
                    Notification.StatusbarWarning("Unable to launch B1 Print and Delivery from UDF sidebar");
                    Log.WriteDefaultLogEntry("Unable to launch B1 Print and Delivery from UDF sidebar");
                }
            }

            return correctedForm;
        }

        /// <summary>
        /// Returns false after showing the block message when the result is blocked, and true
        /// otherwise. Callers assign the value to BubbleEvent, so a blocked run stops the client's
        /// own action.
        /// </summary>
        internal static bool CheckForBlockNotifications(ExecutionResult result)
        {
            if (result.Blocked)
            {
                Notification.StatusbarWarning(result.BlockedMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles a click on one of the per-report items built by AddRightClickMenuItems. The
        /// report's DocEntry is the menu UID with the prefix removed, the configuration is looked
        /// up by that number, and the event is run against it.
        /// </summary>
        private void RightClickReactToEvent(B1MenuEvent pVal, B1Form eventForm, string prefix, ReportEvent reportEvent)
        {
            if (!ExternalFormPrintingController.ShouldIgnoreRightClick(eventForm.TypeEx))
            {
                // For example, prefix "BOY_85_REPPRINT_" and MenuUID "BOY_85_REPPRINT_17" give 17.
                // Convert.ToInt32 throws a FormatException if the rest is not numeric.
                int reportId = Convert.ToInt32(pVal.MenuUID.Replace(prefix, string.Empty));
                if (reportId != 0)
                {
                    ReportConfiguration reportConfiguration = ReportConfigurationController.GetConfigurations().GetByDocEntry(reportId);
                    if (reportConfiguration != null)
                    {
                        // When credentials are still needed, the event is stopped and no report
                        // runs.
                        if (PersonalExchangeCredentialsController.CredentialsIsNeededForSpecificForm(eventForm, false))
                        {
                            pVal.BubbleEvent = false;
                            return;
                        }

                        ExecutionResult result = _reportExecutionController.ReactToEvent(eventForm, reportEvent, reportConfiguration, true,
                                                                                         ExecutionSource.Window);
                        // FinalizeExecution yields true only when there were no errors and nothing
                        // was executed. Only then is the block state checked, so a blocked result
                        // can still turn BubbleEvent to false.
                        pVal.BubbleEvent = Module.FinalizeExecution(eventForm, result);
                        if (pVal.BubbleEvent)
                        {
                            pVal.BubbleEvent = CheckForBlockNotifications(result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The extra menu UIDs are removed after the base removal, so these items also go when the
        /// add-on is closed.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            //The menuitem is not always removed because of exceptions, so try and remove it when addon is closed:
            B1MenuItem.RemoveMenuItem("BOY_85_RC_CHEADER");
            B1MenuItem.RemoveMenuItem("BOY_85_ACCTBAL");
            B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP");
            B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP1");
            B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP2");
            B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP3");
            B1MenuItem.RemoveMenuItem("BOY_85_NO_CDP4");
        }

        /// <summary>
        /// Reloads the cached configuration data held by the controllers and the company info.
        /// </summary>
        public static void RefreshCache()
        {
            BaseConfigurationController.Refresh();
            DatabaseInformationController.Refresh();
            CategoryAndTypeController.RefreshCategories();
            // Placed after RefreshCategories, so the categories passed in here are read after that
            // refresh.
            CategoryAndTypeController.RefreshTypes(CategoryAndTypeController.GetConfigurationCategories());
            ReportConfigurationController.RefreshCachedConfigurations();
            ReportSelectionController.RefreshCachedSelectionOrder();
            SmtpConfigurationController.Refresh();
            B1CompanyInfo.Refresh();
        }

        #region Event management

        #region RightClick

        /// <summary>
        /// Builds the add-on's right-click section before the client shows its context menu, and
        /// removes the section header again on the after-action pass. Listed form types and form
        /// types named by a custom report configuration are handled. Every other form gets only the
        /// base behaviour.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            switch (eventForm.TypeEx)
            {
                case "134":
                    // Items are added only in add, update or OK mode. The report selection item
                    // needs a super user outside browser mode, the account balance item needs
                    // combo box "40" set to "C" outside browser access, and the delivery log item
                    // needs the delivery log turned on.
                    if (pVal.BeforeAction)
                    {
                        if (eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE ||
                            eventForm.Mode == BoFormMode.fm_OK_MODE)
                        {
                            B1MenuItem cdpSection = B1MenuItem.TopmenuSections.Data.AddMenuHeader("BOY_85_RC_HEADER", Translation.B1PrintAndDelivery, base.AddonData.GetAddonResourceFolder() + "\\print_and_delivery.bmp");
                            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                            {
                                cdpSection.AddMenuItem("BOY_85_RC_BP", Translation.ReportSelection, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\print_and_delivery_select.bmp");
                            }

                            //Add account balance:
                            if (eventForm.ComboBoxes["40"].SelectedValue == "C" && !Addon.IsBrowserAccess())
                            {
                                cdpSection.AddMenuItem("BOY_85_ABR", Translation.AccountBalance, Addon.AddonData.GetAddonResourceFolder() + "\\crystal_report.bmp");
                            }

                            if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
                            {
                                cdpSection.AddMenuItem("BOY_85_RC_DEL_LOG", Translation.DeliveryLog, Addon.AddonData.GetAddonResourceFolder() + "\\crystal_report_log.bmp");
                            }
                        }
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
                    }
                    break;
                case "149":
                case "140":
                case "139":
                case "179":
                case "65300":
                case "65308":
                case "133":
                case "60090":
                case "60091":
                case "143":
                case "65301":
                case "65309":
                case "182":
                case "181":
                case "180":
                case "141":
                case "992":
                case "540000988":
                case "142":
                case "60092":
                case "320":
                case "60150":
                case "60110":
                case "60126":
                case "60120":
                case "651":
                case "170":
                case "426":
                case "85":
                case "940":
                case "1250000940":
                case "720":
                case "721":
                case "672":
                case "65211":
                    // Every form type in this group shares the document menu built by
                    // AddDocumentRightClick.
                    if (pVal.BeforeAction)
                    {
                        AddDocumentRightClick(eventForm);
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
                    }
                    break;
            }

            //Go on to find out if this is a custom form:
            if (ReportConfigurationController.GetCustomReportConfigurations().Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant()))
            {
                if (pVal.BeforeAction)
                {
                    AddDocumentRightClick(eventForm);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
                }
            }
        }

        /// <summary>
        /// Adds the per-report section for a document form when it is in add, update or OK mode, or
        /// in draft when draft printing is allowed. Custom-configured form types get the
        /// dynamic-syntax mapping item in place of report selection and the delivery log.
        /// </summary>
        private static void AddDocumentRightClick(B1Form eventForm)
        {
            bool showInDraft = ShownRightClickInDraftMode(eventForm);
            // The non-short-circuit | evaluates both sides. showInDraft has already been computed
            // above, so this only combines two booleans.
            if ((eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE ||
                eventForm.Mode == BoFormMode.fm_OK_MODE) | showInDraft)
            {
                B1MenuItem cdpSection = AddRightClickMenuItems(eventForm);
                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() &&
                    !ReportConfigurationController.GetCustomReportConfigurations().Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant()))
                {
                    cdpSection.AddMenuItem("BOY_85_RC_BP", Translation.ReportSelection, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\print_and_delivery_select.bmp");
                }

                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() &&
                    ReportConfigurationController.GetCustomReportConfigurations().Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant()))
                {
                    // Only the first matching custom configuration is checked. The mapping item
                    // appears only when it is marked custom and has a non-empty CustomMassDelivery
                    // table.
                    ReportConfiguration config =
                        ReportConfigurationController.GetCustomReportConfigurations().FirstOrDefault(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant());
                    if (config != null && config.Type.IsCustom && !string.IsNullOrEmpty(config.Type.CustomMassDelivery.CustomTable))
                    {
                        cdpSection.AddMenuItem("BOY_85_DYN_SYN_MAP", Translation.MapFormForDynamicSyntax, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\print_and_delivery_select.bmp");
                    }
                }

                if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog &&
                    !ReportConfigurationController.GetCustomReportConfigurations().Any(x => x.Type.FormType.ToUpperInvariant() == eventForm.TypeEx.ToUpperInvariant()))
                {
                    cdpSection.AddMenuItem("BOY_85_RC_DEL_LOG", Translation.DeliveryLog, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\crystal_report_log.bmp");
                }
            }
        }

        /// <summary>
        /// Returns true only when AllowDraftPrinting is on and the form reports the draft value
        /// "6". Sales or purchase documents read this value from combo box "81", and the two listed
        /// types read it from user datasource "SYS_109". Every other form type returns false.
        /// </summary>
        private static bool ShownRightClickInDraftMode(B1Form eventForm)
        {
            bool showInDraft = false;
            //Should we show rightclick even in draft state?
            if (BaseConfigurationController.GetBaseConfiguration().AllowDraftPrinting)
            {
                //Is it a sales- or purchase document?
                if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
                {
                    //Is it in Draft mode?
                    if (eventForm.ComboBoxes["81"].SelectedValue == "6")
                    {
                        showInDraft = true;
                    }
                }
                else if ("940" == eventForm.TypeEx || "1250000940" == eventForm.TypeEx)
                {
                    //Is it in Draft mode?
                    if (eventForm.UserDatasources["SYS_109"].ValueAsString == "6")
                    {
                        showInDraft = true;
                    }
                }
            }

            return showInDraft;
        }

        /// <summary>
        /// Adds the section header, then one sub-header per report configuration whose form type
        /// matches the form. Each sub-header holds print, preview, email, fax, PDF, Word and Excel
        /// items, plus SMS and edit when their conditions hold. Every UID ends in the
        /// configuration's DocEntry so that click handlers can strip the prefix and look the
        /// configuration up again.
        /// </summary>
        internal static B1MenuItem AddRightClickMenuItems(B1Form eventForm)
        {
            B1MenuItem cdpSection = B1MenuItem.TopmenuSections.Data.AddMenuHeader("BOY_85_RC_HEADER", Translation.B1PrintAndDelivery, Addon.AddonData.GetAddonResourceFolder() + "\\print_and_delivery.bmp");

            ReportConfiguration configUsed = UiReportExecutionController.GetReportConfigurationToUse(eventForm);

            // With no configuration chosen for the form, the section holds a single placeholder
            // item and no report entries, even if other configurations share the form type.
            if (configUsed == null)
            {
                cdpSection.AddMenuItem("BOY_85_NO_REPORT", Translation.NoReportsFound);
                return cdpSection;
            }

            ReportConfigurationCollection data = ReportConfigurationController.GetConfigurations();
            string formType = eventForm.TypeEx;
            List<KeyValuePair<int, ReportConfiguration>> reportConfigurations =
                data.Where(config => config.Value != null && config.Value.Type.FormType.ToUpperInvariant() == formType.ToUpperInvariant()).ToList();
            foreach (KeyValuePair<int, ReportConfiguration> reportConfigurationKeyValue in reportConfigurations)
            {
                // The configuration chosen for the form gets a label with the translated default
                // suffix and a different icon. For example, DocEntry 5 with description "Invoice"
                // becomes header "BOY_85_REP_5" labelled "Invoice (Default)", while the others get
                // their plain description.
                B1MenuItem report = reportConfigurationKeyValue.Value.DocEntry == configUsed.DocEntry
                                         ? cdpSection.AddMenuHeader("BOY_85_REP_" + reportConfigurationKeyValue.Value.DocEntry,
                                                                    string.Format("{0} ({1})",
                                                                                  reportConfigurationKeyValue.Value.Description,
                                                                                  SBO.QuariFen.LRF.SboTranslation.Default),
                                                                    SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\crystal_report_default.bmp")
                                         : cdpSection.AddMenuHeader("BOY_85_REP_" + reportConfigurationKeyValue.Value.DocEntry,
                                                                    reportConfigurationKeyValue.Value.Description,
                                                                    SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\crystal_report.bmp");

                report.AddMenuItem("BOY_85_REPPRINT_" + reportConfigurationKeyValue.Value.DocEntry, SBO.QuariFen.LRF.SboTranslation.Print, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\print.bmp");
                report.AddMenuItem("BOY_85_REPPREVIEW_" + reportConfigurationKeyValue.Value.DocEntry, Translation.PrintPreview, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\print_preview.bmp");
                report.AddMenuItem("BOY_85_REPEMAIL_" + reportConfigurationKeyValue.Value.DocEntry, SBO.QuariFen.LRF.SboTranslation.Email, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\email.bmp");
                report.AddMenuItem("BOY_85_REPFAX_" + reportConfigurationKeyValue.Value.DocEntry, "Fax", SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\fax.bmp");
                report.AddMenuItem("BOY_85_REPPDF_" + reportConfigurationKeyValue.Value.DocEntry, Translation.Pdf, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\pdf.bmp");
                report.AddMenuItem("BOY_85_REPWORD_" + reportConfigurationKeyValue.Value.DocEntry, Translation.Word, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\word.bmp");
                report.AddMenuItem("BOY_85_REPEXCEL_" + reportConfigurationKeyValue.Value.DocEntry, Translation.Excel, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\excel.bmp");
                // The SMS item is added only when the database localization is "IL" or "PA".
                if (Addon.CurrentDatabaseLocalization == "IL" || Addon.CurrentDatabaseLocalization == "PA")
                {
                    report.AddMenuItem("BOY_85_REPSMS_" + reportConfigurationKeyValue.Value.DocEntry, "SMS", SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\sms.bmp");
                }

                //Add menu for "edit"
                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                {
                    report.AddMenuItem("BOY_85_REPEDIT_" + reportConfigurationKeyValue.Value.DocEntry, Translation.Edit, SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + "\\print_and_delivery_edit.bmp");
                }
            }
            return cdpSection;
        }

        #endregion RightClick

        #region FormData

        /// <summary>
        /// Runs the AddDocument reaction after a record is saved successfully. Each
        /// formType_objectKey pair is handled at most once for as long as the key set keeps it, and
        /// saves made as a draft, closing adds, and cases that still need Exchange credentials are
        /// skipped.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            string eventFormType = pVal.FormTypeEx;
            // These four form types return before the base handler runs, so neither the base nor
            // this add-on reacts to their data events.
            if (eventFormType == "60150" || eventFormType == "60126" || eventFormType == "60120" || eventFormType == "60014")
            {
                return;
            }

            base.EventFormData(pVal, eventForm);
            if (pVal.IsDataAdd() && pVal.ActionSuccess)
            {
                // For example, form type "F" with object key "123" gives the key "F_123".
                string objectKey = pVal.FormTypeEx + "_" + pVal.ObjectKey;
                if (_alreadyPrintedKeys.Contains(objectKey))
                {
                    return;
                }

                // The key is recorded before the draft and cancel checks, so a skipped add also
                // counts as handled.
                _alreadyPrintedKeys.Add(objectKey);

                // The flag is consumed by the first add that sees it. It is reset so that the next
                // real add is not skipped too.
                if (_addEventHappenedFromSaveAsDraft || pVal.Type == "112")
                {
                    //This add event happened from saving a new document as draft - ignore:
                    _addEventHappenedFromSaveAsDraft = false;
                    return;
                }

                if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
                {
                    string table = Table.GetFromFormType(eventForm.TypeEx);
                    // The table name comes from the form type. A CANCELED value of "C" in the
                    // header datasource ends processing.
                    if (eventForm.DBDatasources[table].GetValueAsString("CANCELED") == "C")
                    {
                        //This add event happened from a close document - ignore:
                        return;
                    }
                }

                //Do not react if any exchange credentials are needed:
                ReportConfiguration configUsed = UiReportExecutionController.GetReportConfigurationToUse(eventForm);
                // A configuration with an AddDocument line and a Crystal definition stops here
                // when credentials are needed, so no report is attempted without them.
                if (configUsed != null)
                {
                    if (configUsed.Lines.Any(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(ReportEvent.AddDocument) && configurationLine.CrystalReportDefinition != null) && PersonalExchangeCredentialsController.CredentialsIsNeeded())
                    {
                        return;
                    }
                }

                if (BackgroundController.IsBackgroundModeEnabledAndSupported(eventForm))
                {
                    //need to run in background thread to avoid problems in B1 API
                    ThreadPool.QueueUserWorkItem(c =>
                    {
                        try
                        {
                            // The configuration and its lines are read again on the worker thread.
                            // With no reacting line, the background job ends without a result or a
                            // message.
                            ReportConfiguration reportConfiguration = UiReportExecutionController.GetReportConfigurationToUse(eventForm);
                            if (reportConfiguration != null)
                            {
                                if (reportConfiguration.Lines.Any(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(ReportEvent.AddDocument) && configurationLine.CrystalReportDefinition != null))
                                {
                                    BackgroundController backgroundController = new BackgroundController();
                                    ExecutionResult backgroundExecutionResult =
                                        backgroundController.RunInBackground(eventForm, ReportEvent.AddDocument,
                                                                             pVal.ObjectKey);
                                    // The object key is passed to the background run because the
                                    // form may already hold other data by the time the worker
                                    // runs.
                                    HandleFormDataAddActionResult(pVal, backgroundExecutionResult);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Addon.ShowError(ex);
                        }
                    });
                }
                else
                {
                    // The foreground run catches its own exceptions so that a failing report never
                    // breaks the data event. No bubble value is set, because the save has already
                    // happened.
                    try
                    {
                        ExecutionResult result = _reportExecutionController.ReactToEvent(eventForm, ReportEvent.AddDocument, pVal.ObjectKey, ExecutionSource.Window);
                        HandleFormDataAddActionResult(pVal, result);
                    }
                    catch (Exception ex)
                    {
                        Addon.ShowError(ex);
                    }
                }
            }
        }
        /// <summary>
        /// With no errors, a result that executed and asks for marking is marked as printed, keyed
        /// by the event's object key. This is the DocEntry for sales documents and the listed
        /// types, and the absolute entry for "65211". Any errors open the error form, and no
        /// marking is done.
        /// </summary>
        private static void HandleFormDataAddActionResult(B1FormDataEvent pVal, ExecutionResult result)
        {
            if (result.Errors.Count == 0)
            {
                if (result.Executed && result.MarkAsPrinted)
                {
                    if (pVal.IsFormTypeSalesDocument || pVal.FormTypeEx == "940" || pVal.FormTypeEx == "1250000940" || pVal.FormTypeEx == "720" || pVal.FormTypeEx == "721")
                    {
                        string table = Table.GetFromFormType(pVal.FormTypeEx);
                        MarkAsPrintedController.MarkAsPrinted(pVal.GetObjectKeyAsDocEntry(), table);
                    }
                    else if (pVal.FormTypeEx == "65211")
                    {
                        string table = Table.GetFromFormType(pVal.FormTypeEx);
                        MarkAsPrintedController.MarkAsPrinted(pVal.GetObjectKeyAsAbsoluteEntry(), table);
                    }
                }
            }
            else
            {
                ExecutionErrorForm.OpenForm(result.Errors);
            }
        }

        #endregion FormData
        #endregion Event management

        #region PostLicenseCheck

        /// <summary>
        /// A failed license check removes the add-on's menus. On success, the startup wizard is
        /// checked, and the log menus are removed when their logs are switched off in the base
        /// configuration.
        /// </summary>
        public override void PostLicenseCheck(SBO.QuariFen.Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);
            if (licenseStatus != SBO.QuariFen.Status.Success)
            {
                RemoveMenuItems();
            }
            else
            {
                // A wizard failure is shown in the status bar and logged, and is kept from
                // stopping the rest of the setup.
                try
                {
                    CheckAndOpenStartupWizardIfNeeded();
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError(
                        "Could not show B1 Print Wizard. (" + ex.Message + ")");
                    Log.WriteDefaultLogEntry(ex.ToString());
                }

                if (!BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
                {
                    B1MenuItem.RemoveMenuItem("BOY_85_DEL_LOG");
                }

                if (!BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                {
                    B1MenuItem.RemoveMenuItem("BOY_85_ERR_LOG");
                }
            }
        }

        #endregion PostLicenseCheck

        #region SetupUserPermissionTree

        /// <summary>
        /// Returns one root permission, "BOY_B1PRINT", with an empty menu UID. Each child ties a
        /// permission ID to one menu UID, or to two for account balance and report action, so that
        /// granting a permission covers those menus.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return new PermissionTree(null,
                                      new PermissionEntry("BOY_B1PRINT", Translation.B1PrintAndDelivery,
                                                          string.Empty, true,
                                                          new PermissionEntry("BOY_B1PRINT_AB",
                                                                              Translation.AccountBalance,
                                                                              new List<string>
                                                                                  {"BOY_85_ACCTBAL", "SBO_85_PROP"}, true),
                                                          new PermissionEntry("BOY_B1PRINT_CRD",
                                                                              Translation.CrystalReportDefinition,
                                                                              "BOY_85_REP_DEF", true),
                                                          new PermissionEntry("BOY_B1PRINT_RA",
                                                                              Translation.ReportAction,
                                                                              new List<string>
                                                                                  {"BOY_85_REPORT_ACTION", "BOY_85_SEL_PRINTER"}, true),
                                                          new PermissionEntry("BOY_B1PRINT_RC",
                                                                              Translation.ReportConfiguration,
                                                                              "BOY_85_REP_CONFIG", true),
                                                          new PermissionEntry("BOY_B1PRINT_RS",
                                                                              Translation.ReportSelection,
                                                                              "BOY_85_REP_SEL", true),
                                                          new PermissionEntry("BOY_B1PRINT_RSO",
                                                                              Translation.ReportSelectionOrderManager,
                                                                              "BOY_85_SEL_ORD_ADM", true),
                                                          new PermissionEntry("BOY_B1PRINT_DL",
                                                                              Translation.DeliveryLog, "BOY_85_DEL_LOG",
                                                                              true),
                                                          new PermissionEntry("BOY_B1PRINT_MDC",
                                                                              Translation.MassDeliveryConfiguration,
                                                                              "BOY_85_CDPC", true),
                                                          new PermissionEntry("BOY_B1PRINT_MD",
                                                                              Translation.MassDelivery, "BOY_85_CDPRINT",
                                                                              true),
                                                          new PermissionEntry("BOY_B1PRINT_SC",
                                                                              Translation.Schedule, "BOY_85_SFPRINT",
                                                                              true)));
        }

        #endregion SetupUserPermissionTree

        /// <summary>
        /// Decides BubbleEvent after a report run. Errors give false and open the error form. An
        /// executed run gives false and may mark the record as printed. When nothing ran, the
        /// result is true so the client handles the event itself.
        /// </summary>
        internal static bool FinalizeExecution(B1Form eventForm, ExecutionResult executionResult)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: FinalizeExecution - Begin", ExtendedLogCategory.Debug);

            bool bubbleEvent = true;

            if (executionResult.Errors.Count > 0)
            {
                bubbleEvent = false;
                ExecutionErrorForm.OpenForm(executionResult.Errors);
            }
            else if (executionResult.Executed)
            {
                //If everything's fine we decide bubbleevent depending on whether anything was triggered or not.
                bubbleEvent = !executionResult.Executed;

                if (!bubbleEvent && executionResult.MarkAsPrinted)
                {
                    string formType = eventForm.TypeEx;
                    // For the listed form types, marking uses the DocEntry read from the form's
                    // own header datasource, not an event key, so the form must still show the
                    // record that was printed.
                    if (FormType.IsSalesOrPurchaseDocument(formType) || formType == "940" || formType == "1250000940" || formType == "720" || formType == "721" || formType == "65211")
                    {
                        string table = Table.GetFromFormType(formType);
                        MarkAsPrintedController.MarkAsPrinted(eventForm.DBDatasources[table].GetValueAsInteger("DocEntry"), table);
                    }
                    else if (formType == "85")
                    {
                        string table = Table.GetFromFormType(formType);
                        MarkAsPrintedController.MarkAsPrinted(eventForm.DBDatasources[table].GetValueAsInteger("AbsEntry"), table);
                    }
                }
            }
            Log.WriteExtendedDefaultLogEntry("B1P&D: FinalizeExecution - End", ExtendedLogCategory.Debug);

            return bubbleEvent;
        }
    }
}
