/*
 * Holds one prepared email: the recipients, subject, body, two attachment lists, the report action
 * and its email settings, the printing data for the records it covers, the run GUID, the SMTP
 * sender and the business partner code. The object only carries these values; sending is done
 * elsewhere.
 */
using System.Collections.Generic;
using Elderix.Utilities;

namespace B1Print.Model
{
    public class GroupedEmail
    {
        /// <summary>
        /// The lists are stored by reference and are not copied, so later changes to them through
        /// the caller's references show up here. Only ReportAction and BpCode can be reassigned
        /// afterwards.
        /// </summary>
        public GroupedEmail(List<EmailElement> emails, string subject, string body, List<string> attachments, List<string> additionalAttachments, ReportAction reportAction, ReportActionEmail reportActionEmail, List<ExternalFormPrintingData> externalFormPrintingData, string runGuid, string smtpFromEmail, string bpCode)
        {
            ExternalFormPrintingData = externalFormPrintingData;
            RunGuid = runGuid;
            SmtpFromEmail = smtpFromEmail;
            BpCode = bpCode;

            Emails = emails;
            Subject = subject;
            Body = body;
            Attachments = attachments;
            ReportActionEmail = reportActionEmail;
            AdditionalAttachments = additionalAttachments;
            ReportAction = reportAction;
        }

        public ReportActionEmail ReportActionEmail { get; private set; }

        public List<EmailElement> Emails { get; private set; }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        public List<string> Attachments { get; private set; }

        public List<string> AdditionalAttachments { get; private set; }

        public ReportAction ReportAction { get; set; }

        public List<ExternalFormPrintingData> ExternalFormPrintingData { get; private set; }

        public string RunGuid { get; private set; }

        public string SmtpFromEmail { get; private set; }

        public string BpCode { get; set; }
    }
}
