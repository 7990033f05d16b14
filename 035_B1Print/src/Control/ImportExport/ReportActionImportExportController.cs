/*
 * Moves report action definitions between three places: XML files, the action form's data sources
 * and the user-defined object store. Reading goes through GetXmlData or GetFormData into a
 * ReportAction model. Writing goes from that model through SetXmlData, SetFormData or
 * AddReportActionToUdo, and each of these dispatches on ReportActionType to one helper per action
 * kind. ImportAll gives new codes to actions flagged as new and checks that the sub-action codes
 * of multiple and conditional actions exist. It then adds actions, and replaces overwritten ones
 * inside a transaction after writing the old record to an XML backup. Element names come from the
 * shared XmlStructure constants, so reader and writer agree on the file format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbobsCOM;
using Shared.Control;

namespace B1Print.Control.ImportExport
{
    /// <summary>
    /// Holds no fields. All state lives in the passed form, the XML files and the stores reached
    /// through the called controllers, so nothing carries over from one call to the next.
    /// </summary>
    public static class ReportActionImportExportController
    {

        /// <summary>
        /// Element names for the XML format. The readers and the writers both look names up here,
        /// so changing a value changes what is written and what is recognised at once, and files
        /// written with the old value would no longer be read. Several constant names differ from
        /// their values, so match on the value when inspecting a file.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_B1PRINT_REPORT_ACTION";
            public const string Code = "Code";
            public const string Name = "Name";
            public const string Remarks = "Remarks";
            public const string Type = "Type";
            public const string ShowReportViewerType = "ShowReportViewerType";
            public const string SaveReportFileType = "SaveReportFileType";
            public const string SaveReportFileTemplate = "SaveReportFileTemplate";
            public const string SaveReportOpenFileAfterGeneration = "SaveReportOpenFileAfterGeneration";
            public const string PrintReportPrinter = "PrintReportPrinter";
            public const string PrintReportNumberOfCopies = "PrintReportNumberOfCopies";
            public const string PrintReportUsePrinterDialog = "PrintReportUsePrinterDialog";
            /// <summary>
            /// The from page element is written and read as PrintFromPage, and the to page as
            /// PrintToPage, without the Report part that the other print element names carry.
            /// </summary>
            public const string PrintReportFromPage = "PrintFromPage";
            public const string PrintReportToPage = "PrintToPage";
            public const string EmailReportSubject = "EmailReportSubject";
            public const string EmailReportBody = "EmailReportBody";
            public const string EmailReportBodyFormat = "EmailReportBodyFormat";
            public const string EmailReportAttachmentTemplate = "EmailReportAttachmentTemplate";
            public const string EmailReportAttachmentType = "EmailReportAttachmentType";
            public const string EmailReportAdditionalAttachments = "EmailReportAdditionalAttachments";
            public const string EmailReportCompressAdditionalAttachmentsFileName = "EmailReportCompressAdditionalAttachmentsFileName";
            public const string EmailReportDeliveryType = "EmailReportDeliveryType";
            public const string EmailReportDeliveryTypeServer = "EmailReportDeliveryTypeServer";
            public const string EmailReportOutlookSaveAsDraft = "EmailReportOutlookSaveAsDraft";
            public const string EmailReportOutlookSaveAsDraftServer = "EmailReportOutlookSaveAsDraftServer";
            public const string EmailReportSmtpConfiguration = "EmailReportSmtpConfiguration";
            public const string EmailReportSmtpConfigurationServer = "EmailReportSmtpConfigurationServer";
            public const string EmailReportExchangeConfiguration = "EmailReportExchangeConfiguration";
            public const string EmailReportExchangeConfigurationServer = "EmailReportExchangeConfigurationServer";
            public const string EmailReportExchangeDraft = "EmailReportExchangeDraft";
            public const string EmailReportUsepersonalExchange = "EmailReportUsepersonalExchange";
            public const string EmailReportExchangeDraftServer = "EmailReportExchangeDraftServer";
            public const string EmailReportIgnoreMissingAdditionalAttachments = "EmailReportInoreMissingAdditionalAttachments";
            public const string EmailReportCompressAdditionalAttachments = "EmailReportCompressAdditionalAttachments";
            public const string EmailReportGroupEmails = "EmailReportGroupEmails";
            public const string EmailReportGroupType = "EmailReportGroupType";
            public const string EmailReportRecipients = "EmailReportRecipients";
            /// <summary>
            /// Recipient entries and multiple-action entries share the element name Entry.
            /// GetXmlDataEmail and GetXmlDataMultipleActions look these up across the whole
            /// document, not only under their parent element, so in a file holding both kinds each
            /// reader would also pick up the other's entries.
            /// </summary>
            public const string EmailReportRecipientsEntry = "Entry";
            public const string EmailReportRecipientsEntryToCcBcc = "ToCcBcc";
            public const string EmailReportRecipientsEntryEmailToUse = "EmailToUse";
            public const string EmailReportRecipientsEntryDirectEmail = "DirectEmail";
            public const string EmailReportRecipientsEntryEmailCategory = "EmailCategory";
            public const string EmailReportPreviewEmail = "PreviewEmail";
            public const string SqlActionSqlToExecute = "SqlActionSqlToExecute";
            public const string MultipleActions = "MultipleActions";
            public const string MultipleActionsEntry = "Entry";
            public const string MultipleActionsEntryAction = "Action";
            public const string MarkAsPrinted = "MarkAsPrinted";
            public const string InternalMessageUsers = "InternalMessageUsers";
            public const string InternalMessageSubject = "InternalMessageSubject";
            public const string InternalMessageMessage = "InternalMessageMessage";
            public const string InternalMessagePriority = "InternalMessagePriority";
            public const string InternalMessageAddInternalLink = "InternalMessageAddInternalLink";
            public const string InternalMessageLinkTitle = "InternalMessageLinkTitle";
            public const string InternalMessageLinkDescription = "InternalMessageLinkDescription";
            public const string InternalMessageAttachReport = "InternalMessageAttachReport";
            public const string InternalMessageAttachReportTemplate = "InternalMessageAttachReportTemplate";
            public const string InternalMessageAttachReportType = "InternalMessageAttachReportType";
            public const string CreateActivityActivity = "CreateActivityActivity";
            public const string CreateActivityActivityType = "CreateActivityActivityType";
            public const string CreateActivityAssignedTo = "CreateActivityAssignedTo";
            public const string CreateActivityAttachReport = "CreateActivityAttachReport";
            public const string CreateActivityAttachReportTemplate = "CreateActivityAttachReportTemplate";
            public const string CreateActivityAttachReportType = "CreateActivityAttachReportType";
            public const string CreateActivityClosed = "CreateActivityClosed";
            public const string CreateActivityContactPersonType = "CreateActivityContactPersonType";
            public const string CreateActivityContent = "CreateActivityContent";
            public const string CreateActivityInactive = "CreateActivityInactive";
            public const string CreateActivityLinkDocument = "CreateActivityLinkDocument";
            public const string CreateActivityPersonal = "CreateActivityPersonal";
            public const string CreateActivityRemarks = "CreateActivityRemarks";
            public const string CreateActivityReminder = "CreateActivityReminder";
            public const string CreateActivityReminderPeriod = "CreateActivityReminderPeriod";
            public const string CreateActivityReminderType = "CreateActivityReminderType";
            public const string CreateActivitySubject = "CreateActivitySubject";
            public const string CreateActivityUserType = "CreateActivityUserType";
            public const string CreateActivityDaysfromNow = "CreateActivityDaysfromNow";
            public const string CreateActivityDurationType = "CreateActivityDurationType";
            public const string CreateActivityTime = "CreateActivityTime";
            public const string CreateActivityDuration = "CreateActivityDuration";
            public const string ConditionalActionConditionQuery = "ConditionalActionConditionQuery";
            public const string ConditionalActionPossibleActions = "ConditionalActionPossibleActions";
            /// <summary>
            /// Conditional entries have an element name of their own, so a lookup by the shared
            /// Entry name never matches them.
            /// </summary>
            public const string ConditionalActionPossibleActionsEntry = "ConditionalActionPossibleActionsEntry";
            public const string ConditionalActionPossibleActionsEntryConditionalResult = "ConditionalActionPossibleActionsEntryConditionalResult";
            public const string ConditionalActionPossibleActionsEntrySubCode = "ConditionalActionPossibleActionsEntrySubCode";
        }


        /// <summary>
        /// Loads a single file into the open form without storing anything: GetXmlData builds the
        /// model and SetFormData writes it into the head and child data sources, refreshing the
        /// matrices named by the three UIDs. Parse errors surface as the exception thrown by
        /// GetXmlData. No language file is read here, unlike in the bulk import.
        /// </summary>
        public static void ImportFromXml(string path, B1Form eventForm, string emailRecipientsMattrixUid, string multipleActionsMatrixUid, string conditionResultMatrixUid)
        {
            ReportAction reportActionFromXml = GetXmlData(path);

            SetFormData(eventForm, reportActionFromXml, emailRecipientsMattrixUid, multipleActionsMatrixUid, conditionResultMatrixUid);
        }

        /// <summary>
        /// reportActions maps each action to import to a flag: true means it receives a newly
        /// generated code, false means it keeps the code from its file. overwriteReportAction is
        /// keyed by the path used to find the matching language file, and its value replaces the
        /// stored action with the same code. That part runs only when directoryPath is given. The
        /// result carries whether the import was canceled and the pairs of old and new code.
        /// </summary>
        public static ImportResult ImportAll(Dictionary<ReportActionObject, bool> reportActions, Dictionary<string, ReportAction> overwriteReportAction, string directoryPath)
        {
            var cancelImport = false;
            var newGeneratedCodes = new List<KeyValuePair<string, string>>();
            // Seeds the list of taken codes with the codes that stay as they are, both the kept
            // imports and the overwrite targets, so the new codes are generated around them.
            var actualCodes = reportActions.Where(x => !x.Value).Select(x => x.Key.ReportAction.Code).ToList();
            actualCodes.AddRange(overwriteReportAction.Select(x => x.Value.Code));
            //Modify new Codes
            foreach (var newAction in reportActions.Where(x => x.Value))
            {
                if (newAction.Value)
                {
                    var actionCode = newAction.Key.ReportAction.Code;
                    // GetNextCode receives null instead of an empty list when nothing is taken
                    // yet. Example: with the kept code K and two new actions N1 and N2, N1 gets
                    // GetNextCode([K]). That result is appended, so N2 gets GetNextCode with both
                    // entries and its call sees the code just handed out.
                    var newCode = actualCodes.Count == 0
                        ? ReportActionController.GetNextCode(null)
                        : ReportActionController.GetNextCode(actualCodes);
                    actualCodes.Add(newCode);
                    // Rewrites the model's Code in place, so the sub-action check and the add
                    // further down both use the new code.
                    newAction.Key.ReportAction.Code = newCode;
                    // Each pair is (code from the file, new code). The pairs are only reported
                    // back in the result; nothing else in this method reads them.
                    newGeneratedCodes.Add(new KeyValuePair<string, string>(actionCode, newCode));
                }
            }

            // Builds the codes a sub-action may refer to: the import codes after renumbering, the
            // overwrite codes and every stored action. Duplicates are harmless because the list is
            // only searched with Contains.
            var actionsAttheSystem = ReportActionController.GetReportActions();
            var actionCodesAtTheSystem = reportActions.Keys.Select(x => x.ReportAction.Code).ToList();
            actionCodesAtTheSystem.AddRange(overwriteReportAction.Select(x => x.Value.Code));
            actionCodesAtTheSystem.AddRange(actionsAttheSystem.Select(x => x.Value.Code));

            // Check if all required actions are on the import or the system
            cancelImport = CancelImportDueToMissingSubactions(reportActions.Keys.Select(x => x.ReportAction).ToList(), actionCodesAtTheSystem,
                cancelImport);
            // The first result is passed into the second call, which returns true straight away if
            // it is already set. Either way, a missing reference stops the import before any
            // action is written.
            cancelImport = CancelImportDueToMissingSubactions(overwriteReportAction.Values.Select(x => x).ToList(), actionCodesAtTheSystem,
                cancelImport);

            //start importing
            foreach (var reportAction in reportActions.Keys)
            {
                // Checked before each action, so a negative answer to the error prompt stops the
                // remaining adds. This loop opens no transaction, so actions added before the
                // cancel are not undone here.
                if (cancelImport)
                {
                    break;
                }
                try
                {
                    // assignNewCode is false, so the action is stored under its model code, which
                    // is either the file code or the one generated above. The returned tempCode is
                    // that same code and keys the language import.
                    var tempCode = AddReportActionToUdo(reportAction.ReportAction, false);

                    switch (reportAction.ReportAction.Type)
                    {
                        case ReportActionType.SaveReport:
                        case ReportActionType.EmailReport:
                            // Only Save and Email actions have language files. The file name is
                            // derived from the action's import path; when no such file exists, the
                            // action is imported without one.
                            string languageFilename = ReportActionImportExportHelpers.GetLanguageFileName(reportAction.Path);
                            if (File.Exists(languageFilename))
                            {
                                ReportActionLanguageImportExport.ImportReportActionLanguageFile(tempCode,languageFilename,reportAction.ReportAction.Type);   
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Shows the action code and the error text and asks whether to continue. A
                    // false answer sets cancelImport, which breaks this loop on its next pass and
                    // makes the overwrite loop stop before its first action.
                    if (!Notification.Prompt(String.Format(Translation.ErrorDuringImportOfActionContinueImport, reportAction.ReportAction.Code, e.Message, Environment.NewLine)))
                    {
                        cancelImport = true;
                    }
                }
            }
            // Overwrites run only when a directory is given, because each replaced action is first
            // backed up as an XML file beneath it.
            if (directoryPath != null)
            {
                // One backup folder per run, named Orginal_ followed by the current time in
                // invariant format, with the time text passed through MakeNameFileSafe with '_'.
                // Only the path is built here; the folder itself is created when the first stored
                // action to replace is found.
                string tempDir = directoryPath + "\\" + "Orginal_" +
                                 FileMapper.MakeNameFileSafe(DateTime.Now.ToString(CultureInfo.InvariantCulture), '_');
                foreach (var reportAction in overwriteReportAction)
                {
                    // Reset for each action, so the catch block deletes only the backup written
                    // for this action.
                    string backupFile = null;
                    if (cancelImport)
                    {
                        break;
                    }
                    try
                    {
                        // Reloads the stored actions on every pass and matches them by code. When
                        // nothing matches, FirstOrDefault yields a default pair whose Value is
                        // null; nothing is then backed up or removed, and the action is just
                        // added.
                        var oldReportAction = ReportActionController.GetReportActions().FirstOrDefault(x => x.Value.Code == reportAction.Value.Code).Value;
                        if (oldReportAction != null)
                        {

                            //Start Transaction
                            Transactions.Start();

                            // Created on first need, so a run that finds no matching stored action
                            // leaves no empty backup folder.
                            if (!Directory.Exists(tempDir))
                            {
                                Directory.CreateDirectory(tempDir);
                            }

                            // Uses the same naming as ExportAll, so a backup file has the same
                            // form as any exported action file and can be imported like one.
                            var tempPath = FileMapper.MakeNameFileSafe(string.Format("Report Action - {0} - {1} ({2}).xml",
                                    oldReportAction.Code, oldReportAction.Name,
                                    ReportActionImportExportHelpers.GetTypeNameFromEnum(oldReportAction.Type)), '_');
                            
                            backupFile = string.Format("{0}\\{1}", tempDir, tempPath);
                            // The backup is written before the stored record is removed. If
                            // writing fails, the exception reaches the catch block while the
                            // record is still in place.
                            SetXmlData(backupFile, oldReportAction);

                            //Do Deletion
                            var userObject = new B1UserObjectMasterData("BOY_85_REPORTACTION");
                            // Loads the stored record by its code and removes it, so the
                            // replacement can be added under the same code.
                            userObject.GetByKey(oldReportAction.Code);
                            userObject.Remove();
                        }


                        // Adds the replacement under its own code, which equals the removed
                        // record's code when one was found. The returned code keys the language
                        // import below.
                        var tempCode = AddReportActionToUdo(reportAction.Value, false);

                        //overwriting finished
                        switch (reportAction.Value.Type)
                        {
                            case ReportActionType.SaveReport:
                            case ReportActionType.EmailReport:
                                string languageFilename = ReportActionImportExportHelpers.GetLanguageFileName(reportAction.Key);
                                if (File.Exists(languageFilename))
                                {
                                    ReportActionLanguageImportExport.ImportReportActionLanguageFile(tempCode, languageFilename, reportAction.Value.Type);
                                }
                                break;
                        }
                        // Commits the removal, the add and the language import together. This line
                        // is reached only when none of the steps above threw.
                        Transactions.EndAndCommit();
                    }
                    catch (Exception e)
                    {
                        // The rollback restores the old record. The backup file of this action is
                        // then deleted because the old version is still stored.
                        if (Transactions.InTransAction)
                        {
                            Transactions.EndAndRollback();
                            if (backupFile != null && File.Exists(backupFile))
                            {
                                File.Delete(backupFile);
                            }
                        }

                        // As in the first loop, a false answer sets cancelImport and the next pass
                        // breaks out.
                        if (!Notification.Prompt(String.Format(Translation.ErrorDuringImportOfActionContinueImport, reportAction.Value.Code, e.Message, Environment.NewLine)))
                        {
                            cancelImport = true;
                        }
                    }
                }
            }


            // Runs whether or not the import was canceled, so the cached configurations and the
            // event filter are refreshed against whatever was stored before the stop.
            ReportConfigurationController.RefreshCachedConfigurations();
            SBO.QuariFen.Addon.SetupEventFilter();

            // newGeneratedCodes lists every renumbered action, including ones that were not added
            // because the import stopped or failed.
            return new ImportResult(cancelImport, newGeneratedCodes);
        }

        /// <summary>
        /// Returns true when importcanceled is already true, or when any MultipleActions or
        /// ConditionalAction in reportActions names a sub-action code missing from actionCodes.
        /// Each offending action gets its own message box before the method returns. Example: a
        /// multiple action with sub-actions A and B, where only A is listed, cancels the import and
        /// the message names that multiple action's code.
        /// </summary>
        private static bool CancelImportDueToMissingSubactions(List<ReportAction> reportActions, List<string> actionCodes, bool importcanceled)
        {
            if (importcanceled)
            {
                return true;
            }
            foreach (var reportAction in reportActions)
            {
                // Stays empty for all other action types, so the Any check below is false for them
                // and they never cancel.
                var actionTypesToCheck = new List<string>();
                switch (reportAction.Type)
                {

                    case ReportActionType.MultipleActions:
                        actionTypesToCheck = reportAction.ReportActionMultiple.SubActions.Select(x => x.Code).ToList();
                        break;
                    case ReportActionType.ConditionalAction:
                        // For conditional actions the codes come from the Value of each
                        // result-to-action pair; the result strings are not checked.
                        actionTypesToCheck = reportAction.ReportActionConditionalAction.PossibleActions.Select(x => x.Value.Code).ToList();
                        break;
                }

                if (actionTypesToCheck.Any(subAction => !actionCodes.Contains(subAction)))
                {
                    importcanceled = true;
                    // The message gives only the parent action's code, not which of its
                    // sub-actions is missing.
                    Notification.MessageBox(
                        string.Format("Import Canceled due to report action: {0}. missing one or more subactions in the import",
                            reportAction.Code));
                }
            }
            return importcanceled;
        }

        /// <summary>
        /// Returns Code
        /// </summary>
        private static string AddReportActionToUdo(ReportAction reportAction, bool assignNewCode)
        {
            //Do import
            var oUDO = new B1UserObjectMasterData("BOY_85_REPORTACTION");

            // With assignNewCode true, a code is drawn from SuggestNewMasterDataUdoController with
            // the RA- prefix. Both calls in ImportAll pass false, so the model's Code is used as
            // it is.
            var code = assignNewCode ? SuggestNewMasterDataUdoController.GetNextCode("BOY_85_ACTION", "RA-") : reportAction.Code;

            oUDO["Code"].ValueAsString = code;
            oUDO["Name"].ValueAsString = reportAction.Name;
            // Type is stored as its integer value, the same number that is written to XML and to
            // the form. The enum values must therefore stay stable across all three places.
            oUDO["U_BOY_TYPE"].ValueAsInteger = (int)reportAction.Type;
            oUDO["U_BOY_REMARKS"].ValueAsString = reportAction.Remarks;
            oUDO["U_BOY_MARKASPRINT"].ValueAsBoolean = reportAction.MarkAsPrinted;

            // Fills only the fields of the action's own type; the fields of other types are not
            // set here.
            switch (reportAction.Type)
            {
                case ReportActionType.ShowReport:
                    oUDO["U_BOY_SHOW_VIEWER"].ValueAsInteger = (int)reportAction.ReportActionShow.ReportViewerType;
                    break;

                case ReportActionType.PrintReport:
                    oUDO["U_BOY_PRINT_COPY_EX"].ValueAsString = reportAction.ReportActionPrint.NumberOfCopies;
                    oUDO["U_BOY_PRINT_NAME"].ValueAsString = reportAction.ReportActionPrint.PrinterName;
                    oUDO["U_BOY_PRINT_FROM"].ValueAsString = reportAction.ReportActionPrint.FromPage;
                    oUDO["U_BOY_PRINT_TO"].ValueAsString = reportAction.ReportActionPrint.ToPage;
                    oUDO["U_BOY_PRINT_DIALOG"].ValueAsBoolean = reportAction.ReportActionPrint.UsePrinterDialog;
                    break;

                case ReportActionType.SaveReport:
                    oUDO["U_BOY_SAVE_OPEN"].ValueAsBoolean = reportAction.ReportActionSave.OpenAfterGeneration;
                    oUDO["U_BOY_SAVE_TYPE"].ValueAsInteger = (int)reportAction.ReportActionSave.ReportExportType;
                    oUDO["U_BOY_SAVE_FILE"].ValueAsString = reportAction.ReportActionSave.GetTemplateFileName();
                    break;

                case ReportActionType.SqlAction:
                    oUDO["U_BOY_PRINT_SQL"].ValueAsString = reportAction.ReportActionSql.Sql;
                    break;

                case ReportActionType.EmailReport:
                    oUDO["U_BOY_MAIL_ATTFILE"].ValueAsString = reportAction.ReportActionEmail.GetAttachmentFileTemplate();
                    oUDO["U_BOY_MAIL_ATTTYPE"].ValueAsInteger = (int)reportAction.ReportActionEmail.AttachmentType;
                    oUDO["U_BOY_MAIL_ADDATT"].ValueAsString = reportAction.ReportActionEmail.AdditionalAttachments;
                    oUDO["U_BOY_MAIL_CAAZN"].ValueAsString = reportAction.ReportActionEmail.CompressAdditionalAttachmentsZipName;
                    oUDO["U_BOY_MAIL_BODY"].ValueAsString = reportAction.ReportActionEmail.GetBody();
                    oUDO["U_BOY_MAIL_BODYFOR"].ValueAsInteger = (int)reportAction.ReportActionEmail.BodyFormat;
                    oUDO["U_BOY_MAIL_DELI"].ValueAsInteger = (int)reportAction.ReportActionEmail.DeliveryMethod;
                    oUDO["U_BOY_MAIL_GROUP"].ValueAsBoolean = reportAction.ReportActionEmail.GroupEmails;
                    oUDO["U_BOY_PREV_EMAIL"].ValueAsBoolean = reportAction.ReportActionEmail.PreviewEmail;
                    oUDO["U_BOY_MAIL_GROUPTYPE"].ValueAsInteger = (int)reportAction.ReportActionEmail.GroupType;
                    oUDO["U_BOY_MAIL_ODRAFT"].ValueAsString = reportAction.ReportActionEmail.OutlookDraftOption;
                    oUDO["U_BOY_EXCC_DRAFT"].ValueAsBoolean = reportAction.ReportActionEmail.ExchangeDraft;
                    oUDO["U_BOY_PER_EXC"].ValueAsBoolean = reportAction.ReportActionEmail.UsePersonalExchange;
                    oUDO["U_BOY_EXCG_DRAFTS"].ValueAsBoolean = reportAction.ReportActionEmail.ExchangeDraftServer;
                    oUDO["U_BOY_IGNORE_MISAT"].ValueAsBoolean = reportAction.ReportActionEmail.IgnoreMissingAdditionalAttachments;
                    oUDO["U_BOY_CADDATT"].ValueAsBoolean = reportAction.ReportActionEmail.CompressAdditionalAttachments;
                    oUDO["U_BOY_MAIL_DELIS"].ValueAsInteger = (int)reportAction.ReportActionEmail.DeliveryMethodServer;
                    // This flag is stored as a Y or N string, unlike the neighbouring flags, which
                    // go through ValueAsBoolean.
                    oUDO["U_BOY_MAIL_ODRAFTS"].ValueAsString = reportAction.ReportActionEmail.OutlookDraftServer ? "Y" : "N";
                    // Each configuration code is written only when its configuration object is
                    // present; a null leaves the field unset.
                    if (reportAction.ReportActionEmail.SmtpConfiguration != null)
                    {
                        oUDO["U_BOY_SMTP_CONFIG"].ValueAsString = reportAction.ReportActionEmail.SmtpConfiguration.Code;
                    }
                    if (reportAction.ReportActionEmail.SmtpConfigurationServer != null)
                    {
                        oUDO["U_BOY_SMTP_CONFIGS"].ValueAsString = reportAction.ReportActionEmail.SmtpConfigurationServer.Code;
                    }
                    if (reportAction.ReportActionEmail.ExchangeConfiguration != null)
                    {
                        oUDO["U_BOY_EXCH_CONFIG"].ValueAsString = reportAction.ReportActionEmail.ExchangeConfiguration.Code;
                    }
                    if (reportAction.ReportActionEmail.ExchangeConfigurationServer != null)
                    {
                        oUDO["U_BOY_EXCG_CONFIG"].ValueAsString = reportAction.ReportActionEmail.ExchangeConfigurationServer.Code;
                    }
                    oUDO["U_BOY_MAIL_SUBJECT"].ValueAsString = reportAction.ReportActionEmail.GetSubject();
                    // Each recipient becomes one line of the child table, in list order. The form
                    // reads and writes the same table through the data source whose name starts
                    // with @.
                    var emailChild = oUDO.Childs["BOY_85_ACTION_L03"].Lines;
                    foreach (var recipient in reportAction.ReportActionEmail.Recipients)
                    {
                        var tempLine = emailChild.Add();
                        tempLine["U_BOY_DIRECTMAILEX"].ValueAsString = recipient.DirectEmail;
                        tempLine["U_BOY_EMAILTYPE"].ValueAsInteger = (int)recipient.EmailType;
                        tempLine["U_BOY_TO_CC_BCC"].ValueAsInteger = (int)recipient.Type;
                        tempLine["U_BOY_EMAILCAT"].ValueAsString = recipient.EmailCategory;
                    }
                    break;

                case ReportActionType.MultipleActions:
                    // Only the sub-action codes are stored. The sub-action models built from XML
                    // or from the form carry nothing but the code anyway.
                    var summaryCodesChild = oUDO.Childs["BOY_85_ACTION_L01"].Lines;
                    foreach (ReportAction summaryCode in reportAction.ReportActionMultiple.SubActions)
                    {
                        var tempLine = summaryCodesChild.Add();
                        tempLine["U_BOY_SUBACTION"].ValueAsString = summaryCode.Code;
                    }
                    break;
                case ReportActionType.CreateActivity:
                    oUDO["U_BOY_CA_ACT"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.Activity;
                    oUDO["U_BOY_CA_ACTT"].ValueAsInteger = reportAction.ReportActionCreateActivity.ActivityType;
                    oUDO["U_BOY_CA_ASS"].ValueAsInteger = reportAction.ReportActionCreateActivity.AssignedTo;
                    oUDO["U_BOY_CA_AR"].ValueAsBoolean = reportAction.ReportActionCreateActivity.AttachReport;
                    oUDO["U_BOY_CA_ARTEM"].ValueAsString = reportAction.ReportActionCreateActivity.AttachReportTemplate;
                    oUDO["U_BOY_CA_ART"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.AttachReportType;
                    oUDO["U_BOY_CA_CLO"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Closed;
                    oUDO["U_BOY_CA_CNCT"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.ContactPersonType;
                    oUDO["U_BOY_CA_CON"].ValueAsString = reportAction.ReportActionCreateActivity.Content;
                    oUDO["U_BOY_CA_INC"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Inactive;
                    oUDO["U_BOY_CA_LD"].ValueAsBoolean = reportAction.ReportActionCreateActivity.LinkDocument;
                    oUDO["U_BOY_CA_PER"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Personal;
                    oUDO["U_BOY_CA_RMKS"].ValueAsString = reportAction.ReportActionCreateActivity.Remarks;
                    oUDO["U_BOY_CA_RE"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Reminder;
                    oUDO["U_BOY_CA_REP"].ValueAsDouble = reportAction.ReportActionCreateActivity.ReminderPeriod;
                    oUDO["U_BOY_CA_RET"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.ReminderType;
                    oUDO["U_BOY_CA_SUB"].ValueAsString = reportAction.ReportActionCreateActivity.Subject;
                    oUDO["U_BOY_CA_UT"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.UserType;
                    oUDO["U_BOY_CA_DFN"].ValueAsInteger = reportAction.ReportActionCreateActivity.DaysFromNow;
                    oUDO["U_BOY_CA_DUR"].ValueAsDouble = reportAction.ReportActionCreateActivity.Duration;
                    oUDO["U_BOY_CA_DURT"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.DurationType;
                    // The time is converted with GetAsDateTime because the field is set through
                    // ValueAsDateTime.
                    oUDO["U_BOY_CA_TIME"].ValueAsDateTime = reportAction.ReportActionCreateActivity.Time.GetAsDateTime();
                    break;
                case ReportActionType.ConditionalAction:
                    oUDO["U_BOY_CONDI_SQL"].ValueAsString = reportAction.ReportActionConditionalAction.ConditionQuery;

                    // Stores both halves of each pair: U_BOY_ACTION takes the action code and
                    // U_BOY_RESULT takes the condition result it is chosen for.
                    var actionsChild = oUDO.Childs["BOY_85_ACTION_L04"].Lines;
                    foreach (var possibleActions in reportAction.ReportActionConditionalAction.PossibleActions)
                    {
                        var tempLine = actionsChild.Add();
                        tempLine["U_BOY_ACTION"].ValueAsString = possibleActions.Value.Code;
                        tempLine["U_BOY_RESULT"].ValueAsString = possibleActions.Key;
                    }
                    break;
                case ReportActionType.InternalMessage:
                    oUDO["U_BOY_IM_AIL"].ValueAsBoolean = reportAction.ReportActionInternalMessage.AddInternalLink;
                    oUDO["U_BOY_IM_AR"].ValueAsBoolean = reportAction.ReportActionInternalMessage.AttachReport;
                    oUDO["U_BOY_IM_ARTEM"].ValueAsString = reportAction.ReportActionInternalMessage.AttachReportTemplate;
                    oUDO["U_BOY_IM_ART"].ValueAsInteger = (int)reportAction.ReportActionInternalMessage.AttachReportType;
                    oUDO["U_BOY_IM_ILD"].ValueAsString = reportAction.ReportActionInternalMessage.InternalLinkDescription;
                    oUDO["U_BOY_IM_ILT"].ValueAsString = reportAction.ReportActionInternalMessage.InternalLinkTitle;
                    oUDO["U_BOY_IM_MES"].ValueAsString = reportAction.ReportActionInternalMessage.Message;
                    oUDO["U_BOY_IM_PRI"].ValueAsInteger = (int)reportAction.ReportActionInternalMessage.Priority;
                    oUDO["U_BOY_IM_SUB"].ValueAsString = reportAction.ReportActionInternalMessage.Subject;
                    oUDO["U_BOY_IM_USERS"].ValueAsString = reportAction.ReportActionInternalMessage.Users;

                    break;
                default:
                    // Reached for NotDefined or any unlisted type, so such an action throws before
                    // Add and nothing is stored. In ImportAll the exception lands in the error
                    // prompt.
                    throw new ArgumentOutOfRangeException();
            }
            // Add is called once, after the header and all child lines are filled; the returned
            // code is the one written into the Code field.
            oUDO.Add();
            return code;
        }

        private static void SetFormData(B1Form eventForm, ReportAction action, string emailRecipientsMatrixUid, string multipleActionsMatrixUid, string conditionResultMatrixUid)
        {
            try
            {
                // Freeze is disposed at the end of the using block, so all values are set while
                // the form is frozen; Update follows outside the block.
                using (eventForm.Freeze())
                {
                    var dbds_head = eventForm.DBDatasources["@BOY_85_ACTION"];
                    dbds_head.SetValue("Code", action.Code);
                    dbds_head.SetValue("Name", action.Name);
                    dbds_head.SetValue("U_BOY_REMARKS", action.Remarks);
                    dbds_head.SetValue("U_BOY_TYPE", (int)action.Type);
                    dbds_head.SetValue("U_BOY_MARKASPRINT", action.MarkAsPrinted);

                    // Selects the pane whose level equals the type's integer value, before the
                    // type-specific fields are set.
                    eventForm.PaneLevel = (int)action.Type;
                    switch (action.Type)
                    {
                        case ReportActionType.ShowReport:
                            SetFormDataShow(dbds_head, action.ReportActionShow);
                            break;
                        case ReportActionType.PrintReport:
                            SetFormDataPrint(dbds_head, action.ReportActionPrint);
                            break;
                        case ReportActionType.SaveReport:
                            SetFormDataSave(dbds_head, action.ReportActionSave);
                            break;
                        case ReportActionType.SqlAction:
                            SetFormDataSql(dbds_head, action.ReportActionSql);
                            break;
                        case ReportActionType.EmailReport:
                            SetFormDataEmail(eventForm, dbds_head, emailRecipientsMatrixUid, action.ReportActionEmail);
                            break;
                        case ReportActionType.MultipleActions:
                            SetFormDataMultipleActions(eventForm,multipleActionsMatrixUid, action.ReportActionMultiple);
                            break;
                        case ReportActionType.CreateActivity:
                            SetFormDataCreateActivity(dbds_head, action.ReportActionCreateActivity);
                            break;
                        case ReportActionType.ConditionalAction:
                            SetFormDataConditionalAction(eventForm, dbds_head, action.ReportActionConditionalAction, conditionResultMatrixUid);
                            break;
                        case ReportActionType.InternalMessage:
                            SetFormDataInternalMessage(dbds_head, action.ReportActionInternalMessage);
                            break;
                    }
                }
                eventForm.Update();
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message is the original text
                // prefixed with Error setting data. The original exception type and stack trace
                // are not carried along.
                throw new Exception("Error setting data (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Writes the internal message fields one to one. Flags are passed to SetValue as booleans,
        /// and priority and attachment type as their integer values.
        /// </summary>
        private static void SetFormDataInternalMessage(B1DBDatasource dbds, ReportActionInternalMessage reportActionInternalMessage)
        {
            dbds.SetValue("U_BOY_IM_AIL", reportActionInternalMessage.AddInternalLink);
            dbds.SetValue("U_BOY_IM_AR", reportActionInternalMessage.AttachReport);
            dbds.SetValue("U_BOY_IM_ARTEM", reportActionInternalMessage.AttachReportTemplate);
            dbds.SetValue("U_BOY_IM_ART", (int)reportActionInternalMessage.AttachReportType);
            dbds.SetValue("U_BOY_IM_ILD", reportActionInternalMessage.InternalLinkDescription);
            dbds.SetValue("U_BOY_IM_ILT", reportActionInternalMessage.InternalLinkTitle);
            dbds.SetValue("U_BOY_IM_MES", reportActionInternalMessage.Message);
            dbds.SetValue("U_BOY_IM_PRI", (int)reportActionInternalMessage.Priority);
            dbds.SetValue("U_BOY_IM_SUB", reportActionInternalMessage.Subject);
            dbds.SetValue("U_BOY_IM_USERS", reportActionInternalMessage.Users);
        }

        private static void SetFormDataConditionalAction(B1Form eventForm, B1DBDatasource dbds, ReportActionConditionalAction reportActionConditionalAction, string conditionResultMatrixUid)
        {
            dbds.SetValue("U_BOY_CONDI_SQL", reportActionConditionalAction.ConditionQuery);

            var conditionDs = eventForm.DBDatasources["@BOY_85_ACTION_L04"];
            // Cleared first so that rows of a previously shown action do not remain. Each row is
            // then inserted at index i and filled at that same index.
            conditionDs.Clear();
            for (int i = 0; i < reportActionConditionalAction.PossibleActions.Count; i++)
            {
                conditionDs.InsertRecord(i);
                conditionDs.SetValue("U_BOY_RESULT", i, reportActionConditionalAction.PossibleActions[i].Key);
                conditionDs.SetValue("U_BOY_ACTION", i, reportActionConditionalAction.PossibleActions[i].Value.Code);
            }

            var matrix = eventForm.Matrixes[conditionResultMatrixUid];
            // The matrix shows the data source only after LoadFromDataSource, so this call must
            // come after the row loop. UpdateRowHeaderNumbers then renumbers the row headers.
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers();
        }

        /// <summary>
        /// Copies every activity field into the head data source, with enums as their integer
        /// values and the model's Time passed as it is.
        /// </summary>
        private static void SetFormDataCreateActivity(B1DBDatasource dbds, ReportActionCreateActivity reportActionCreateActivity)
        {
            dbds.SetValue("U_BOY_CA_ACT", (int)reportActionCreateActivity.Activity);
            dbds.SetValue("U_BOY_CA_ACTT", reportActionCreateActivity.ActivityType);
            dbds.SetValue("U_BOY_CA_ASS", reportActionCreateActivity.AssignedTo);
            dbds.SetValue("U_BOY_CA_AR", reportActionCreateActivity.AttachReport);
            dbds.SetValue("U_BOY_CA_ARTEM", reportActionCreateActivity.AttachReportTemplate);
            dbds.SetValue("U_BOY_CA_ART", (int)reportActionCreateActivity.AttachReportType);
            dbds.SetValue("U_BOY_CA_CLO", reportActionCreateActivity.Closed);
            dbds.SetValue("U_BOY_CA_CNCT", (int)reportActionCreateActivity.ContactPersonType);
            dbds.SetValue("U_BOY_CA_CON", reportActionCreateActivity.Content);
            dbds.SetValue("U_BOY_CA_INC", reportActionCreateActivity.Inactive);
            dbds.SetValue("U_BOY_CA_LD", reportActionCreateActivity.LinkDocument);
            dbds.SetValue("U_BOY_CA_PER", reportActionCreateActivity.Personal);
            dbds.SetValue("U_BOY_CA_RMKS", reportActionCreateActivity.Remarks);
            dbds.SetValue("U_BOY_CA_RE", reportActionCreateActivity.Reminder);
            dbds.SetValue("U_BOY_CA_REP", reportActionCreateActivity.ReminderPeriod);
            dbds.SetValue("U_BOY_CA_RET", (int)reportActionCreateActivity.ReminderType);
            dbds.SetValue("U_BOY_CA_SUB", reportActionCreateActivity.Subject);
            dbds.SetValue("U_BOY_CA_UT", (int)reportActionCreateActivity.UserType);
            dbds.SetValue("U_BOY_CA_DFN", reportActionCreateActivity.DaysFromNow);
            dbds.SetValue("U_BOY_CA_TIME", reportActionCreateActivity.Time);
            dbds.SetValue("U_BOY_CA_DUR", reportActionCreateActivity.Duration);
            dbds.SetValue("U_BOY_CA_DURT", (int)reportActionCreateActivity.DurationType);
        }

        /// <summary>
        /// Stores the SQL text unchanged, in the same field that AddReportActionToUdo fills.
        /// </summary>
        private static void SetFormDataSql(B1DBDatasource dbds, ReportActionSql reportActionSql)
        {
            dbds.SetValue("U_BOY_PRINT_SQL", reportActionSql.Sql);
        }

        private static void SetFormDataEmail(B1Form eventForm, B1DBDatasource dbds, string emailRecipientsMatrixUid, ReportActionEmail actionEmail)
        {
            dbds.SetValue("U_BOY_MAIL_ATTFILE", actionEmail.GetAttachmentFileTemplate());
            dbds.SetValue("U_BOY_MAIL_ATTTYPE", (int)actionEmail.AttachmentType);
            dbds.SetValue("U_BOY_MAIL_ADDATT", actionEmail.AdditionalAttachments);
            dbds.SetValue("U_BOY_MAIL_CAAZN", actionEmail.CompressAdditionalAttachmentsZipName);
            dbds.SetValue("U_BOY_MAIL_BODY", actionEmail.GetBody());
            dbds.SetValue("U_BOY_MAIL_BODYFOR", (int)actionEmail.BodyFormat);
            dbds.SetValue("U_BOY_MAIL_DELI", (int)actionEmail.DeliveryMethod);
            dbds.SetValue("U_BOY_MAIL_GROUP", actionEmail.GroupEmails ? "Y" : "N");
            dbds.SetValue("U_BOY_PREV_EMAIL", actionEmail.PreviewEmail ? "Y" : "N");
            dbds.SetValue("U_BOY_MAIL_GROUPTYPE", (int)actionEmail.GroupType);
            dbds.SetValue("U_BOY_MAIL_ODRAFT", actionEmail.OutlookDraftOption);
            dbds.SetValue("U_BOY_MAIL_SUBJECT", actionEmail.GetSubject());
            // An absent configuration writes an empty string instead of skipping the field, so a
            // code left over from a previously shown action is overwritten.
            if (actionEmail.SmtpConfiguration != null)
            {
                dbds.SetValue("U_BOY_SMTP_CONFIG", actionEmail.SmtpConfiguration.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_SMTP_CONFIG", string.Empty);
            }
            dbds.SetValue("U_BOY_MAIL_DELIS", (int)actionEmail.DeliveryMethodServer);
            dbds.SetValue("U_BOY_MAIL_ODRAFTS", actionEmail.OutlookDraftServer ? "Y" : "N");
            if (actionEmail.SmtpConfigurationServer != null)
            {
                dbds.SetValue("U_BOY_SMTP_CONFIGS", actionEmail.SmtpConfigurationServer.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_SMTP_CONFIGS", string.Empty);
            }
            if (actionEmail.ExchangeConfiguration != null)
            {
                dbds.SetValue("U_BOY_EXCH_CONFIG", actionEmail.ExchangeConfiguration.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_EXCH_CONFIG", string.Empty);
            }

            if (actionEmail.ExchangeConfigurationServer != null)
            {
                dbds.SetValue("U_BOY_EXCG_CONFIG", actionEmail.ExchangeConfigurationServer.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_EXCG_CONFIG", string.Empty);
            }
            dbds.SetValue("U_BOY_EXCC_DRAFT", actionEmail.ExchangeDraft ? "Y" : "N");
            dbds.SetValue("U_BOY_PER_EXC", actionEmail.UsePersonalExchange ? "Y" : "N");
            dbds.SetValue("U_BOY_EXCG_DRAFTS", actionEmail.ExchangeDraftServer ? "Y" : "N");
            dbds.SetValue("U_BOY_IGNORE_MISAT", actionEmail.IgnoreMissingAdditionalAttachments ? "Y" : "N");
            dbds.SetValue("U_BOY_CADDATT", actionEmail.CompressAdditionalAttachments ? "Y" : "N");

            // Recipients follow the same clear, insert, set and reload order as the conditional
            // rows, one row per recipient in list order.
            var recipientsDS = eventForm.DBDatasources["@BOY_85_ACTION_L03"];
            recipientsDS.Clear();
            for (int i = 0; i < actionEmail.Recipients.Count; i++)
            {
                recipientsDS.InsertRecord(i);
                recipientsDS.SetValue("U_BOY_DIRECTMAILEX", i, actionEmail.Recipients[i].DirectEmail);
                recipientsDS.SetValue("U_BOY_EMAILTYPE", i, (int)actionEmail.Recipients[i].EmailType);
                recipientsDS.SetValue("U_BOY_TO_CC_BCC", i, (int)actionEmail.Recipients[i].Type);
                recipientsDS.SetValue("U_BOY_EMAILCAT", i, actionEmail.Recipients[i].EmailCategory);
            }

            var matrix = eventForm.Matrixes[emailRecipientsMatrixUid];
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers();
        }

        private static void SetFormDataMultipleActions(B1Form eventForm, string multipleActionsMatrixUid, ReportActionMultiple reportActionMultiple)
        {
            var multipleActionsDs = eventForm.DBDatasources["@BOY_85_ACTION_L01"];
            multipleActionsDs.Clear();
            for (int i = 0; i < reportActionMultiple.SubActions.Count; i++)
            {
                multipleActionsDs.InsertRecord(i);
                multipleActionsDs.SetValue("U_BOY_SUBACTION", i, reportActionMultiple.SubActions[i].Code);
            }

            var matrix = eventForm.Matrixes[multipleActionsMatrixUid];
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers();
        }

        /// <summary>
        /// Reads the template through GetTemplateFileName, the same accessor used when storing and
        /// exporting, and writes the open flag as Y or N.
        /// </summary>
        private static void SetFormDataSave(B1DBDatasource dbds, ReportActionSave reportActionSave)
        {
            dbds.SetValue("U_BOY_SAVE_FILE", reportActionSave.GetTemplateFileName());
            dbds.SetValue("U_BOY_SAVE_TYPE", (int)reportActionSave.ReportExportType);
            dbds.SetValue("U_BOY_SAVE_OPEN", reportActionSave.OpenAfterGeneration ? "Y" : "N");
        }

        /// <summary>
        /// Print values are strings throughout and are copied without checks; only the dialog flag
        /// is converted, to Y or N.
        /// </summary>
        private static void SetFormDataPrint(B1DBDatasource dbds, ReportActionPrint reportActionPrint)
        {
            dbds.SetValue("U_BOY_PRINT_NAME", reportActionPrint.PrinterName);
            dbds.SetValue("U_BOY_PRINT_FROM", reportActionPrint.FromPage);
            dbds.SetValue("U_BOY_PRINT_TO", reportActionPrint.ToPage);
            dbds.SetValue("U_BOY_PRINT_COPY_EX", reportActionPrint.NumberOfCopies);
            dbds.SetValue("U_BOY_PRINT_DIALOG", reportActionPrint.UsePrinterDialog ? "Y" : "N");
        }

        /// <summary>
        /// The viewer type is stored as its integer value.
        /// </summary>
        private static void SetFormDataShow(B1DBDatasource dbds, ReportActionShow reportActionShow)
        {
            dbds.SetValue("U_BOY_SHOW_VIEWER", (int)reportActionShow.ReportViewerType);
        }

        /// <summary>
        /// Parses a file into a ReportAction in two passes over the root element's direct children.
        /// The first pass collects the header; the second, inside the helper for the action's type,
        /// reads that type's fields. Only the sub-model for that type is built and all others stay
        /// null. Missing elements keep the defaults set here, unknown elements are ignored, and a
        /// repeated element overwrites the earlier value.
        /// </summary>
        public static ReportAction GetXmlData(string path)
        {
            string code = string.Empty, name = string.Empty, remarks = string.Empty;
            bool markAsPrint = false;
            ReportActionType type = ReportActionType.NotDefined;
            ReportActionEmail actionEmail = null;
            ReportActionMultiple reportActionMultiple = null;
            ReportActionPrint reportActionPrint = null;
            ReportActionSave reportActionSave = null;
            ReportActionSql reportActionSql = null;
            ReportActionShow reportActionShow = null;
            ReportActionCreateActivity reportActionCreateActivity = null;
            ReportActionConditionalAction reportActionConditionalAction = null;
            ReportActionInternalMessage reportActionInternalMessage = null;
            try
            {
                var doc = new XmlDocument();
                // With XmlResolver set to null, Load does not fetch external resources that the
                // file refers to.
                doc.XmlResolver = null;
                doc.Load(path);
                // The root is looked up by name anywhere in the document and the first match is
                // used, so it does not have to be the document element.
                if (doc.GetElementsByTagName(XmlStructure.Root).Count != 0)
                {
                    var rootNode = doc.GetElementsByTagName(XmlStructure.Root)[0];
                    for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                    {
                        switch (rootNode.ChildNodes[i].Name)
                        {
                            case XmlStructure.Code:
                                code = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Name:
                                name = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Remarks:
                                remarks = rootNode.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Type:
                                // Type holds the enum's integer value. Text that is not an integer
                                // throws and ends up in the wrapped exception below. An integer
                                // outside the enum still passes the cast and then matches no case
                                // in the type switch. Without a Type element the type stays
                                // NotDefined and no sub-model is read.
                                type = (ReportActionType)Convert.ToInt32(rootNode.ChildNodes[i].InnerText);
                                break;
                            case XmlStructure.MarkAsPrinted:
                                // Only the exact text Y counts as true; N, y or an empty element
                                // all give false.
                                markAsPrint = rootNode.ChildNodes[i].InnerText == "Y";
                                break;
                        }
                    }
                    switch (type)
                    {
                        case ReportActionType.ShowReport:
                            reportActionShow = GetXmlDataShow(rootNode);
                            break;
                        case ReportActionType.PrintReport:
                            reportActionPrint = GetXmlDataPrint(rootNode);
                            break;
                        case ReportActionType.SaveReport:
                            // The Save and Email helpers receive the header code, which they hand
                            // on to their model constructors.
                            reportActionSave = GetXmlDataSave(rootNode, code);
                            break;
                        case ReportActionType.EmailReport:
                            actionEmail = GetXmlDataEmail(doc, rootNode, code);
                            break;
                        case ReportActionType.MultipleActions:
                            reportActionMultiple = GetXmlDataMultipleActions(doc, rootNode);
                            break;
                        case ReportActionType.CreateActivity:
                            reportActionCreateActivity = GetXmlDataCreateActivity(rootNode);
                            break;
                        case ReportActionType.ConditionalAction:
                            reportActionConditionalAction = GetXmlDataConditionalCation(doc, rootNode);
                            break;
                        case ReportActionType.InternalMessage:
                            reportActionInternalMessage = GetXmlDataInternalMessage(rootNode);
                            break;
                        case ReportActionType.SqlAction:
                            reportActionSql = GetXmlDataSql(rootNode);
                            break;

                    }
                }
                else
                {
                    // Raised inside the try, so it is wrapped as well: the caller sees Error
                    // parsing XML File (XML File does not appear to be a valid B1 Print Action).
                    throw new Exception("XML File does not appear to be a valid B1 Print Action");
                }


            }
            catch (Exception e)
            {
                // Every failure, from a missing file to a bad number, is rethrown as a plain
                // Exception carrying the original message in brackets.
                throw new Exception("Error parsing XML File (" + e.Message + ")");
            }

            // Built after the try, so it is reached only when parsing succeeded.
            return new ReportAction(code, name, type, remarks, markAsPrint, actionEmail, reportActionMultiple, reportActionPrint, reportActionSave,reportActionSql, reportActionShow,reportActionCreateActivity, reportActionConditionalAction,reportActionInternalMessage);
        }

        /// <summary>
        /// Reads the internal message fields. Absent elements keep the defaults: empty texts,
        /// normal priority, no link, no attachment and PDF as the attachment type.
        /// </summary>
        private static ReportActionInternalMessage GetXmlDataInternalMessage(XmlNode root)
        {
            string users = string.Empty;
            string subject = string.Empty;
            string message = string.Empty;
            BoMsgPriorities priority = BoMsgPriorities.pr_Normal;
            bool addInternalLink = false;
            
            string internalLinkTitle = string.Empty;
            string internalLinkDescription = string.Empty;
            bool attachReport = false;
            string attachReportTemplate = string.Empty;
            ReportExportType attachReportType = ReportExportType.Pdf;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                switch (root.ChildNodes[i].Name)
                {
                    case XmlStructure.InternalMessageUsers:
                        users = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.InternalMessageSubject:
                        subject = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.InternalMessageMessage:
                        message = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.InternalMessagePriority:

                        // Priority is read as an integer and cast to BoMsgPriorities, the same
                        // number that SetXmlDataInternalMessage writes.
                        priority = (BoMsgPriorities)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.InternalMessageAddInternalLink:
                        addInternalLink = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.InternalMessageLinkTitle:
                        internalLinkTitle = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.InternalMessageLinkDescription:
                        internalLinkDescription = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.InternalMessageAttachReport:
                        attachReport = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.InternalMessageAttachReportTemplate:
                        attachReportTemplate = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.InternalMessageAttachReportType:
                        attachReportType = (ReportExportType)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                }
            }
            return new ReportActionInternalMessage(users, subject, message, priority, addInternalLink, internalLinkTitle, internalLinkDescription, attachReport, attachReportTemplate, attachReportType);
        }

        /// <summary>
        /// Reads the condition query and the list of result-to-action pairs. Each pair's action is
        /// a stub ReportAction holding only the code with type NotDefined; nothing else about the
        /// sub-action is read from the file.
        /// </summary>
        private static ReportActionConditionalAction GetXmlDataConditionalCation(XmlDocument XmlDocument, XmlNode root)
        {
            string conditionQuery = string.Empty;
            var possibleActions = new List<KeyValuePair<string, ReportAction>>();
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                var nodeName = root.ChildNodes[i].Name;
                switch (nodeName)
                {
                    case XmlStructure.ConditionalActionConditionQuery:
                        conditionQuery = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.ConditionalActionPossibleActions:
                        // Entries are collected by element name from the whole document, not from
                        // this element's children. This runs once per PossibleActions element, so
                        // a file with two such elements would add every entry twice.
                        var entryNodeList = XmlDocument.GetElementsByTagName(XmlStructure.ConditionalActionPossibleActionsEntry);
                        for (int j = 0; j < entryNodeList.Count; j++)
                        {
                            var tempConditionalResult = string.Empty;
                            var tempCode = string.Empty;
                            var entryNode = entryNodeList[j];
                            for (int k = 0; k < entryNode.ChildNodes.Count; k++)
                            {
                                nodeName = entryNode.ChildNodes[k].Name;
                                switch (nodeName)
                                {
                                    case XmlStructure.ConditionalActionPossibleActionsEntryConditionalResult:
                                        tempConditionalResult = entryNode.ChildNodes[k].InnerText;
                                        break;
                                    case XmlStructure.ConditionalActionPossibleActionsEntrySubCode:
                                        tempCode = entryNode.ChildNodes[k].InnerText;
                                        break;
                                }
                            }
                            // An entry that lacks its result or sub-code element still produces a
                            // pair, with an empty string in that place.
                            possibleActions.Add(new KeyValuePair<string, ReportAction>(tempConditionalResult, new ReportAction(tempCode, null, ReportActionType.NotDefined, null, false, null, null, null, null, null)));
                        }
                        break;
                }
            }
            return new ReportActionConditionalAction(conditionQuery, possibleActions);
        }

        /// <summary>
        /// Reads the activity fields and keeps the defaults for absent elements: ActivityType and
        /// AssignedTo default to -1, the activity to a note, and the time stays at its default
        /// value.
        /// </summary>
        private static ReportActionCreateActivity GetXmlDataCreateActivity(XmlNode root)
        {
            var activity = BoActivities.cn_Note;
            var activityType = -1;
            var assignedTo = -1;
            var attachReport = false;
            var attachReportTemplate = string.Empty;
            var attachReportType = ReportExportType.Pdf;
            var closed = false;
            var contactPersonType = CreateActivityContactPersonType.DefaultContactPerson;
            var content = string.Empty;
            var inactive = false;
            var linkDocument = false;
            var personal = false;
            var remarks = string.Empty;
            var reminder = false;
            Double reminderPeriod = 0;
            var reminderType = BoDurations.du_Days;
            Double duration = 0;
            var daysFromNow = 0;
            var durationType = BoDurations.du_Minuts;
            var subject = string.Empty;
            var userType = CreateActivityUserType.User;
            // Stays the default (empty) time when the file has no time element.
            B1Time b1Time = default(B1Time);
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                switch (root.ChildNodes[i].Name)
                {
                    case XmlStructure.CreateActivityActivity:
                        activity = (BoActivities)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityActivityType:
                        activityType = (Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityAssignedTo:
                        assignedTo = (Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityAttachReport:
                        attachReport = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.CreateActivityAttachReportTemplate:
                        attachReportTemplate = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.CreateActivityAttachReportType:
                        attachReportType = (ReportExportType)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityClosed:
                        closed = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.CreateActivityContactPersonType:
                        contactPersonType = (CreateActivityContactPersonType)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityContent:
                        content = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.CreateActivityInactive:
                        inactive = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.CreateActivityLinkDocument:
                        linkDocument = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.CreateActivityPersonal:
                        personal = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.CreateActivityRemarks:
                        remarks = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.CreateActivityReminder:
                        reminder = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.CreateActivityReminderPeriod:
                        // Both doubles are parsed with the invariant culture to match the writer.
                        // The text 1.5 reads as 1.5 even on a machine whose culture uses a comma
                        // as the decimal separator.
                        reminderPeriod = Convert.ToDouble(root.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                        break;
                    case XmlStructure.CreateActivityReminderType:
                        reminderType = (BoDurations)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.CreateActivitySubject:
                        subject = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.CreateActivityUserType:
                        userType = (CreateActivityUserType)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityTime:
                        // The time text is parsed by B1Time.GetB1TimeFromString, the counterpart
                        // of the ToString call in SetXmlDataCreateActivity.
                        b1Time = B1Time.GetB1TimeFromString(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.CreateActivityDurationType:
                        durationType = (BoDurations)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.CreateActivityDaysfromNow:
                        daysFromNow = Convert.ToInt32(root.ChildNodes[i].InnerText,CultureInfo.InvariantCulture);
                        break;
                    case XmlStructure.CreateActivityDuration:
                        duration = Convert.ToDouble(root.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                        break;

                }
            }
            return new ReportActionCreateActivity(activity, activityType, assignedTo, attachReport,
                attachReportTemplate, attachReportType, closed, contactPersonType, content, inactive, linkDocument,
                personal, remarks, reminder, reminderPeriod, reminderType, subject, userType, durationType, daysFromNow,
                duration, b1Time);
        }

        /// <summary>
        /// Reads the viewer type; a file without that element gets ExternalViewer.
        /// </summary>
        private static ReportActionShow GetXmlDataShow(XmlNode root)
        {
            ReportViewerType reportViewerType = ReportViewerType.ExternalViewer;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                string nodeName = root.ChildNodes[i].Name;
                if (nodeName == XmlStructure.ShowReportViewerType)
                {
                    reportViewerType = (ReportViewerType)Convert.ToInt32(root.ChildNodes[i].InnerText);
                }
            }
            return new ReportActionShow(reportViewerType);
        }

        /// <summary>
        /// Returns the SQL text of the last matching element, or an empty string when there is
        /// none.
        /// </summary>
        private static ReportActionSql GetXmlDataSql(XmlNode root)
        {
            string sql = string.Empty;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                string nodeName = root.ChildNodes[i].Name;
                if (nodeName == XmlStructure.SqlActionSqlToExecute)
                {
                    sql = root.ChildNodes[i].InnerText;
                }
            }
            return new ReportActionSql(sql);
        }

        /// <summary>
        /// Every print value stays a string and is not validated. Without their elements, the
        /// copies and the from page default to 1 and the to page to 9999, and a text such as abc is
        /// kept as it stands.
        /// </summary>
        private static ReportActionPrint GetXmlDataPrint(XmlNode root)
        {
            string printerName = string.Empty;
            string numberOfCopies = "1";
            string fromPage = "1";
            string toPage = "9999";
            bool usePrinterDialog = false;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                switch (root.ChildNodes[i].Name)
                {
                    case XmlStructure.PrintReportPrinter:
                        printerName = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.PrintReportNumberOfCopies:
                        numberOfCopies = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.PrintReportUsePrinterDialog:
                        usePrinterDialog = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.PrintReportFromPage:
                        fromPage = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.PrintReportToPage:
                        toPage = root.ChildNodes[i].InnerText;
                        break;
                }
            }
            return new ReportActionPrint(printerName, numberOfCopies, usePrinterDialog, fromPage, toPage);
        }

        /// <summary>
        /// Reads the template, export type and open flag. The export type defaults to Undefinded
        /// when absent, and the header code is passed on to the model.
        /// </summary>
        private static ReportActionSave GetXmlDataSave(XmlNode root, string code)
        {
            var reportExportType = ReportExportType.Undefinded;
            string fileName = string.Empty;
            bool openAfterGeneration = false;
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                switch (root.ChildNodes[i].Name)
                {
                    case XmlStructure.SaveReportFileTemplate:
                        fileName = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.SaveReportFileType:
                        reportExportType = (ReportExportType)(Convert.ToInt32(root.ChildNodes[i].InnerText));
                        break;
                    case XmlStructure.SaveReportOpenFileAfterGeneration:
                        openAfterGeneration = root.ChildNodes[i].InnerText == "Y";
                        break;
                }
            }
            return new ReportActionSave(code, reportExportType, fileName, openAfterGeneration);
        }

        /// <summary>
        /// Reads the email fields from the root's direct children plus the recipient entries. It
        /// then turns the four configuration codes into objects through the SMTP and Exchange
        /// controllers.
        /// </summary>
        private static ReportActionEmail GetXmlDataEmail(XmlDocument XmlDocument, XmlNode root, string code)
        {
            string attachmentFilename = string.Empty;
            ReportExportType attachmentType = ReportExportType.Undefinded;
            string body = string.Empty;
            EmailBodyFormat bodyFormat = EmailBodyFormat.Undefined;
            EmailDeliveryMethod deliveryMethod = EmailDeliveryMethod.Undefined;
            EmailDeliveryMethod deliveryMethodServer = EmailDeliveryMethod.Undefined;
            string additionalAttachments = string.Empty;
            string compressAdditionalAttachmentsZipname = string.Empty;
            bool groupEmails = false;
            GroupType estimatedGroupType = GroupType.DocLevel;
            // Unlike the boolean flags, the Outlook draft option is kept as raw text and defaults
            // to Y when the element is missing.
            string outlookDraftOption = "Y";
            bool outlookDraftServer = false;
            bool exchangeDraft = false;
            bool exchangeDraftServer = false;
            bool ignoreMissingAdditionalAttachment = false;
            bool compressAdditionalAttachments = false;
            bool previewEmail = false;
            bool usepersonalExchange = false;
            // The configuration codes start as null and stay null when their elements are absent;
            // otherwise the element text is passed to the lookup as it is.
            string smtpConfigurationCode = null;
            string smtpConfigurationServerCode = null;
            string exchangeConfigurationCode = null;
            string exchangeConfigurationServerCode = null;
            string subject = string.Empty;
            var recipients = new List<ReportActionEmailRecipient>();
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                var nodeName = root.ChildNodes[i].Name;
                switch (nodeName)
                {
                    case XmlStructure.EmailReportAttachmentTemplate:
                        attachmentFilename = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportAttachmentType:
                        attachmentType = (ReportExportType)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.EmailReportAdditionalAttachments:
                        additionalAttachments = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportCompressAdditionalAttachmentsFileName:
                        compressAdditionalAttachmentsZipname = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportBody:
                        body = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportBodyFormat:
                        bodyFormat = (EmailBodyFormat)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.EmailReportDeliveryType:
                        deliveryMethod = (EmailDeliveryMethod)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.EmailReportGroupEmails:
                        groupEmails = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportPreviewEmail:
                        previewEmail = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportGroupType:
                        estimatedGroupType = (GroupType)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.EmailReportOutlookSaveAsDraft:
                        outlookDraftOption = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportSmtpConfiguration:
                        smtpConfigurationCode = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportSubject:
                        subject = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportOutlookSaveAsDraftServer:
                        outlookDraftServer = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportDeliveryTypeServer:
                        deliveryMethodServer = (EmailDeliveryMethod)Convert.ToInt32(root.ChildNodes[i].InnerText);
                        break;
                    case XmlStructure.EmailReportSmtpConfigurationServer:
                        smtpConfigurationServerCode = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportUsepersonalExchange:
                        usepersonalExchange = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportExchangeDraft:
                        exchangeDraft = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportExchangeDraftServer:
                        exchangeDraftServer = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportIgnoreMissingAdditionalAttachments:
                        ignoreMissingAdditionalAttachment = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportCompressAdditionalAttachments:
                        compressAdditionalAttachments = root.ChildNodes[i].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportExchangeConfiguration:
                        exchangeConfigurationCode = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportExchangeConfigurationServer:
                        exchangeConfigurationServerCode = root.ChildNodes[i].InnerText;
                        break;
                    case XmlStructure.EmailReportRecipients:
                        // Recipient entries are found by the shared Entry name across the whole
                        // document, so every Entry element in the file becomes a recipient,
                        // wherever it sits.
                        var entryNodeList = XmlDocument.GetElementsByTagName(XmlStructure.EmailReportRecipientsEntry);
                        for (int j = 0; j < entryNodeList.Count; j++)
                        {
                            var entryNode = entryNodeList[j];
                            var tempDirectEmail = string.Empty;
                            var tempRecipientEmailType = RecipientEmailType.Undefined;
                            var tempRecipientType = RecipientType.Undefined;
                            var tempEmailCategory = string.Empty;
                            for (int k = 0; k < entryNode.ChildNodes.Count; k++)
                            {
                                nodeName = entryNode.ChildNodes[k].Name;
                                switch (nodeName)
                                {
                                    case XmlStructure.EmailReportRecipientsEntryDirectEmail:
                                        tempDirectEmail = entryNode.ChildNodes[k].InnerText;
                                        break;
                                    case XmlStructure.EmailReportRecipientsEntryEmailToUse:
                                        tempRecipientEmailType =
                                            (RecipientEmailType)
                                                Convert.ToInt32(entryNode.ChildNodes[k].InnerText);
                                        break;
                                    case XmlStructure.EmailReportRecipientsEntryToCcBcc:
                                        tempRecipientType =
                                            (RecipientType)(Convert.ToInt32(entryNode.ChildNodes[k].InnerText));
                                        break;
                                    case XmlStructure.EmailReportRecipientsEntryEmailCategory:
                                        tempEmailCategory =
                                            entryNode.ChildNodes[k].InnerText;
                                        break;
                                }
                            }
                            // Each entry becomes one recipient in document order; missing parts
                            // stay Undefined or empty.
                            recipients.Add(new ReportActionEmailRecipient(tempRecipientType, tempRecipientEmailType,
                                tempDirectEmail,tempEmailCategory));
                        }
                        break;
                }

            }
            // The four configuration lookups run here, after all elements have been read, so the
            // order of elements in the file does not matter.
            return new ReportActionEmail(code, subject, body, bodyFormat, attachmentType, attachmentFilename,
                additionalAttachments, groupEmails, estimatedGroupType, deliveryMethod, outlookDraftOption,
                recipients, SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpConfigurationCode), deliveryMethodServer,
                outlookDraftServer, SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpConfigurationServerCode),
                ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigurationCode),
                ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigurationServerCode),
                exchangeDraft, exchangeDraftServer, ignoreMissingAdditionalAttachment, compressAdditionalAttachmentsZipname,
                compressAdditionalAttachments,previewEmail,usepersonalExchange);
        }

        /// <summary>
        /// Collects sub-action codes as stubs with type NotDefined. Like the recipient reader, it
        /// takes every Entry element in the document. Within an entry the last Action element wins,
        /// and an entry without one yields an empty code.
        /// </summary>
        private static ReportActionMultiple GetXmlDataMultipleActions(XmlDocument XmlDocument, XmlNode root)
        {
            var subActions = new List<ReportAction>();
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                string nodeName = root.ChildNodes[i].Name;
                if (nodeName == XmlStructure.MultipleActions)
                {
                    var entryNodeList = XmlDocument.GetElementsByTagName(XmlStructure.MultipleActionsEntry);
                    for (int j = 0; j < entryNodeList.Count; j++)
                    {
                        var entryNode = entryNodeList[j];
                        string action = string.Empty;
                        for (int k = 0; k < entryNode.ChildNodes.Count; k++)
                        {
                            nodeName = entryNode.ChildNodes[k].Name;
                            if (nodeName == XmlStructure.MultipleActionsEntryAction)
                            {
                                action = (entryNode.ChildNodes[k].InnerText);
                            }
                        }
                        subActions.Add(new ReportAction(action,null,ReportActionType.NotDefined,null,false,null,null,null,null,null));
                    }
                }
            }

            return new ReportActionMultiple(subActions);
        }

        /// <summary>
        /// Exports the action shown in the form: GetFormData reads it and SetXmlData writes it to
        /// path. With exportLang set, a Save or Email action also gets its language file written
        /// from the action code and the same path; other types ignore exportLang.
        /// </summary>
        public static void Export(B1Form eventForm, string path, bool exportLang)
        {
            ReportAction action = GetFormData(eventForm);
            SetXmlData(path, action);
            if (exportLang)
            {
                switch (action.Type)
                {
                    case ReportActionType.SaveReport:
                        ReportActionLanguageImportExport.ExportReportActionSaveLanguageFile(action.Code, path);
                        break;
                    case ReportActionType.EmailReport:
                        ReportActionLanguageImportExport.ExportReportActionEmailLanguageFile(action.Code, path);
                        break;
                }
            }
        }

        private static ReportAction GetFormData(B1Form eventForm)
        {
            var dbds_head = eventForm.DBDatasources["@BOY_85_ACTION"];
            string code = dbds_head.GetValueAsString("Code");
            string name = dbds_head.GetValueAsString("Name");
            string remarks = dbds_head.GetValueAsString("U_BOY_REMARKS");
            bool markAsPrint = dbds_head.GetValueAsBoolean("U_BOY_MARKASPRINT");
            // The type integer selects the helper. A value with no case leaves every sub-model
            // null, so only the header is carried into the model.
            ReportActionType type = (ReportActionType)dbds_head.GetValueAsInteger("U_BOY_TYPE");
            ReportActionEmail actionEmail = null;
            ReportActionMultiple reportActionMultiple = null;
            ReportActionSave reportActionSave = null;
            ReportActionPrint reportActionPrint = null;
            ReportActionSql reportActionSql = null;
            ReportActionShow reportActionShow = null;
            ReportActionCreateActivity reportActionCreateActivity = null;
            ReportActionConditionalAction reportActionConditionalAction = null;
            ReportActionInternalMessage reportActionInternalMessage = null;
            
            switch (type)
            {
                case ReportActionType.PrintReport:
                    reportActionPrint = GetFormDataFromPrint(dbds_head);
                    break;
                case ReportActionType.SaveReport:
                    reportActionSave = GetFormDataFromSave(dbds_head, code);
                    break;
                case ReportActionType.EmailReport:
                    actionEmail = GetFormDataFromEmail(eventForm, dbds_head, code);
                    break;
                case ReportActionType.MultipleActions:
                    reportActionMultiple = GetFormDataFromMultipleActions(eventForm);
                    break;
                case ReportActionType.SqlAction:
                    reportActionSql = GetFormDataSqlAction(dbds_head);
                    break;
                case ReportActionType.ShowReport:
                    reportActionShow = GetFormDataFromShow(dbds_head);
                    break;
                case ReportActionType.CreateActivity:
                    reportActionCreateActivity = GetFormDataFromCreateActivity(dbds_head);
                    break;
                case ReportActionType.ConditionalAction:
                    reportActionConditionalAction = GetFormDataFromConditionalAction(eventForm, dbds_head);
                    break;
                case ReportActionType.InternalMessage:
                    reportActionInternalMessage = GetFormDataFromInternalMessage(dbds_head);
                    break;
            }
            return new ReportAction(code, name, type, remarks, markAsPrint, actionEmail, reportActionMultiple, reportActionPrint, reportActionSave, reportActionSql, reportActionShow, reportActionCreateActivity, reportActionConditionalAction,reportActionInternalMessage);
        }

        /// <summary>
        /// Reads the internal message fields; priority and attachment type are cast back from their
        /// stored integers.
        /// </summary>
        private static ReportActionInternalMessage GetFormDataFromInternalMessage(B1DBDatasource dbds)
        {
            var addInternelLink = dbds.GetValueAsBoolean("U_BOY_IM_AIL");
            var attachReport = dbds.GetValueAsBoolean( "U_BOY_IM_AR");
            var attachReportTemplate = dbds.GetValueAsString("U_BOY_IM_ARTEM");
            var attachReportType = (ReportExportType)dbds.GetValueAsInteger("U_BOY_IM_ART");
            var internalLinkDescription = dbds.GetValueAsString("U_BOY_IM_ILD");
            var internalLinkTitle = dbds.GetValueAsString("U_BOY_IM_ILT");
            var message = dbds.GetValueAsString("U_BOY_IM_MES");
            var priority = (BoMsgPriorities)dbds.GetValueAsInteger("U_BOY_IM_PRI");
            var subject = dbds.GetValueAsString("U_BOY_IM_SUB");
            var users = dbds.GetValueAsString("U_BOY_IM_USERS");
            return new ReportActionInternalMessage(users, subject, message, priority, addInternelLink, internalLinkTitle, internalLinkDescription, attachReport, attachReportTemplate, attachReportType);
        }

        private static ReportActionConditionalAction GetFormDataFromConditionalAction(B1Form eventForm, B1DBDatasource dbds)
        {
            string conditionQuery = dbds.GetValueAsString("U_BOY_CONDI_SQL");

            var possibleActions = new List<KeyValuePair<string, ReportAction>>();
            var conditionalActionDs = eventForm.DBDatasources["@BOY_85_ACTION_L04"];
            for (int i = 0; i < conditionalActionDs.Size; i++)
            {
                var conditionalResult = conditionalActionDs.GetValueAsString("U_BOY_RESULT", i);
                var actionCode = conditionalActionDs.GetValueAsString("U_BOY_ACTION", i);
                possibleActions.Add(new KeyValuePair<string, ReportAction>(conditionalResult, new ReportAction(actionCode, null, ReportActionType.NotDefined, null, false, null, null, null, null, null)));
            }

            return new ReportActionConditionalAction(conditionQuery, possibleActions);
        }

        /// <summary>
        /// Reads every activity field. Time is read through GetValueAsB1Time, so the model receives
        /// a B1Time, as the XML writer expects.
        /// </summary>
        private static ReportActionCreateActivity GetFormDataFromCreateActivity(B1DBDatasource dbds)
        {
            var activity = dbds.GetValueAsInteger("U_BOY_CA_ACT");
            var activityType = dbds.GetValueAsInteger("U_BOY_CA_ACTT");
            var assignedTo = dbds.GetValueAsInteger("U_BOY_CA_ASS");
            var attachReport = dbds.GetValueAsBoolean( "U_BOY_CA_AR");
            var attachReportTemplate = dbds.GetValueAsString( "U_BOY_CA_ARTEM");
            var attachReportType = (ReportExportType)dbds.GetValueAsInteger("U_BOY_CA_ART");
            var closed = dbds.GetValueAsBoolean("U_BOY_CA_CLO");
            var contactPersonType = (CreateActivityContactPersonType)dbds.GetValueAsInteger("U_BOY_CA_CNCT");
            var content = dbds.GetValueAsString("U_BOY_CA_CON");
            var inactive = dbds.GetValueAsBoolean( "U_BOY_CA_INC");
            var linkDocument = dbds.GetValueAsBoolean("U_BOY_CA_LD");
            var personal = dbds.GetValueAsBoolean( "U_BOY_CA_PER");
            var remarks = dbds.GetValueAsString("U_BOY_CA_RMKS");
            var reminder = dbds.GetValueAsBoolean( "U_BOY_CA_RE");
            var reminderPeriod = dbds.GetValueAsDouble("U_BOY_CA_REP");
            var reminderType = (BoDurations)dbds.GetValueAsInteger("U_BOY_CA_RET");
            var durationType = (BoDurations)dbds.GetValueAsInteger("U_BOY_CA_DURT");
            var duration = dbds.GetValueAsDouble("U_BOY_CA_DUR");
            var daysFromNow = dbds.GetValueAsInteger("U_BOY_CA_DFN");
            var time = dbds.GetValueAsB1Time("U_BOY_CA_TIME");
            var subject = dbds.GetValueAsString("U_BOY_CA_SUB");
            var userType = (CreateActivityUserType)dbds.GetValueAsInteger("U_BOY_CA_UT");

            return new ReportActionCreateActivity((BoActivities)activity, activityType, assignedTo, attachReport, attachReportTemplate, attachReportType, closed, contactPersonType, content, inactive, linkDocument, personal, remarks, reminder, reminderPeriod, reminderType, subject, userType, durationType,daysFromNow, duration,time);
        }

        private static ReportActionShow GetFormDataFromShow(B1DBDatasource dbds)
        {
            var viewerType = (ReportViewerType)dbds.GetValueAsInteger("U_BOY_SHOW_VIEWER");
            return new ReportActionShow(viewerType);
        }

        private static ReportActionSql GetFormDataSqlAction(B1DBDatasource dbds)
        {
            return new ReportActionSql(dbds.GetValueAsString("U_BOY_PRINT_SQL"));
        }

        private static ReportActionEmail GetFormDataFromEmail(B1Form eventForm, B1DBDatasource dbds, string code)
        {
            var attachmentFilename = dbds.GetValueAsString("U_BOY_MAIL_ATTFILE");
            var attachmentType = (ReportExportType)dbds.GetValueAsInteger("U_BOY_MAIL_ATTTYPE");
            var additionalAttachments = dbds.GetValueAsString("U_BOY_MAIL_ADDATT");
            var compressAdditionalAttachmentsZipname = dbds.GetValueAsString("U_BOY_MAIL_CAAZN");
            var body = dbds.GetValueAsString("U_BOY_MAIL_BODY");
            var bodyFormat = (EmailBodyFormat)dbds.GetValueAsInteger("U_BOY_MAIL_BODYFOR");
            var deliveryMethod = (EmailDeliveryMethod)dbds.GetValueAsInteger("U_BOY_MAIL_DELI");
            // These flags compare the stored string with Y, matching SetFormDataEmail, which
            // writes them as Y or N.
            var groupEmails = dbds.GetValueAsString("U_BOY_MAIL_GROUP") == "Y";
            var previewEmail = dbds.GetValueAsString("U_BOY_PREV_EMAIL") == "Y";
            var groupType = (GroupType)dbds.GetValueAsInteger("U_BOY_MAIL_GROUPTYPE");
            var outlookDraftOption = dbds.GetValueAsString("U_BOY_MAIL_ODRAFT");
            var smtpconfigcode = dbds.GetValueAsString("U_BOY_SMTP_CONFIG");
            var subject = dbds.GetValueAsString("U_BOY_MAIL_SUBJECT");
            var deliveryMethodServer = (EmailDeliveryMethod)dbds.GetValueAsInteger("U_BOY_MAIL_DELIS");
            var outlookDraftServer = dbds.GetValueAsString("U_BOY_MAIL_ODRAFTS") == "Y";
            var smtpconfigcodeSERVER = dbds.GetValueAsString("U_BOY_SMTP_CONFIGS");
            var exchangeconfigurationcode = dbds.GetValueAsString("U_BOY_EXCH_CONFIG");
            var exchangeconfigurationcodeServer = dbds.GetValueAsString("U_BOY_EXCG_CONFIG");
            var exchangeDraft = dbds.GetValueAsBoolean("U_BOY_EXCC_DRAFT");
            var usePersonalExchange = dbds.GetValueAsBoolean("U_BOY_PER_EXC");
            var exchangeDraftServer = dbds.GetValueAsBoolean("U_BOY_EXCG_DRAFTS");
            var ignoreMissingAdditionalAttachment = dbds.GetValueAsBoolean("U_BOY_IGNORE_MISAT");
            var compressAdditionalAttachments = dbds.GetValueAsBoolean("U_BOY_CADDATT");
            var recipientDs = eventForm.DBDatasources["@BOY_85_ACTION_L03"];
            var recipients = new List<ReportActionEmailRecipient>();
            for (int i = 0; i < recipientDs.Size; i++)
            {
                var recipientType = (RecipientType)recipientDs.GetValueAsInteger("U_BOY_TO_CC_BCC", i);
                var recipientEmailType = (RecipientEmailType)recipientDs.GetValueAsInteger("U_BOY_EMAILTYPE", i);
                var directEmail = recipientDs.GetValueAsString("U_BOY_DIRECTMAILEX", i);
                var emailCategory = recipientDs.GetValueAsString("U_BOY_EMAILCAT", i);
                var recipient = new ReportActionEmailRecipient(recipientType, recipientEmailType, directEmail, emailCategory);
                recipients.Add(recipient);
            }

            return new ReportActionEmail(code, subject, body, bodyFormat, attachmentType, attachmentFilename,
                additionalAttachments, groupEmails, groupType, deliveryMethod, outlookDraftOption, recipients,
                SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpconfigcode), deliveryMethodServer, outlookDraftServer,
                SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpconfigcodeSERVER),
                ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeconfigurationcode),
                ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeconfigurationcodeServer),
                exchangeDraft, exchangeDraftServer, ignoreMissingAdditionalAttachment, compressAdditionalAttachmentsZipname, compressAdditionalAttachments, previewEmail, usePersonalExchange);
        }

        private static ReportActionMultiple GetFormDataFromMultipleActions(B1Form eventForm)
        {
            var multipleActionsDs = eventForm.DBDatasources["@BOY_85_ACTION_L01"];
            var subActions = new List<ReportAction>();
            for (int i = 0; i < multipleActionsDs.Size; i++)
            {
                var actionCode = multipleActionsDs.GetValueAsString("U_BOY_SUBACTION", i);
                subActions.Add(new ReportAction(actionCode, null, ReportActionType.NotDefined, null, false, null, null, null, null, null));
            }
            return new ReportActionMultiple(subActions);
        }

        /// <summary>
        /// The open flag is true only when the stored text is exactly Y; the export type is cast
        /// from its integer.
        /// </summary>
        private static ReportActionSave GetFormDataFromSave(B1DBDatasource dbds, string code)
        {
            var fileName = dbds.GetValueAsString("U_BOY_SAVE_FILE");
            var openAfterGeneration = dbds.GetValueAsString("U_BOY_SAVE_OPEN") == "Y";
            var reportExportType = (ReportExportType)dbds.GetValueAsInteger("U_BOY_SAVE_TYPE");
            return new ReportActionSave(code, reportExportType, fileName, openAfterGeneration);
        }

        /// <summary>
        /// Print values are read as strings, matching how SetFormDataPrint writes them; the dialog
        /// flag is true only for Y.
        /// </summary>
        private static ReportActionPrint GetFormDataFromPrint(B1DBDatasource dbds)
        {
            var numberOfCopies = dbds.GetValueAsString("U_BOY_PRINT_COPY_EX");
            var printerName = dbds.GetValueAsString("U_BOY_PRINT_NAME");
            var fromPage = dbds.GetValueAsString("U_BOY_PRINT_FROM");
            var toPage = dbds.GetValueAsString("U_BOY_PRINT_TO");
            var usePrinterDialog = dbds.GetValueAsString("U_BOY_PRINT_DIALOG") == "Y";
            return new ReportActionPrint(printerName, numberOfCopies, usePrinterDialog, fromPage, toPage);
        }

        /// <summary>
        /// Writes each action to its own file in folder, creating the folder first when needed.
        /// With exportLang set, Save and Email actions also get their language file, based on the
        /// same path.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<ReportAction> actionsToExport, bool exportLang)
        {
            //Do Export
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);                
            }
            foreach (var reportAction in actionsToExport)
            {                
                // The file name is Report Action - code - name (type name).xml, passed through
                // MakeNameFileSafe with '_'. Example: code RA-1 named Invoice gives Report Action
                // - RA-1 - Invoice (type name).xml before that pass.
                var filename = FileMapper.MakeNameFileSafe(string.Format("Report Action - {0} - {1} ({2}).xml", reportAction.Code, reportAction.Name, ReportActionImportExportHelpers.GetTypeNameFromEnum(reportAction.Type)), '_');
                // Joined with a backslash, as in the backup path built during import.
                var path = string.Format("{0}\\{1}",folder,filename);
                SetXmlData(path, reportAction);
                if (exportLang)
                {
                    switch (reportAction.Type)
                    {
                        case ReportActionType.SaveReport:
                            ReportActionLanguageImportExport.ExportReportActionSaveLanguageFile(reportAction.Code, path);
                            break;
                        case ReportActionType.EmailReport:
                            ReportActionLanguageImportExport.ExportReportActionEmailLanguageFile(reportAction.Code, path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one action as an indented document: the root element, then the header elements
        /// Code, Name, Remarks, Type and MarkAsPrinted, then the elements of the action's type.
        /// Enums are written as invariant integers and flags as Y or N, which is what the readers
        /// above parse back.
        /// </summary>
        private static void SetXmlData(string path, ReportAction reportAction)
        {
            // Opening the writer creates the file at path or replaces an existing one; the text is
            // written in Encoding.Default.
            var xmlTextWriter = new XmlTextWriter(path, Encoding.Default)
                                   {
                                       Formatting = Formatting.Indented
                                   };
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement(XmlStructure.Root);
            xmlTextWriter.WriteElementString(XmlStructure.Code, reportAction.Code);
            xmlTextWriter.WriteElementString(XmlStructure.Name, reportAction.Name);
            xmlTextWriter.WriteElementString(XmlStructure.Remarks, reportAction.Remarks);
            xmlTextWriter.WriteElementString(XmlStructure.Type, Convert.ToInt32(reportAction.Type).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.MarkAsPrinted, reportAction.MarkAsPrinted ? "Y" : "N");

            switch (reportAction.Type)
            {
                case ReportActionType.PrintReport:
                    SetXmlDataPrint(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.SaveReport:
                    SetXmlDataSave(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.EmailReport:
                    SetXmlDataEmail(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.MultipleActions:
                    SetXmlDataMultipleActions(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.SqlAction:
                    SetXmlDataSql(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.ShowReport:
                    SetXmlDataShow(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.CreateActivity:
                    SetXmlDataCreateActivity(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.ConditionalAction:
                    SetXmlDataConditionalAction(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.InternalMessage:
                    SetXmlDataInternalMessage(xmlTextWriter, reportAction);
                    break;
            }
            // WriteEndDocument closes the still open root element, so it needs no separate
            // WriteEndElement. Close then releases the file.
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Writes the internal message fields under the element names that
        /// GetXmlDataInternalMessage reads.
        /// </summary>
        private static void SetXmlDataInternalMessage(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageAddInternalLink, reportAction.ReportActionInternalMessage.AddInternalLink ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageAttachReport, reportAction.ReportActionInternalMessage.AttachReport ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageAttachReportTemplate, reportAction.ReportActionInternalMessage.AttachReportTemplate);
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageAttachReportType, Convert.ToInt32(reportAction.ReportActionInternalMessage.AttachReportType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageLinkDescription, reportAction.ReportActionInternalMessage.InternalLinkDescription);
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageLinkTitle, reportAction.ReportActionInternalMessage.InternalLinkTitle);
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageMessage, reportAction.ReportActionInternalMessage.Message);
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessagePriority, Convert.ToInt32(reportAction.ReportActionInternalMessage.Priority).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageSubject, reportAction.ReportActionInternalMessage.Subject);
            xmlTextWriter.WriteElementString(XmlStructure.InternalMessageUsers, reportAction.ReportActionInternalMessage.Users);
        }

        /// <summary>
        /// Writes the query, then a PossibleActions element with one entry per pair holding its
        /// result and sub-action code. These entries use their own element name, not Entry.
        /// </summary>
        private static void SetXmlDataConditionalAction(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.ConditionalActionConditionQuery, reportAction.ReportActionConditionalAction.ConditionQuery);
            xmlTextWriter.WriteStartElement(XmlStructure.ConditionalActionPossibleActions);
            foreach (var tempPossibleCondition in reportAction.ReportActionConditionalAction.PossibleActions)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.ConditionalActionPossibleActionsEntry);
                xmlTextWriter.WriteElementString(XmlStructure.ConditionalActionPossibleActionsEntryConditionalResult, tempPossibleCondition.Key);
                xmlTextWriter.WriteElementString(XmlStructure.ConditionalActionPossibleActionsEntrySubCode, tempPossibleCondition.Value.Code);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes every activity field. ActivityType and AssignedTo pass through Convert.ToInt32
        /// before invariant formatting, like the enum fields.
        /// </summary>
        private static void SetXmlDataCreateActivity(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityActivity,Convert.ToInt32(reportAction.ReportActionCreateActivity.Activity).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityActivityType,Convert.ToInt32(reportAction.ReportActionCreateActivity.ActivityType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityAssignedTo, Convert.ToInt32(reportAction.ReportActionCreateActivity.AssignedTo).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityAttachReport,reportAction.ReportActionCreateActivity.AttachReport ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityAttachReportTemplate,reportAction.ReportActionCreateActivity.AttachReportTemplate);
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityAttachReportType,Convert.ToInt32(reportAction.ReportActionCreateActivity.AttachReportType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityClosed,reportAction.ReportActionCreateActivity.Closed ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityContactPersonType,Convert.ToInt32(reportAction.ReportActionCreateActivity.ContactPersonType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityContent,reportAction.ReportActionCreateActivity.Content);
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityInactive,reportAction.ReportActionCreateActivity.Inactive ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityLinkDocument,reportAction.ReportActionCreateActivity.LinkDocument ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityPersonal,reportAction.ReportActionCreateActivity.Personal ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityRemarks,reportAction.ReportActionCreateActivity.Remarks);
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityReminder,reportAction.ReportActionCreateActivity.Reminder ? "Y" : "N");
            // Doubles are formatted with the invariant culture, so 1.5 is written as 1.5 whatever
            // the machine culture, matching the reader.
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityReminderPeriod,Convert.ToDouble(reportAction.ReportActionCreateActivity.ReminderPeriod).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityReminderType,Convert.ToInt32(reportAction.ReportActionCreateActivity.ReminderType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivitySubject,reportAction.ReportActionCreateActivity.Subject);
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityUserType,Convert.ToInt32(reportAction.ReportActionCreateActivity.UserType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityDaysfromNow, Convert.ToInt32(reportAction.ReportActionCreateActivity.DaysFromNow).ToString(CultureInfo.InvariantCulture));
            // The time is written with B1Time.ToString and no culture argument;
            // GetB1TimeFromString must accept that text for the value to survive a round trip.
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityTime, reportAction.ReportActionCreateActivity.Time.ToString());
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityDurationType,Convert.ToInt32(reportAction.ReportActionCreateActivity.DurationType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.CreateActivityDuration,Convert.ToDouble(reportAction.ReportActionCreateActivity.Duration).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the email fields, the body as CDATA, and one Entry per recipient inside a
        /// Recipients element.
        /// </summary>
        private static void SetXmlDataEmail(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportAttachmentTemplate, reportAction.ReportActionEmail.GetAttachmentFileTemplate());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportAttachmentType, Convert.ToInt32(reportAction.ReportActionEmail.AttachmentType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportAdditionalAttachments, reportAction.ReportActionEmail.AdditionalAttachments);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportCompressAdditionalAttachmentsFileName, reportAction.ReportActionEmail.CompressAdditionalAttachmentsZipName);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportCompressAdditionalAttachments, reportAction.ReportActionEmail.CompressAdditionalAttachments ? "Y" : "N");
            xmlTextWriter.WriteStartElement(XmlStructure.EmailReportBody);
            // CDATA keeps HTML or other markup in the body unescaped, and the reader's InnerText
            // returns it as written. XmlTextWriter throws an ArgumentException when the text
            // contains the CDATA end sequence ]]>.
            xmlTextWriter.WriteCData(reportAction.ReportActionEmail.GetBody());
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportBodyFormat, Convert.ToInt32(reportAction.ReportActionEmail.BodyFormat).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportDeliveryType, Convert.ToInt32(reportAction.ReportActionEmail.DeliveryMethod).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportGroupEmails, reportAction.ReportActionEmail.GroupEmails ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportPreviewEmail, reportAction.ReportActionEmail.PreviewEmail ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportGroupType, Convert.ToInt32(reportAction.ReportActionEmail.GroupType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportOutlookSaveAsDraft, reportAction.ReportActionEmail.OutlookDraftOption);
            // An absent configuration is written as an empty element, so every configuration
            // element is present in the file.
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportSmtpConfiguration, reportAction.ReportActionEmail.SmtpConfiguration != null ? reportAction.ReportActionEmail.SmtpConfiguration.Code : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportDeliveryTypeServer, Convert.ToInt32(reportAction.ReportActionEmail.DeliveryMethodServer).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportOutlookSaveAsDraftServer, reportAction.ReportActionEmail.OutlookDraftServer ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportSmtpConfigurationServer, reportAction.ReportActionEmail.SmtpConfigurationServer != null ? reportAction.ReportActionEmail.SmtpConfigurationServer.Code : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeConfiguration, reportAction.ReportActionEmail.ExchangeConfiguration != null ? reportAction.ReportActionEmail.ExchangeConfiguration.Code : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeConfigurationServer, reportAction.ReportActionEmail.ExchangeConfigurationServer != null ? reportAction.ReportActionEmail.ExchangeConfigurationServer.Code : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeDraft, reportAction.ReportActionEmail.ExchangeDraft ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportUsepersonalExchange, reportAction.ReportActionEmail.UsePersonalExchange ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeDraftServer, reportAction.ReportActionEmail.ExchangeDraftServer ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportIgnoreMissingAdditionalAttachments, reportAction.ReportActionEmail.IgnoreMissingAdditionalAttachments ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportSubject, reportAction.ReportActionEmail.GetSubject());
            // Each recipient Entry holds the direct address, the email type, the To/Cc/Bcc type
            // and the category, in list order.
            xmlTextWriter.WriteStartElement(XmlStructure.EmailReportRecipients);
            foreach (var recipient in reportAction.ReportActionEmail.Recipients)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.EmailReportRecipientsEntry);
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryDirectEmail, recipient.DirectEmail);
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryEmailToUse, Convert.ToInt32(recipient.EmailType).ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryToCcBcc, Convert.ToInt32(recipient.Type).ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryEmailCategory, recipient.EmailCategory);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// One Entry with one Action element per sub-action, in list order, inside a
        /// MultipleActions element.
        /// </summary>
        private static void SetXmlDataMultipleActions(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteStartElement(XmlStructure.MultipleActions);
            foreach (var subAction in reportAction.ReportActionMultiple.SubActions)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.MultipleActionsEntry);
                xmlTextWriter.WriteElementString(XmlStructure.MultipleActionsEntryAction, subAction.Code);
                xmlTextWriter.WriteEndElement();
            }

            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the template through GetTemplateFileName, the export type as an integer and the
        /// open flag as Y or N.
        /// </summary>
        private static void SetXmlDataSave(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.SaveReportFileTemplate, reportAction.ReportActionSave.GetTemplateFileName());
            xmlTextWriter.WriteElementString(XmlStructure.SaveReportFileType, Convert.ToInt32(reportAction.ReportActionSave.ReportExportType).ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.SaveReportOpenFileAfterGeneration, reportAction.ReportActionSave.OpenAfterGeneration ? "Y" : "N");

        }

        /// <summary>
        /// Copies the print strings as they are, so whatever text the model holds is what the
        /// reader gets back.
        /// </summary>
        private static void SetXmlDataPrint(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {

            xmlTextWriter.WriteElementString(XmlStructure.PrintReportPrinter, reportAction.ReportActionPrint.PrinterName);
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportNumberOfCopies, reportAction.ReportActionPrint.NumberOfCopies.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportUsePrinterDialog, reportAction.ReportActionPrint.UsePrinterDialog ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportFromPage, reportAction.ReportActionPrint.FromPage);
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportToPage, reportAction.ReportActionPrint.ToPage);
        }

        /// <summary>
        /// The SQL text is written as element content, so the writer escapes any markup characters
        /// and InnerText restores them.
        /// </summary>
        private static void SetXmlDataSql(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.SqlActionSqlToExecute, reportAction.ReportActionSql.Sql);
        }

        /// <summary>
        /// The viewer type is written as its invariant integer.
        /// </summary>
        private static void SetXmlDataShow(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.ShowReportViewerType, Convert.ToInt32(reportAction.ReportActionShow.ReportViewerType).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns true when the file loads as XML and contains the root element anywhere. Any load
        /// failure, such as a missing file or malformed XML, returns false instead of throwing.
        /// </summary>
        public static bool IsReportAction(string path)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(path);
                return (doc.GetElementsByTagName(XmlStructure.Root).Count != 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the current form's action into add mode: the model is captured with GetFormData,
        /// the form switches with SwitchToAdd, and SetFormData writes the model back. Every field,
        /// Code included, is copied, and nothing is stored here.
        /// </summary>
        public static void Duplicate(B1Form eventForm, string emailRecipientsMattrixUid, string multipleActionsMatrixUid, string conditionResultMatrixUid)
        {
            var reportAction = GetFormData(eventForm);
            // Must follow GetFormData, since the values are read from the form before it changes
            // mode.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, reportAction, emailRecipientsMattrixUid, multipleActionsMatrixUid, conditionResultMatrixUid);
        }
    }
}
