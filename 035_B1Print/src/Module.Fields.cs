/*
 * Declares the user-defined field layout the module needs across its own configuration, report,
 * action, log, mail server, schedule and custom print tables, plus a few fields on existing
 * tables. All of it runs in one override of SetupFields on the partial Module class. That override
 * calls the base implementation, then makes a fixed series of DI.Metadata.UserDefinedFields calls,
 * one per field, in source order. A single bool is passed by reference through every call, so
 * whatever any call writes into it is seen by the calls after it and reaches the caller.
 * Enum-typed defaults are turned into invariant-culture integer strings before they are passed.
 */
using System;
using System.Windows.Forms;
using Elderix.Utilities;
using SBO;
using DI = SBO.DI;
using SBO.QuariFen;
using System.Linq;
using System.Globalization;
using B1Print.Properties;
using B1Print.Model;

namespace B1Print
{
    public partial class Module : ModuleAdapter
    {
        /// <summary>
        /// Takes the caller's change flag by reference and hands that same variable to the base
        /// method and to every field call below; it returns nothing else. The calls run one after
        /// another, and the only branch is the datasource default further down. Adding a field
        /// means adding one call in the block for its table. Because the variable is shared,
        /// whatever any of these calls writes into it is what later calls and the caller see.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            // Runs the base class setup before any field here. The flag therefore already holds
            // whatever the base method put into it when the first call below receives it. Moving
            // this call would change the value each field call is handed.
            base.SetupFields(ref metadataChanges);

            //Basic configuration
            //Wizard
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHAREDIR", "SharedFolder", 254, ref metadataChanges);
            // The wizard and draft printing switches start at "Y" and "N" respectively. Each is
            // one character wide, so its value is a single letter.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOWSWIZARD", "Show startup wizard", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_ADRFTPRINT", "Allow draft printing", 1, "N", true, ref metadataChanges);
            //error and delivery logs
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_USE_DEL_LOG", "Use delivery Log", 1, "Y", true, ref metadataChanges);
            // Both log switches default to "Y". The log tables they refer to by label are declared
            // further down with matching field sets.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_USE_ERR_LOG", "Use error Log", 1, "Y", true, ref metadataChanges);
            //default printouts settings
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_ABPD", "AB preview is default", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_USE_GEN_BACK", "Use background generation", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_USE_FORCE", "Use force email", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_UBII", "Use Bank In Integration", 1, "N", true, ref metadataChanges);
            // This call uses a third shape: a default argument is given but no bool follows it,
            // unlike the one-character switches above. At size 254 it holds up to 254 characters
            // rather than a single letter.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_FORCE_E", "Force email", 254, "", ref metadataChanges);

            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SEND_N_API", "Send using new api", 1, "N", true, ref metadataChanges);
            // Numeric defaults are built from enum members. Convert.ToInt32 with the invariant
            // culture gives the member's underlying integer, and ToString with the invariant
            // culture turns it into digits without locale formatting. For example, a member whose
            // value is 2 becomes the text "2". The three default action fields here all start from
            // ReportEvent.EmailButton, each with size 11.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DEFABA", "Default AB Action", 11, Convert.ToInt32(ReportEvent.EmailButton, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DEFMD", "Default MD Action", 11, Convert.ToInt32(ReportEvent.EmailButton, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DUNNING", "Default DW Action", 11, Convert.ToInt32(ReportEvent.EmailButton, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            // The sort and age-by defaults come from AccountBalanceSortingMethod.ByBalanceDesc and
            // AccountBalanceAgeMethod.Due, converted the same way. Renumbering those enum members,
            // or reordering them where no explicit values are set, changes the default text
            // produced here.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_DABSM", "Default AB Sort", 11, Convert.ToInt32(AccountBalanceSortingMethod.ByBalanceDesc, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BASECONFIG", "BOY_ABABD", "Default AB AgeBy", 11, Convert.ToInt32(AccountBalanceAgeMethod.Due, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            //Extra options
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOW_AB_BP", "Show AB under BP", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOW_MD_BAN", "Show MD under bank", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOW_MD_PUR", "Show MD under Purchase", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOW_MD_SAL", "Show MD under Sales", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOW_MD_SO", "Show MD under Sales Opp", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BASECONFIG", "BOY_SHOW_MD_SER", "Show MD under Service", 1, "Y", true, ref metadataChanges);

            //Reports
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_CATEGORY", "Category", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_TYPE", "Type", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_SHOW", "Show in right-click", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_DEFAULT", "Default", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIG", "BOY_DESC", "Description", 100, ref metadataChanges);

            // The BOY_85_REP_CONFIGL table receives eleven fields, one per action label, each of
            // size 50 with no default.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_CRYSTAL", "Crystal Definition", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_ADD", "Add Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_DOCPRINT", "Document Printing Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_EMAIL", "Email Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_PDF", "PdfAction", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_PREVIEW", "Priview Action", 50, ref metadataChanges);
            // This is the only field in the method whose name is not a literal. It is taken from
            // the ProductIdentifier member, so whatever that member holds becomes the field name,
            // while the label stays "Print Action". Changing ProductIdentifier changes which field
            // this call declares.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", ProductIdentifier, "Print Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_WORD", "Word Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_EXCEL", "Excel Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_SMS", "Sms Action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_CONFIGL", "BOY_FAX", "Fax Action", 50, ref metadataChanges);

            // Report type fields. BOY_DESC is also declared on the configuration table, but here
            // with size 254 instead of 100. Each call names its own table, so the two declarations
            // are separate.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_CAT", "Category FK", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_FORMTYPE", "FormType", 100, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_DESC", "Description", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_TYPE", "BOY_CBD", "Can be deleted", 1, "N", true, ref metadataChanges);



            //Action
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_TYPE", "Type", 11, Convert.ToInt32(ReportActionType.ShowReport, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_REMARKS", "Remarks", 254, ref metadataChanges);
            // Unlike the other one-character action flags, this call passes string.Empty as the
            // default and false instead of true. Both arguments sit in the same positions as in
            // the long shape, so edit them together.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MARKASPRINT", "Mark as Printed", 1, string.Empty, false, ref metadataChanges);

            //View action
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_SHOW_VIEWER", "Viewer type", 5, Convert.ToInt32(ReportViewerType.ExternalViewer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            //File action
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SAVE_FILE", "Save File", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SAVE_OPEN", "Save Open after gen.", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_SAVE_TYPE", "Save File Type", 11, Convert.ToInt32(ReportExportType.Pdf, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            //Print action
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_PRINT_NAME", "Print Name", 254, ref metadataChanges);
            // Copy count and page range are declared through AddText with string defaults "1", "1"
            // and "9999". They are not declared through AddNumeric with a size like the other
            // numeric-looking fields.
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_PRINT_COPY_EX", "Print No. of Copies", "1", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_PRINT_FROM", "Print From Page", "1", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_PRINT_TO", "Print To Page", "9999", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_PRINT_DIALOG", "Print Use Dialog", 1, "N", true, ref metadataChanges);

            //sql execution
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_PRINT_SQL", "SQL to execute", ref metadataChanges);

            //Email
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_ATTFILE", "Email Att file", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_ATTTYPE", "Email Att Type", 11, Convert.ToInt32(ReportExportType.Pdf, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_MAIL_ADDATT", "Email Add Att Type", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_CAAZN", "Zip add Att", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_MAIL_BODY", "Email Body", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_BODYFOR", "Email Body Format", 11, Convert.ToInt32(EmailBodyFormat.PlainText, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_DELI", "Email Del. method", 11, Convert.ToInt32(EmailDeliveryMethod.Outlook, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_GROUP", "Email Groups", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_PREV_EMAIL", "Preview Email", 1, "N", true, ref metadataChanges);
            // The group type field is given a size of 1, where the other numeric action fields
            // here use 11 or 5. Its default comes from GroupType.DocLevel.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_GROUPTYPE", "Email Group types", 1, Convert.ToInt32(GroupType.DocLevel, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_ODRAFT", "Email Outlook draft", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SMTP_CONFIG", "Email SMTP Config", 50, ref metadataChanges);
            // The subject takes up to 254 characters with no default. The SMTP configuration field
            // just above is sized 50, the same size as BOY_85_SMTP_CONF text fields such as the
            // user name.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_SUBJECT", "Email subject", 254, ref metadataChanges);

            //Email var2
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_MAIL_DELIS", "Email Del. method", 11, Convert.ToInt32(EmailDeliveryMethod.Outlook, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_MAIL_ODRAFTS", "Email Outlook draft", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_SMTP_CONFIGS", "Email SMTP Config", 50, ref metadataChanges);
            // BOY_EXCH_CONFIG and BOY_EXCG_CONFIG are two distinct fields that share the label
            // "Email Exchange Config" and the size 50. Only their names tell them apart.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_EXCH_CONFIG", "Email Exchange Config", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_EXCG_CONFIG", "Email Exchange Config", 50, ref metadataChanges);
            // The remaining email flags are one-character fields. The two draft flags start at
            // "Y"; personal exchange, ignore missing and compress start at "N".
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_EXCC_DRAFT", "Exchange draft", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_PER_EXC", "Use Personal Exchange", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_EXCG_DRAFTS", "Exchange draft server", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IGNORE_MISAT", "Ignore missing", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CADDATT", "Compress add Att", 1, "N", true, ref metadataChanges);


            //CA
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_CONDI_SQL", "Conditional SQL", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_ACT", "CA: Activity", 11, Convert.ToInt32(SAPbobsCOM.BoActivities.cn_Note, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            // These two numeric fields default to the literal "-1" instead of an enum value. The
            // string is passed as is, with no conversion.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_ACTT", "CA: ActivityType", 11, "-1", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_ASS", "CA: AssignedTo", 11, "-1", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_UT", "CA: UserType", 11, Convert.ToInt32(CreateActivityUserType.User, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_AR", "CA: AttachReport", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_ARTEM", "CA: AttachReportTemplate", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_ART", "CA: AttachReportType", 11, Convert.ToInt32(ReportExportType.Pdf, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_CLO", "CA: Closed", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_CNCT", "CA: ContactPersonType", 11, Convert.ToInt32(CreateActivityContactPersonType.DefaultContactPerson, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_CA_CON", "CA: Content", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_INC", "CA: Inactive", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_LD", "CA: LinkDocument", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_PER", "CA: Personal", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_RMKS", "CA: Remarks", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_RE", "CA: Reminder", 1, "N", true, ref metadataChanges);
            // Reminder period and duration are declared with AddQuantity and take no default.
            // Their unit fields below default to SAPbobsCOM.BoDurations.du_Days and du_Minuts
            // respectively.
            DI.Metadata.UserDefinedFields.AddQuantity("BOY_85_ACTION", "BOY_CA_REP", "CA: ReminderPeriod", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddQuantity("BOY_85_ACTION", "BOY_CA_DUR", "CA: Duration", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_RET", "CA: ReminderType", 11, Convert.ToInt32(SAPbobsCOM.BoDurations.du_Days, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_DURT", "CA: Duration Type", 11, Convert.ToInt32(SAPbobsCOM.BoDurations.du_Minuts, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            // The subject is an alphanumeric field of size 50 whose default is the text "-1". It
            // uses the same literal as the numeric activity type and assignee fields above.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_CA_SUB", "CA: Subject", 50, "-1", true, ref metadataChanges);
            // Days from now is numeric with size 3 and default "0". It is followed by a time field
            // declared through AddTime with no default.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_CA_DFN", "CA:Days from now", 3, "0", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddTime("BOY_85_ACTION", "BOY_CA_TIME", "CA:Time", ref metadataChanges);


            //IM
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_USERS", "IM: Users", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_SUB", "IM: Subject", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION", "BOY_IM_MES", "IM: Message", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_IM_PRI", "IM: Priority", 11, Convert.ToInt32(SAPbobsCOM.BoMsgPriorities.pr_Normal, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_AIL", "IM: AddInternalLink", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_ILT", "IM: InternalLinkTitle", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_ILD", "IM: InternalLinkDescription", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_AR", "IM: AttachReport", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION", "BOY_IM_ARTEM", "IM: AttachReportTemplate", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION", "BOY_IM_ART", "IM: AttachReportType", 11, Convert.ToInt32(ReportExportType.Pdf, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // The remaining action data goes into separate tables. BOY_85_ACTION_L01 gets a single
            // field, BOY_85_ACTION_L03 the recipient fields, and BOY_85_ACTION_L04 a condition
            // result paired with an action field.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION_L01", "BOY_SUBACTION", "SubAction", 50, ref metadataChanges);

            // The recipient kind default comes from EmailType.To, and the address source default
            // from RecipientEmailType.BpHeader. Both are converted the same way as the other enum
            // defaults.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION_L03", "BOY_TO_CC_BCC", "TO/CC/BCC", 11, Convert.ToInt32(EmailType.To,CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            //@BOY_EMAILTYPE
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ACTION_L03", "BOY_EMAILTYPE", "Email to use", 11, Convert.ToInt32(RecipientEmailType.BpHeader,CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            // The direct mail text is declared through AddText with no default. The email category
            // beside it is a 50-character alphanumeric field.
            DI.Metadata.UserDefinedFields.AddText("BOY_85_ACTION_L03", "BOY_DIRECTMAILEX", "Direct Mail Ex", ref metadataChanges);

            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION_L03", "BOY_EMAILCAT", "Email Category", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION_L04", "BOY_RESULT", "Condition result", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ACTION_L04", "BOY_ACTION", "Action", 50, ref metadataChanges);

            //@BOY_85_REP_DEF
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF", "BOY_REMARKS", "Remarks", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF", "BOY_FILE", "Crystal Report File Path", 254, ref metadataChanges);
            // This is the only branch in the method. BOY_SOURCE is declared in both cases with the
            // same name, label and size, and only its default differs. When Addon.IsHanaConnection
            // is true the default is ReportDatasource.ThisDatabase; otherwise it is
            // ReportDatasource.ThisDatabaseCompatibleConnection.
            if (Addon.IsHanaConnection)
                DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_REP_DEF", "BOY_SOURCE", "Report datasource", 11, Convert.ToInt32(ReportDatasource.ThisDatabase, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            else
                DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_REP_DEF", "BOY_SOURCE", "Report datasource", 11, Convert.ToInt32(ReportDatasource.ThisDatabaseCompatibleConnection, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF", "BOY_CSOURCE", "Custom datasource", 254, ref metadataChanges);
            // Parameter lines of a report definition go to BOY_85_REP_DEF_L: a name of up to 100
            // characters, and a value and remarks of up to 254.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF_L", "BOY_PNAME", "Parameter Name", 100, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF_L", "BOY_PVALUE", "Parameter Value", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_REP_DEF_L", "BOY_REMARKS", "Remarks", 254, ref metadataChanges);

            //BOY_85_BP_SELORDER
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BP_SELORDER", "BOY_ORDER", "Order", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BP_SELORDER", "BOY_TYPE", "Type", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BP_SELORDER", "BOY_UDF_UID", "UDF UID", 20, ref metadataChanges);

            //BOY_85_BP_SEL
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_REPORT", "Report", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_BP", "CardCode", 15, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_GROUP", "Group", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_LANG", "Language", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_FORM", "Formtype", 20, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_PROP_VAL", "Property value", 1, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_BP_SEL", "BOY_TYPE", "Type", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_BP_SEL", "BOY_UDF_VAL", "UDF Value", 254, ref metadataChanges);

            //SMTP Config
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_DOMAIN", "Email SMTP Domain", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_FROM", "Email SMTP From Mail", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_PASS", "Email SMTP Password", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_SERVER", "Email SMTP Server", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_SMTP_CONF", "BOY_PORT", "Email SMTP Port", 11, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_UA", "Email SMTP UseAuth", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_SSL", "Email SMTP Ssl", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SMTP_CONF", "BOY_MAIL_USER", "Email SMTP User", 50, ref metadataChanges);

            //Exchange Config
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_EXCH_CONF", "BOY_EXCH_SERVER", "Exchange Server", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_EXCH_CONF", "BOY_EXCH_USER", "Exchange User", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_EXCH_CONF", "BOY_EXCH_PASS", "Exchange Password", 50, ref metadataChanges);
            // The version default is taken from ExchangeVersion.Exchange2007_SP1 of the Exchange
            // Web Services managed API. It is converted to an invariant integer string and stored
            // in a numeric field of size 5.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_EXCH_CONF", "BOY_EXCH_VER", "Exchange Version", 5, Convert.ToInt32(Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);

            // These calls differ in form from every other call here. The table name carries a
            // leading "@" and the field names carry a "U_" prefix, and both are passed exactly as
            // written to the same AddAlphaRegular method.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("@BOY_85_EXC_CRED", "U_BOY_WINU", "Windows Username", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("@BOY_85_EXC_CRED", "U_BOY_SAPU", "Sap Username", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("@BOY_85_EXC_CRED", "U_BOY_EXCU", "Exchange Username", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("@BOY_85_EXC_CRED", "U_BOY_EXCP", "Exchange Password", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("@BOY_85_EXC_CRED", "U_BOY_EXCC", "Exchange Code", 50, ref metadataChanges);

            //Extra count UDF's
            DI.Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT", StringHelper.ShortenString(B1Print.IXVONIX.Translation.EmailCategory, 30), 50, "BOY_85_EMAIL_CAT", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT2", StringHelper.ShortenString(B1Print.IXVONIX.Translation.EmailCategory + " 2", 30), 50, "BOY_85_EMAIL_CAT", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT3", StringHelper.ShortenString(B1Print.IXVONIX.Translation.EmailCategory + " 3", 30), 50, "BOY_85_EMAIL_CAT", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT4", StringHelper.ShortenString(B1Print.IXVONIX.Translation.EmailCategory + " 4", 30), 50, "BOY_85_EMAIL_CAT", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_85_ECAT5", StringHelper.ShortenString(B1Print.IXVONIX.Translation.EmailCategory + " 5", 30), 50, "BOY_85_EMAIL_CAT", ref metadataChanges);

            //Delivery log
            DI.Metadata.UserDefinedFields.AddDate("BOY_85_DEL_LOG", "BOY_DATE", "Date", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddTime("BOY_85_DEL_LOG", "BOY_TIME", "Time", ref metadataChanges);
            // UserSign and action type use the AddNumeric form with neither size nor default.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_DEL_LOG", "BOY_USER", "UserSign", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_DEL_LOG", "BOY_ACTION", "Report Action type", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_ENTRY", "Entry", 50, ref metadataChanges);
            // BOY_ID and BOY_ENTRY carry the same label "Entry" and size 50, so only the field
            // name tells them apart. The same holds in the error log.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_ID", "Entry", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_OBJECTID", "Object Id", 20, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_BP", "BusinessPartner", 15, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_NOTES", "Remarks", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_CONFIGDC", "Configuration description", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_CONFIGDE", "Configuration DocEntry", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DEL_LOG", "BOY_ACTIONCODE", "ActionCode", 50, ref metadataChanges);

            //Error log
            DI.Metadata.UserDefinedFields.AddDate("BOY_85_ERR_LOG", "BOY_DATE", "Date", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddTime("BOY_85_ERR_LOG", "BOY_TIME", "Time", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ERR_LOG", "BOY_USER", "UserSign", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_ERR_LOG", "BOY_ACTION", "Report Action type", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_ENTRY", "Entry", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_ID", "Entry", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_OBJECTID", "Object Id", 20, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_BP", "BusinessPartner", 15, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_NOTES", "Remarks", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_CONFIGDC", "Configuration description", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_CONFIGDE", "Configuration DocEntry", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_ERR_LOG", "BOY_ACTIONCODE", "ActionCode", 50, ref metadataChanges);

            //payment run bank
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_FIK", "FIK number", 27, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BINR", "Document number", 10, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_ACCOUNT_BANK", "BOY_BITY", "Document type", 10, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_CUS", "Customer number", 15, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_DEB", "Debit", 41, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_ACCOUNT_BANK", "BOY_CRE", "Credit", 41, ref metadataChanges);

            //Dunning fields
            DI.Metadata.UserDefinedFields.AddAlphaRegular("ODWZ", "BOY_85_DSTATUS", "B1P&D status", 1, ref metadataChanges);

            //Custom printing
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_RMKS", "Remarks", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_DTYPE", "Document Type", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_IGNOREDIS", "Ignore distinct", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_SQLVAR", "SqlVars", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_ACOL", "AddCol", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_ACOF", "AddColF", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_SQLVARTI", "SqlVarsTitle", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_SHOWF", "Show in form", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_SHOWRS", "Show report selection", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_SQLCON", "SQL Condition", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_ORDERBY", "SQL Order by", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_SQLCUSTOM", "Custom SQL", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddText("BOY_85_CUSTOMPRINT", "BOY_USR", "Users", ref metadataChanges);
            // The default here is produced by 0.ToString with the invariant culture, giving the
            // one-character text "0", which fits the size of 1.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_USRS", "Usersettings", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            // The custom fields come in pairs whose labels end in Ui and Di, for card code,
            // contact, language and document key. Form type and table follow them, all 254
            // characters with no default.
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCARD", "Custom cardcode Ui", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCONT", "Custom contact Ui", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMLANG", "Custom lang Ui", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMKEY", "Custom dockey Ui", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCARDDI", "Custom cardcode Di", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMCONTDI", "Custom contact Di", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMLANGDI", "Custom lang Di", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMKEYDI", "Custom dockey Di", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMFORMT", "Custom formtype", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_CUSTOMPRINT", "BOY_CUSTOMTABLE", "Custom table", 254, ref metadataChanges);

            //Schedules
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_NAME", "Name", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_MASS", "Mass delivery", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_RCONF", "Report conf", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_ACTION", "Report action", 50, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_CONFID", "Conf id", 100, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_IDAH", "Inc. already handled", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_IDAP", "Inc. already printed", 1, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_ODSTBP", "Open Only", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_EXCAN", "Exclude Canceled", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddDate("BOY_85_SCHEDULES", "BOY_PDF", "Posting from", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddDate("BOY_85_SCHEDULES", "BOY_PDT", "Posting to", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_SCHEDULES", "BOY_INF", "Internal number from", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_SCHEDULES", "BOY_INT", "Internal number to", ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPFROM", "BpFrom", 15, ref metadataChanges);
            // Partner group is numeric with the literal default "-1", the same literal used for
            // the CA activity fields.
            DI.Metadata.UserDefinedFields.AddNumeric("BOY_85_SCHEDULES", "BOY_BPGRP", "BpGroup", 11, "-1", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPIBWZB", "BpIncludeBpWithZeroBalance", 1, "N", true, ref metadataChanges);
            // Properties are held in a 64-character field defaulting to "N". It is followed by
            // one-character fields defaulting to "A" and "Y".
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPPROP", "BpProperties", 64, "N", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPPROPAO", "BpPropertiesAndOr", 1, "A", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_PBPROPI", "BpPropertiesIgnore", 1, "Y", true, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_SCHEDULES", "BOY_BPTO", "BpTo", 15, ref metadataChanges);

            //Dyn
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_FORMTYPE", "Form type", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_ITEMUID", "Item Uid", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_FIELD", "Field", 254, ref metadataChanges);
            DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_85_DYN_SYN", "BOY_TABLE", "Table", 254, ref metadataChanges);
        }
    }
}
