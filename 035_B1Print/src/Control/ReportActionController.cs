/*
 * Loads, saves and queries report actions kept in the BOY_85_ACTION user-defined object and its
 * child tables. GetReportActions reads all header rows first, building each action with only the
 * sub-object that matches its type. It then fills email recipients, sub-actions and conditional
 * branches from the child tables BOY_85_ACTION_L03, L01 and L04, attaching them to the actions
 * already in the shared dictionary. A final pass replaces code-only placeholder references with
 * the fully loaded instances from that same dictionary. AddReportActionToUdo writes the reverse
 * direction for a single new action, and the remaining methods answer existence, usage, count and
 * code-suggestion questions with direct queries.
 */
using B1Print.IXVONIX;
using B1Print.Model;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using SAPbobsCOM;
using SBO.QuariFen.LRF;

using Shared.Control;

namespace B1Print.Control
{
    public static class ReportActionController
    {
        /// <summary>
        /// Builds every stored report action, keyed by Code. The call order matters: each child
        /// loader only attaches rows to codes that GetHeaderData already put in the dictionary, and
        /// AddSubActionsToAdvancedTypes can only swap placeholders for real instances once every
        /// action is loaded. It throws if a multiple or conditional action names a code that has no
        /// header row.
        /// </summary>
        public static Dictionary<string, ReportAction> GetReportActions()
        {
            var result = new Dictionary<string, ReportAction>();
            // One data layer instance is obtained here and shared by all four loaders, so every
            // query of this call goes through the same instance.
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            GetHeaderData(result, dataLayer);
            GetEmailRecipients(result, dataLayer);
            GetMultipleSubActions(result, dataLayer);
            GetConditionalPossibleActions(result, dataLayer);

            AddSubActionsToAdvancedTypes(result);

            return result;
        }

        /// <summary>
        ///     Adds a new record to the database corresponding to the given ReportAction. 
        /// </summary>
        public static void AddReportActionToUdo(ReportAction reportAction)
        {
            // The master data object is bound to the BOY_85_ACTION UDO; header fields go on it
            // directly and child rows go through its Childs collections.
            var b1UserObject = new B1UserObjectMasterData("BOY_85_REPORTACTION");
            var exists = b1UserObject.ExistRecord(reportAction.Code);
            // When a record with this Code already exists the method writes nothing and returns
            // without error, so it cannot be used to update an action.
            if (!exists)
            {
                b1UserObject["Code"].ValueAsString = reportAction.Code;
                b1UserObject["Name"].ValueAsString = reportAction.Name;

                // The type is stored as its integer value, the same form GetHeaderData casts back
                // to ReportActionType and GetReportActionTypesAsValidValues uses as keys.
                b1UserObject["U_BOY_TYPE"].ValueAsInteger = (int)reportAction.Type;
                b1UserObject["U_BOY_REMARKS"].ValueAsString = reportAction.Remarks;
                b1UserObject["U_BOY_MARKASPRINT"].ValueAsBoolean = reportAction.MarkAsPrinted;

                // Only the fields of the matching type are filled; the sub-object read for each
                // case must be non-null for that type, otherwise the property access throws before
                // Add is reached.
                switch (reportAction.Type)
                {
                    case ReportActionType.ShowReport:
                        b1UserObject["U_BOY_SHOW_VIEWER"].ValueAsInteger = (int)reportAction.ReportActionShow.ReportViewerType;
                        break;

                    case ReportActionType.PrintReport:
                        b1UserObject["U_BOY_PRINT_COPY_EX"].ValueAsString = reportAction.ReportActionPrint.NumberOfCopies;
                        b1UserObject["U_BOY_PRINT_NAME"].ValueAsString = reportAction.ReportActionPrint.PrinterName;
                        b1UserObject["U_BOY_PRINT_FROM"].ValueAsString = reportAction.ReportActionPrint.FromPage;
                        b1UserObject["U_BOY_PRINT_TO"].ValueAsString = reportAction.ReportActionPrint.ToPage;
                        break;

                    case ReportActionType.SaveReport:
                        // Some flags are stored as "Y"/"N" strings and others through
                        // ValueAsBoolean; the loaders read each field back the same way it is
                        // written here, so a change to one side has to be mirrored on the other.
                        b1UserObject["U_BOY_SAVE_OPEN"].ValueAsString = (reportAction.ReportActionSave.OpenAfterGeneration == true) ? "Y" : "N";
                        b1UserObject["U_BOY_SAVE_TYPE"].ValueAsInteger = (int)reportAction.ReportActionSave.ReportExportType;
                        b1UserObject["U_BOY_SAVE_FILE"].ValueAsString = reportAction.ReportActionSave.GetTemplateFileName();
                        break;

                    case ReportActionType.SqlAction:
                        b1UserObject["U_BOY_PRINT_SQL"].ValueAsString = reportAction.ReportActionSql.Sql;
                        break;

                    case ReportActionType.EmailReport:
                        b1UserObject["U_BOY_MAIL_ATTFILE"].ValueAsString = reportAction.ReportActionEmail.GetAttachmentFileTemplate();
                        b1UserObject["U_BOY_MAIL_ATTTYPE"].ValueAsInteger = (int)reportAction.ReportActionEmail.AttachmentType;
                        b1UserObject["U_BOY_MAIL_BODY"].ValueAsString = reportAction.ReportActionEmail.GetBody();
                        b1UserObject["U_BOY_MAIL_DELI"].ValueAsInteger = (int)reportAction.ReportActionEmail.DeliveryMethod;
                        b1UserObject["U_BOY_MAIL_GROUP"].ValueAsString = (reportAction.ReportActionEmail.GroupEmails == true) ? "Y" : "N";
                        b1UserObject["U_BOY_PREV_EMAIL"].ValueAsString = (reportAction.ReportActionEmail.PreviewEmail == true) ? "Y" : "N";
                        b1UserObject["U_BOY_MAIL_GROUPTYPE"].ValueAsInteger = (int)reportAction.ReportActionEmail.GroupType;
                        b1UserObject["U_BOY_MAIL_ODRAFT"].ValueAsString = reportAction.ReportActionEmail.OutlookDraftOption;

                        // The SMTP and Exchange configuration codes are written only when a
                        // configuration object is present; with null the field is simply not set
                        // on the new record.
                        if (reportAction.ReportActionEmail.SmtpConfiguration != null)
                        {
                            b1UserObject["U_BOY_SMTP_CONFIG"].ValueAsString = reportAction.ReportActionEmail.SmtpConfiguration.Code;
                        }
                        if (reportAction.ReportActionEmail.ExchangeConfiguration != null)
                        {
                            b1UserObject["U_BOY_EXCH_CONFIG"].ValueAsString = reportAction.ReportActionEmail.ExchangeConfiguration.Code;
                        }

                        b1UserObject["U_BOY_MAIL_DELIS"].ValueAsInteger = (int)reportAction.ReportActionEmail.DeliveryMethodServer;
                        b1UserObject["U_BOY_MAIL_ODRAFTS"].ValueAsString = (reportAction.ReportActionEmail.OutlookDraftServer == true) ? "Y" : "N";

                        if (reportAction.ReportActionEmail.SmtpConfigurationServer != null)
                        {
                            b1UserObject["U_BOY_SMTP_CONFIGS"].ValueAsString = reportAction.ReportActionEmail.SmtpConfigurationServer.Code;
                        }
                        if (reportAction.ReportActionEmail.ExchangeConfigurationServer != null)
                        {
                            b1UserObject["U_BOY_EXCG_CONFIG"].ValueAsString = reportAction.ReportActionEmail.ExchangeConfigurationServer.Code;
                        }

                        b1UserObject["U_BOY_EXCC_DRAFT"].ValueAsString = (reportAction.ReportActionEmail.ExchangeDraft == true) ? "Y" : "N";
                        b1UserObject["U_BOY_PER_EXC"].ValueAsString = (reportAction.ReportActionEmail.UsePersonalExchange == true) ? "Y" : "N";
                        b1UserObject["U_BOY_EXCG_DRAFTS"].ValueAsString = (reportAction.ReportActionEmail.ExchangeDraftServer == true) ? "Y" : "N";
                        b1UserObject["U_BOY_IGNORE_MISAT"].ValueAsString = (reportAction.ReportActionEmail.IgnoreMissingAdditionalAttachments == true) ? "Y" : "N";
                        b1UserObject["U_BOY_CADDATT"].ValueAsString = (reportAction.ReportActionEmail.CompressAdditionalAttachments == true) ? "Y" : "N";
                        b1UserObject["U_BOY_MAIL_SUBJECT"].ValueAsString = reportAction.ReportActionEmail.GetSubject();

                        // Each recipient becomes one line of BOY_85_ACTION_L03, which
                        // GetEmailRecipients later reads back by Code.
                        var lines2 = b1UserObject.Childs["BOY_85_ACTION_L03"].Lines;
                        foreach (var recipient in reportAction.ReportActionEmail.Recipients)
                        {
                            var line2 = lines2.Add();
                            line2["U_BOY_DIRECTMAILEX"].ValueAsString = recipient.DirectEmail;
                            line2["U_BOY_EMAILTYPE"].ValueAsInteger = (int)recipient.EmailType;
                            line2["U_BOY_TO_CC_BCC"].ValueAsInteger = (int)recipient.Type;
                        }
                        break;

                    case ReportActionType.MultipleActions:
                        // Only the sub-action codes are stored; on load they come back as
                        // code-only placeholders that AddSubActionsToAdvancedTypes resolves.
                        var lines3 = b1UserObject.Childs["BOY_85_ACTION_L01"].Lines;
                        foreach (var reportActionMultipleSubAction in reportAction.ReportActionMultiple.SubActions)
                        {
                            lines3.Add()["U_BOY_SUBACTION"].ValueAsString = reportActionMultipleSubAction.Code;
                        }
                        break;
                    case ReportActionType.CreateActivity:

                        b1UserObject["U_BOY_CA_ACT"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.Activity;
                        b1UserObject["U_BOY_CA_ACTT"].ValueAsInteger = reportAction.ReportActionCreateActivity.ActivityType;
                        b1UserObject["U_BOY_CA_ASS"].ValueAsInteger = reportAction.ReportActionCreateActivity.AssignedTo;
                        b1UserObject["U_BOY_CA_AR"].ValueAsBoolean = reportAction.ReportActionCreateActivity.AttachReport;
                        b1UserObject["U_BOY_CA_ARTEM"].ValueAsString = reportAction.ReportActionCreateActivity.AttachReportTemplate;
                        b1UserObject["U_BOY_CA_ART"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.AttachReportType;
                        b1UserObject["U_BOY_CA_CLO"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Closed;
                        b1UserObject["U_BOY_CA_CNCT"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.ContactPersonType;
                        b1UserObject["U_BOY_CA_CON"].ValueAsString = reportAction.ReportActionCreateActivity.Content;
                        b1UserObject["U_BOY_CA_INC"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Inactive;
                        b1UserObject["U_BOY_CA_LD"].ValueAsBoolean = reportAction.ReportActionCreateActivity.LinkDocument;
                        b1UserObject["U_BOY_CA_PER"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Personal;
                        b1UserObject["U_BOY_CA_RMKS"].ValueAsString = reportAction.ReportActionCreateActivity.Remarks;
                        b1UserObject["U_BOY_CA_RE"].ValueAsBoolean = reportAction.ReportActionCreateActivity.Reminder;
                        b1UserObject["U_BOY_CA_REP"].ValueAsDouble = reportAction.ReportActionCreateActivity.ReminderPeriod;
                        b1UserObject["U_BOY_CA_RET"].ValueAsInteger = (int)reportAction.ReportActionCreateActivity.ReminderType;
                        b1UserObject["U_BOY_CA_SUB"].ValueAsString = reportAction.ReportActionCreateActivity.Subject;

                        break;

                    case ReportActionType.ConditionalAction:
                        b1UserObject["U_BOY_CONDI_SQL"].ValueAsString = reportAction.ReportActionConditionalAction.ConditionQuery;
                        // Each branch becomes one L04 line holding the branch's action code and
                        // the result string it is keyed by; an action appearing under two results
                        // produces two lines.
                        var lines4 = b1UserObject.Childs["BOY_85_ACTION_L04"].Lines;
                        foreach (var possibleAction in reportAction.ReportActionConditionalAction.PossibleActions)
                        {
                            var line4 = lines4.Add();
                            line4["U_BOY_ACTION"].ValueAsString = possibleAction.Value.Code;
                            line4["U_BOY_RESULT"].ValueAsString = possibleAction.Key;
                        }

                        break;

                    case ReportActionType.InternalMessage:

                        b1UserObject["U_BOY_IM_AIL"].ValueAsBoolean = reportAction.ReportActionInternalMessage.AddInternalLink;
                        b1UserObject["U_BOY_IM_AR"].ValueAsBoolean = reportAction.ReportActionInternalMessage.AttachReport;
                        b1UserObject["U_BOY_IM_ARTEM"].ValueAsString = reportAction.ReportActionInternalMessage.AttachReportTemplate;
                        b1UserObject["U_BOY_IM_ART"].ValueAsInteger = (int)reportAction.ReportActionInternalMessage.AttachReportType;
                        b1UserObject["U_BOY_IM_ILD"].ValueAsString = reportAction.ReportActionInternalMessage.InternalLinkDescription;
                        b1UserObject["U_BOY_IM_ILT"].ValueAsString = reportAction.ReportActionInternalMessage.InternalLinkTitle;
                        b1UserObject["U_BOY_IM_MES"].ValueAsString = reportAction.ReportActionInternalMessage.Message;
                        b1UserObject["U_BOY_IM_PRI"].ValueAsInteger = (int)reportAction.ReportActionInternalMessage.Priority;
                        b1UserObject["U_BOY_IM_SUB"].ValueAsString = reportAction.ReportActionInternalMessage.Subject;
                        b1UserObject["U_BOY_IM_USERS"].ValueAsString = reportAction.ReportActionInternalMessage.Users;

                        break;
                    // An unrecognised type throws here, before Add, so no partial record is
                    // created.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Header fields and all child lines added above are committed together by this
                // single Add on the master data object.
                b1UserObject.Add();
            }
        }

        /// <summary>
        /// Attaches recipient rows from BOY_85_ACTION_L03 to the email actions already in the
        /// dictionary. It must run after GetHeaderData, because rows whose Code is not yet a key
        /// are ignored.
        /// </summary>
        private static void GetEmailRecipients(Dictionary<string, ReportAction> result, DataLayerInstance dataLayerInstance)
        {
            var allCodes = GetCodesFromFunctionType(result, ReportActionType.EmailReport);

            // With no email actions the code list is empty, and the query is skipped rather than
            // sent with an empty IN list.
            if (!string.IsNullOrEmpty(allCodes))
            {
                var sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("[Code], ");
                sb.AppendFormat("[U_{0}], ", "BOY_TO_CC_BCC");
                sb.AppendFormat("[U_{0}], ", "BOY_EMAILTYPE");
                sb.AppendFormat("[U_{0}], ", "BOY_DIRECTMAILEX");
                sb.AppendFormat("[U_{0}] ", "BOY_EMAILCAT");
                sb.AppendFormat("FROM [@{0}] ", "BOY_85_ACTION_L03");
                sb.AppendFormat("WHERE Code IN ({0})", allCodes);

                var rs = dataLayerInstance.GetRecords(sb.ToString(), QueryParsingOptions.None);
                try
                {
                    foreach (var row in rs.Rows)
                    {
                        string code = row.GetValueAsString("Code");
                        // Rows for codes missing from the dictionary, or whose Recipients list is
                        // null, are skipped instead of raising an error.
                        if (result.ContainsKey(code) && (result[code].ReportActionEmail.Recipients != null))
                        {
                            // The integer columns are cast straight to the enums without range
                            // checks, so an unknown stored value yields an undefined enum member
                            // rather than an exception.
                            var type = (RecipientType)row.GetValueAsInteger("U_BOY_TO_CC_BCC");
                            var emailType = (RecipientEmailType)row.GetValueAsInteger("U_BOY_EMAILTYPE");
                            var directEmail = row.GetValueAsString("U_BOY_DIRECTMAILEX");
                            var emailCategory = row.GetValueAsString("U_BOY_EMAILCAT");
                            result[code].ReportActionEmail.Recipients.Add(new ReportActionEmailRecipient(type, emailType, directEmail, emailCategory));
                        }
                    }
                }
                finally
                {
                    // Closing in finally releases the record set even when a cast or Add throws
                    // during iteration.
                    rs.Close();
                }
            }
        }

        /// <summary>
        /// Reads the BOY_85_ACTION_L01 lines for every MultipleActions action and adds each
        /// sub-action as a placeholder ReportAction that carries only its code.
        /// </summary>
        private static void GetMultipleSubActions(Dictionary<string, ReportAction> result, DataLayerInstance dataLayerInstance)
        {
            var allCodes = GetCodesFromFunctionType(result, ReportActionType.MultipleActions);

            if (!string.IsNullOrEmpty(allCodes))
            {
                var sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("Code, ");
                sb.AppendFormat("[U_{0}] ", "BOY_SUBACTION");
                sb.AppendFormat("FROM [@{0}] ", "BOY_85_ACTION_L01");
                sb.AppendFormat("WHERE [Code] IN ({0})", allCodes);

                var rs = dataLayerInstance.GetRecords(sb.ToString(), QueryParsingOptions.None);
                try
                {
                    foreach (var row in rs.Rows)
                    {
                        string code = row.GetValueAsString("Code");
                        if (result.ContainsKey(code) && (result[code].ReportActionMultiple.SubActions != null))
                        {
                            var subactionCode = row.GetValueAsString("U_BOY_SUBACTION");
                            // Only the code is known at this point; the full action is substituted
                            // later by AddSubActionsToAdvancedTypes, which needs every header row
                            // loaded.
                            result[code].ReportActionMultiple.SubActions.Add(new ReportAction(subactionCode));
                        }
                    }
                }
                finally
                {
                    rs.Close();
                }
            }
        }

        /// <summary>
        /// Returns true when a BOY_85_ACTION row with exactly this Code exists. A null code is
        /// treated as an empty string, and single quotes are doubled so that a code such as O'K
        /// becomes N'O''K' inside the literal.
        /// </summary>
        public static bool Exist(string code)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.Code ");
            sb.AppendFormat("FROM [@{0}] T0 ", "BOY_85_ACTION");
            sb.AppendFormat("WHERE T0.Code = N'{0}'", (code ?? string.Empty).Replace("'", "''"));

            var result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sb.ToString(), QueryParsingOptions.None);

            // Any non-empty value from the query counts as found; no row yields an empty result
            // and therefore false.
            return (!string.IsNullOrEmpty(result));
        }

        /// <summary>
        /// Reads every header row of BOY_85_ACTION in one query that selects the columns of all
        /// action types, then builds each ReportAction with only the sub-object of its own type.
        /// Rows are added in query order, and the resulting dictionary is what every later loader
        /// in GetReportActions works on.
        /// </summary>
        private static void GetHeaderData(Dictionary<string, ReportAction> result, DataLayerInstance dataLayerInstance)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("T0.Code, ");
            sb.AppendFormat("T0.Name, ");
            sb.AppendFormat("T0.U_{0}, ", "BOY_TYPE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_REMARKS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MARKASPRINT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_SUBJECT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_BODY");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_ODRAFT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_ODRAFTS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_DELI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_DELIS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_GROUP");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PREV_EMAIL");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_GROUPTYPE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_ATTFILE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_ATTTYPE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_ADDATT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_CAAZN");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SMTP_CONFIG");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SMTP_CONFIGS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_EXCH_CONFIG");
            sb.AppendFormat("T0.U_{0}, ", "BOY_EXCG_CONFIG");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PER_EXC");
            sb.AppendFormat("T0.U_{0}, ", "BOY_EXCC_DRAFT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_EXCG_DRAFTS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IGNORE_MISAT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CADDATT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_MAIL_BODYFOR");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PRINT_COPY_EX");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PRINT_FROM");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PRINT_TO");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PRINT_NAME");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PRINT_DIALOG");
            sb.AppendFormat("T0.U_{0}, ", "BOY_PRINT_SQL");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CONDI_SQL");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SHOW_VIEWER");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_ACT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_ACTT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_ASS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_AR");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_ARTEM");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_ART");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_CLO");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_CNCT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_DURT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_DUR");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_DFN");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_TIME");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_CON");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_INC");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_LD");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_PER");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_RMKS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_RE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_REP");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_RET");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_SUB");
            sb.AppendFormat("T0.U_{0}, ", "BOY_CA_UT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_AIL");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_AR");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_ARTEM");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_ART");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_ILD");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_ILT");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_MES");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_PRI");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_SUB");
            sb.AppendFormat("T0.U_{0}, ", "BOY_IM_USERS");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SAVE_FILE");
            sb.AppendFormat("T0.U_{0}, ", "BOY_SAVE_OPEN");
            sb.AppendFormat("T0.U_{0} ", "BOY_SAVE_TYPE");
            sb.AppendFormat("FROM [@{0}] T0 ", "BOY_85_ACTION");

            // The same selected columns feed all the Get...(row) helpers below, so a column a
            // helper reads has to be listed in this SELECT.
            var rs = dataLayerInstance.GetRecords(sb.ToString(), QueryParsingOptions.None);
            try
            {
                foreach (var row in rs.Rows)
                {
                    string code = row.GetValueAsString("Code");
                    string name = row.GetValueAsString("Name");
                    var type = (ReportActionType)row.GetValueAsInteger("U_BOY_TYPE");
                    string remarks = row.GetValueAsString("U_BOY_REMARKS");
                    // Only the exact string "Y" marks the action as printed; "N", an empty value
                    // or anything else gives false.
                    bool markAsPrinted = row.GetValueAsString("U_BOY_MARKASPRINT") == "Y";

                    // Each constructor argument position receives either the matching sub-object
                    // or null. For example, a row with type PrintReport gets a ReportActionPrint
                    // and null for the email, multiple, save, sql, show, create-activity,
                    // conditional and internal-message slots. Dictionary.Add throws if the same
                    // Code appears twice in the result set.
                    result.Add(code, new ReportAction(code, name, type, remarks, markAsPrinted, type == ReportActionType.EmailReport ? GetReportActionEmail(row, code) : null, type == ReportActionType.MultipleActions ? GetCodeOnlyReportActionMultiple() : null, type == ReportActionType.PrintReport ? GetReportActionPrint(row) : null, type == ReportActionType.SaveReport ? GetReportActionSave(row, code) : null, type == ReportActionType.SqlAction ? GetReportActionSql(row) : null, type == ReportActionType.ShowReport ? GetReportActionShow(row) : null, type == ReportActionType.CreateActivity ? GetReportActionCreateActivity(row) : null, type == ReportActionType.ConditionalAction ? GetReportActionConditionalAction(row) : null, type == ReportActionType.InternalMessage ? GetReportActionInternalMessage(row) : null));
                }
            }
            finally
            {
                rs.Close();
            }
        }

        /// <summary>
        /// Maps the BOY_IM_* columns of one header row to a ReportActionInternalMessage. Priority
        /// and attachment type are stored as integers and cast to BoMsgPriorities and
        /// ReportExportType without validation.
        /// </summary>
        private static ReportActionInternalMessage GetReportActionInternalMessage(IDataLayerReaderRow row)
        {
            var internalUsers = row.GetValueAsString("U_BOY_IM_USERS");
            var imSubject = row.GetValueAsString("U_BOY_IM_SUB");
            var imMessage = row.GetValueAsString("U_BOY_IM_MES");
            var imPriority = (BoMsgPriorities)row.GetValueAsInteger("U_BOY_IM_PRI");
            var imAddInternalLink = row.GetValueAsBoolean("U_BOY_IM_AIL");
            var imInternalLinkTitle = row.GetValueAsString("U_BOY_IM_ILT");
            var imInternalLinkDescription = row.GetValueAsString("U_BOY_IM_ILD");
            var imAttachReport = row.GetValueAsBoolean("U_BOY_IM_AR");
            var imAttachReportTemplate = row.GetValueAsString("U_BOY_IM_ARTEM");
            var imAttachReportType = (ReportExportType)row.GetValueAsInteger("U_BOY_IM_ART");

            return new ReportActionInternalMessage(internalUsers, imSubject, imMessage, imPriority, imAddInternalLink, imInternalLinkTitle, imInternalLinkDescription, imAttachReport, imAttachReportTemplate, imAttachReportType);
        }

        /// <summary>
        /// Only the condition query is read here; the branch list starts empty and is filled by
        /// GetConditionalPossibleActions once all headers are loaded.
        /// </summary>
        private static ReportActionConditionalAction GetReportActionConditionalAction(IDataLayerReaderRow row)
        {
            return new ReportActionConditionalAction(row.GetValueAsString("U_BOY_CONDI_SQL"), new List<KeyValuePair<string, ReportAction>>());
        }

        /// <summary>
        /// Reads the BOY_85_ACTION_L04 lines of every ConditionalAction and appends one (result,
        /// placeholder action) pair per line, in query order.
        /// </summary>
        private static void GetConditionalPossibleActions(Dictionary<string, ReportAction> result, DataLayerInstance dataLayerInstance)
        {
            var allCodes = GetCodesFromFunctionType(result, ReportActionType.ConditionalAction);

            if (!string.IsNullOrEmpty(allCodes))
            {
                var sb = new StringBuilder();
                sb.AppendFormat("SELECT ");
                sb.AppendFormat("Code, ");
                sb.AppendFormat("[U_{0}], ", "BOY_ACTION");
                sb.AppendFormat("[U_{0}] ", "BOY_RESULT");
                sb.AppendFormat("FROM [@{0}] ", "BOY_85_ACTION_L04");
                sb.AppendFormat("WHERE [Code] IN ({0})", allCodes);
                var rs = dataLayerInstance.GetRecords(sb.ToString(), QueryParsingOptions.None);
                try
                {
                    foreach (var row in rs.Rows)
                    {
                        string code = row.GetValueAsString("Code");
                        // Rows whose code is not in the dictionary, or whose PossibleActions list
                        // is null, are ignored.
                        if (result.ContainsKey(code) && (result[code].ReportActionConditionalAction.PossibleActions != null))
                        {
                            var possibleActionResult = row.GetValueAsString("U_BOY_RESULT");
                            var possableActionCode = row.GetValueAsString("U_BOY_ACTION");
                            // A list of pairs is used instead of a dictionary, so two lines with
                            // the same result string are both kept.
                            result[code].ReportActionConditionalAction.PossibleActions.Add(new KeyValuePair<string, ReportAction>(possibleActionResult, new ReportAction(possableActionCode)));
                        }
                    }
                }
                finally
                {
                    rs.Close();
                }
            }
        }

        /// <summary>
        /// Maps the BOY_CA_* columns of one header row to a ReportActionCreateActivity. It reads a
        /// few columns AddReportActionToUdo does not write (user type, due time type, due time,
        /// default reminder and time), so for records created there these come back as whatever the
        /// columns hold by default.
        /// </summary>
        private static ReportActionCreateActivity GetReportActionCreateActivity(IDataLayerReaderRow row)
        {
            var caActivity = row.GetValueAsInteger("U_BOY_CA_ACT");
            var caActivityType = row.GetValueAsInteger("U_BOY_CA_ACTT");
            var caAssignedTo = row.GetValueAsInteger("U_BOY_CA_ASS");
            var caAttachReport = row.GetValueAsBoolean("U_BOY_CA_AR");
            var caAttachReportTemplate = row.GetValueAsString("U_BOY_CA_ARTEM");
            var caAttachReportType = (ReportExportType)row.GetValueAsInteger("U_BOY_CA_ART");
            var caClosed = row.GetValueAsBoolean("U_BOY_CA_CLO");
            var caContactPersonType = (CreateActivityContactPersonType)row.GetValueAsInteger("U_BOY_CA_CNCT");
            var caContent = row.GetValueAsString("U_BOY_CA_CON");
            var caInactive = row.GetValueAsBoolean("U_BOY_CA_INC");
            var caLinkDocument = row.GetValueAsBoolean("U_BOY_CA_LD");
            var caPersonal = row.GetValueAsBoolean("U_BOY_CA_PER");
            var caRemarks = row.GetValueAsString("U_BOY_CA_RMKS");
            var caReminder = row.GetValueAsBoolean("U_BOY_CA_RE");
            var caReminderPeriod = row.GetValueAsDouble("U_BOY_CA_REP");
            var caReminderType = (BoDurations)row.GetValueAsInteger("U_BOY_CA_RET");
            var caSubject = row.GetValueAsString("U_BOY_CA_SUB");
            var caUserType = (CreateActivityUserType)row.GetValueAsInteger("U_BOY_CA_UT");
            var caDueTimeType = (BoDurations)row.GetValueAsInteger("U_BOY_CA_DURT");
            var caDueTime = row.GetValueAsDouble("U_BOY_CA_DUR");
            var caDefaultReminder = row.GetValueAsInteger("U_BOY_CA_DFN");
            // The stored time is a string that B1Time.GetB1TimeFromString turns into a time value.
            var caTime = B1Time.GetB1TimeFromString(row.GetValueAsString("U_BOY_CA_TIME"));

            // The argument order differs from the read order above: caDefaultReminder is passed
            // before caDueTime, so any change here has to follow the constructor's parameter order
            // and not the variable order.
            return new ReportActionCreateActivity((BoActivities)caActivity, caActivityType, caAssignedTo, caAttachReport, caAttachReportTemplate, caAttachReportType, caClosed, caContactPersonType, caContent, caInactive, caLinkDocument, caPersonal, caRemarks, caReminder, caReminderPeriod, caReminderType, caSubject, caUserType, caDueTimeType, caDefaultReminder, caDueTime, caTime);
        }

        /// <summary>
        /// Builds the show sub-object from the single integer viewer column, cast to
        /// ReportViewerType.
        /// </summary>
        private static ReportActionShow GetReportActionShow(IDataLayerReaderRow rs)
        {
            return new ReportActionShow((ReportViewerType)rs.GetValueAsInteger("U_BOY_SHOW_VIEWER"));
        }

        /// <summary>
        /// Builds the SQL IN-list body for all dictionary entries of the given type, with single
        /// quotes doubled. For keys RA-1 and O'K this yields N'RA-1',N'O''K', and with no matching
        /// entries it yields an empty string, which callers test before querying.
        /// </summary>
        private static string GetCodesFromFunctionType(Dictionary<string, ReportAction> result, ReportActionType functionType)
        {
            var allCodes = result.Where(configuration => configuration.Value.Type == functionType).Aggregate(string.Empty, (current, configuration) => current + string.Format("N'{0}',", configuration.Key.Replace("'", "''")));

            // Aggregate appends a comma after every code, so only the final trailing comma is
            // removed here.
            if (allCodes.EndsWith(","))
            {
                allCodes = allCodes.Remove(allCodes.Length - 1);
            }
            return allCodes;
        }

        /// <summary>
        /// Replaces the code-only placeholders in multiple and conditional actions with the fully
        /// loaded instances from the same dictionary. The replacements are shared references, so
        /// one action used by several parents is the same object in each. It throws when a
        /// referenced code has no loaded action.
        /// </summary>
        private static void AddSubActionsToAdvancedTypes(IDictionary<string, ReportAction> allActions)
        {
            // Assignments below go through the indexer getter and then set a property on the
            // value, so the dictionary itself is not modified and the enumeration stays valid.
            foreach (var action in allActions)
            {
                switch (action.Value.Type)
                {
                    case ReportActionType.MultipleActions:
                        // A new list is built instead of editing the old one in place; its order
                        // matches the order in which sub-actions were loaded from L01.
                        var subActions = new List<ReportAction>();
                        for (var i = 0; i < action.Value.ReportActionMultiple.SubActions.Count; i++)
                        {
                            var subAction = action.Value.ReportActionMultiple.SubActions[i];
                            if (!allActions.ContainsKey(subAction.Code))
                                throw new Exception(string.Format("Sub Action for MultipleActions with code: {0} was not found", subAction.Code));
                            subAction = allActions[subAction.Code];
                            subActions.Add(subAction);
                        }
                        // The loaded instance is used directly, so its own sub-actions are
                        // resolved whenever the loop reaches that entry, regardless of the order
                        // in which entries are visited.
                        allActions[action.Key].ReportActionMultiple.SubActions = subActions;
                        break;
                    case ReportActionType.ConditionalAction:
                        var possibleActions = new List<KeyValuePair<string, ReportAction>>();
                        for (var i = 0; i < action.Value.ReportActionConditionalAction.PossibleActions.Count; i++)
                        {
                            var kvp = action.Value.ReportActionConditionalAction.PossibleActions[i];
                            if (!allActions.ContainsKey(kvp.Value.Code))
                                throw new Exception(string.Format("Possible Action for Conditional Action with code: {0} was not found", kvp.Value.Code));
                            // The result key is kept as it is, and only the action half of each
                            // pair is replaced by the loaded instance.
                            possibleActions.Add(new KeyValuePair<string, ReportAction>( kvp.Key, allActions[kvp.Value.Code]));
                        }
                        allActions[action.Key].ReportActionConditionalAction.PossibleActions = possibleActions;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the BOY_SAVE_* columns to a ReportActionSave; the action code is passed in as well,
        /// and only "Y" sets the open-after-generation flag.
        /// </summary>
        private static ReportActionSave GetReportActionSave(IDataLayerReaderRow rs, string code)
        {
            var rpt = rs.GetValueAsString("U_BOY_SAVE_FILE");
            var openAfterGeneration = rs.GetValueAsString("U_BOY_SAVE_OPEN") == "Y";
            var rptType = (ReportExportType)rs.GetValueAsInteger("U_BOY_SAVE_TYPE");

            return new ReportActionSave(code, rptType, rpt, openAfterGeneration);
        }

        /// <summary>
        /// The SQL text comes from the U_BOY_PRINT_SQL column, the same column AddReportActionToUdo
        /// writes for SqlAction.
        /// </summary>
        private static ReportActionSql GetReportActionSql(IDataLayerReaderRow rs)
        {
            return new ReportActionSql(rs.GetValueAsString("U_BOY_PRINT_SQL"));
        }

        /// <summary>
        /// Page range and copy count stay strings as stored; only the dialog flag is turned into a
        /// bool, true just for "Y".
        /// </summary>
        private static ReportActionPrint GetReportActionPrint(IDataLayerReaderRow rs)
        {
            var copy = rs.GetValueAsString("U_BOY_PRINT_COPY_EX");
            var from = rs.GetValueAsString("U_BOY_PRINT_FROM");
            var to = rs.GetValueAsString("U_BOY_PRINT_TO");
            var printerName = rs.GetValueAsString("U_BOY_PRINT_NAME");
            var printerDialog = rs.GetValueAsString("U_BOY_PRINT_DIALOG") == "Y";

            return new ReportActionPrint(printerName, copy, printerDialog, @from, to);
        }

        /// <summary>
        /// Returns an empty sub-action list that GetMultipleSubActions fills with placeholders and
        /// AddSubActionsToAdvancedTypes later replaces.
        /// </summary>
        private static ReportActionMultiple GetCodeOnlyReportActionMultiple()
        {
            return new ReportActionMultiple(new List<ReportAction>());
        }

        /// <summary>
        /// Maps the BOY_MAIL_*, SMTP and Exchange columns of one header row to a ReportActionEmail
        /// with an empty recipient list, which GetEmailRecipients fills later. Each of the four
        /// configuration codes is resolved through its controller while the row is read, so every
        /// email action makes four configuration lookups.
        /// </summary>
        private static ReportActionEmail GetReportActionEmail(IDataLayerReaderRow rs, string code)
        {
            var reportSubject = rs.GetValueAsString("U_BOY_MAIL_SUBJECT");
            var reportBody = rs.GetValueAsString("U_BOY_MAIL_BODY");
            var reportOutlookDraft = rs.GetValueAsString("U_BOY_MAIL_ODRAFT");
            var reportDeliveryMethod = (EmailDeliveryMethod)rs.GetValueAsInteger("U_BOY_MAIL_DELI");
            var reportGroup = rs.GetValueAsBoolean("U_BOY_MAIL_GROUP");
            var reportPreview = rs.GetValueAsBoolean("U_BOY_PREV_EMAIL");
            var reportGroupType = (GroupType)rs.GetValueAsInteger("U_BOY_MAIL_GROUPTYPE");
            var reportAttachmentFile = rs.GetValueAsString("U_BOY_MAIL_ATTFILE");
            var reportAdditionalAttachment = rs.GetValueAsString("U_BOY_MAIL_ADDATT");
            var reportCompressAttachment = rs.GetValueAsString("U_BOY_MAIL_CAAZN");
            var reportAttachmentType = (ReportExportType)rs.GetValueAsInteger("U_BOY_MAIL_ATTTYPE");
            var reportSmtpConfiguration = rs.GetValueAsString("U_BOY_SMTP_CONFIG");
            var reportBodyFormat = (EmailBodyFormat)rs.GetValueAsInteger("U_BOY_MAIL_BODYFOR");
            var reportDeliveryMethodServer = (EmailDeliveryMethod)rs.GetValueAsInteger("U_BOY_MAIL_DELIS");
            var reportOutlookDraftServer = rs.GetValueAsBoolean("U_BOY_MAIL_ODRAFTS");
            var reportExchangeDraft = rs.GetValueAsBoolean("U_BOY_EXCC_DRAFT");
            var reportUsePersonalExchange = rs.GetValueAsBoolean("U_BOY_PER_EXC");
            var reportExchangeDraftServer = rs.GetValueAsBoolean("U_BOY_EXCG_DRAFTS");
            // These two flags are compared with "Y" while the other flags use GetValueAsBoolean;
            // the writer stores all of them as "Y"/"N".
            var ignoreMissingAdditionalAttachments = rs.GetValueAsString("U_BOY_IGNORE_MISAT") == "Y";
            var compressAdditionalAttachments = rs.GetValueAsString("U_BOY_CADDATT") == "Y";
            var reportServerSmtpConfiguration = rs.GetValueAsString("U_BOY_SMTP_CONFIGS");
            var exchangeConfiguration = rs.GetValueAsString("U_BOY_EXCH_CONFIG");
            var exchangeConfigServer = rs.GetValueAsString("U_BOY_EXCG_CONFIG");

            return new ReportActionEmail(code, reportSubject, reportBody, reportBodyFormat, reportAttachmentType, reportAttachmentFile, reportAdditionalAttachment, reportGroup, reportGroupType, reportDeliveryMethod, reportOutlookDraft, new List<ReportActionEmailRecipient>(), SmtpConfigurationController.GetSmtpConfigurationFromCode(reportSmtpConfiguration), reportDeliveryMethodServer, reportOutlookDraftServer, SmtpConfigurationController.GetSmtpConfigurationFromCode(reportServerSmtpConfiguration), ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfiguration), ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigServer), reportExchangeDraft, reportExchangeDraftServer, ignoreMissingAdditionalAttachments, reportCompressAttachment, compressAdditionalAttachments, reportPreview, reportUsePersonalExchange);
        }

        /// <summary>
        /// Returns true only when no report configuration line, multiple-action line or conditional
        /// line refers to the code. For example, a code listed once as a sub-action gives result3 =
        /// 1 and therefore false.
        /// </summary>
        public static bool IsAllowedToDelete(string code)
        {
            try
            {
                // Null becomes an empty string and single quotes are doubled before the code is
                // concatenated into the three queries.
                var escapedCode = (code ?? string.Empty).Replace("'", "''");
                // One count checks all eight report configuration columns at once, so a match in
                // any of them blocks deletion.
                var result = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_85_REP_CONFIGL] WHERE (U_BOY_ADD = '" + escapedCode + "' OR U_BOY_DOCPRINT = '" + escapedCode + "' OR U_BOY_EMAIL = '" + escapedCode + "' OR U_BOY_PDF = '" + escapedCode + "' OR U_BOY_WORD = '" + escapedCode + "' OR U_BOY_EXCEL = '" + escapedCode + "' OR U_BOY_PREVIEW = '" + escapedCode + "' OR U_BOY_PRINT = '" + escapedCode + "')", QueryParsingOptions.None);
                var result3 = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_85_ACTION_L01] WHERE (U_BOY_SUBACTION = '" + escapedCode + "')", QueryParsingOptions.None);
                var result4 = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_85_ACTION_L04] WHERE (U_BOY_ACTION = '" + escapedCode + "')", QueryParsingOptions.None);

                return (result3 == 0 && result == 0 && result4 == 0);
            }
            catch (Exception ex)
            {
                // Any query failure is logged and reported as not deletable, so an error never
                // allows a delete.
                Log.WriteDefaultLogEntry(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Counts all header rows in BOY_85_ACTION, without loading any of them.
        /// </summary>
        public static int GetNumberOfReportActions()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_85_ACTION]", QueryParsingOptions.None);
        }

        /// <summary>
        /// Returns the email actions whose primary delivery method is SMTP with the given
        /// configuration code. It reloads every action through GetReportActions on each call and
        /// does not look at the server-side SMTP configuration.
        /// </summary>
        public static Dictionary<string, ReportAction> GetReportActionsWithSmtpUsage(string smtpCode)
        {
            var result = new Dictionary<string, ReportAction>();

            foreach (var reportAction in GetReportActions())
            {
                if (reportAction.Value.Type == ReportActionType.EmailReport)
                {
                    ReportActionEmail ra = reportAction.Value.ReportActionEmail;
                    // Actions with no SMTP configuration, or another delivery method, are skipped
                    // even when a configuration code is stored for them.
                    if (ra != null && ra.DeliveryMethod == EmailDeliveryMethod.Smtp && ra.SmtpConfiguration != null)
                    {
                        if (ra.SmtpConfiguration.Code == smtpCode)
                        {
                            result.Add(reportAction.Key, reportAction.Value);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same filter as GetReportActionsWithSmtpUsage, but for Exchange delivery and the primary
        /// ExchangeConfiguration only; the server-side Exchange configuration is not checked.
        /// </summary>
        public static Dictionary<string, ReportAction> GetReportActionsWithExchangeUsage(string exchangeCode)
        {
            var result = new Dictionary<string, ReportAction>();

            foreach (var reportAction in GetReportActions())
            {
                if (reportAction.Value.Type == ReportActionType.EmailReport)
                {
                    ReportActionEmail ra = reportAction.Value.ReportActionEmail;
                    if (ra != null && ra.DeliveryMethod == EmailDeliveryMethod.Exchange && ra.ExchangeConfiguration != null)
                    {
                        if (ra.ExchangeConfiguration.Code == exchangeCode)
                        {
                            result.Add(reportAction.Key, reportAction.Value);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Pairs each action type's integer value, formatted with the invariant culture, with its
        /// translated label. The keys are in the same integer form that U_BOY_TYPE holds, so they
        /// can be matched against stored values directly; the initializer throws if two enum
        /// members share a value.
        /// </summary>
        public static Dictionary<string,string> GetReportActionTypesAsValidValues()
        {
            return new Dictionary<string, string>
            {
                {Convert.ToInt32(ReportActionType.EmailReport).ToString(CultureInfo.InvariantCulture), Translation.Email},
                {Convert.ToInt32(ReportActionType.PrintReport).ToString(CultureInfo.InvariantCulture), Translation.Print},
                {Convert.ToInt32(ReportActionType.SaveReport).ToString(CultureInfo.InvariantCulture), Translation.SaveReport},
                {Convert.ToInt32(ReportActionType.ShowReport).ToString(CultureInfo.InvariantCulture), Translation.ShowReport},
                {Convert.ToInt32(ReportActionType.SqlAction).ToString(CultureInfo.InvariantCulture), SboTranslation.Sql},
                {Convert.ToInt32(ReportActionType.CreateActivity).ToString(CultureInfo.InvariantCulture), Translation.CreateActivity},
                {Convert.ToInt32(ReportActionType.InternalMessage).ToString(CultureInfo.InvariantCulture), Translation.InternalMessage},
                {Convert.ToInt32(ReportActionType.ConditionalAction).ToString(CultureInfo.InvariantCulture), Translation.ConditionalAction},
                {Convert.ToInt32(ReportActionType.MultipleActions).ToString(CultureInfo.InvariantCulture), Translation.MultipleActions},
            };
        }

        /// <summary>
        /// Delegates to the shared UDO code suggester for BOY_85_ACTION with the prefix "RA-",
        /// passing the optional list of already reserved codes through unchanged.
        /// </summary>
        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_85_ACTION", "RA-", alreadyReservedCodes);
        }

    }
}
