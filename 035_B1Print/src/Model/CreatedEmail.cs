/*
 * Carries one composed email for sending or preview: recipient entries, subject, body, attachment
 * paths and additional attachment paths. It also carries the ReportAction behind the email and run
 * data such as the run GUID, the SMTP sender address, a folder path and external form printing
 * data.
 */
using System.Collections.Generic;
using Elderix.Utilities;

namespace B1Print.Model
{
    public class CreatedEmail
    {
        public List<EmailElement> Emails { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }
        /// <summary>
        /// BpCode is the only property with a public setter, so it can be reassigned after
        /// construction.
        /// </summary>
        public string BpCode { get; set; }
        public List<string> Attachments { get; private set; }
        public List<string> AdditionalAttachments { get; private set; }
        public ReportAction ReportAction { get; private set; }
        public string RandomFoldePath { get; private set; }
        public ExternalFormPrintingData ExternalFormPrintingData { get; private set; }
        public string RunGuid { get; private set; }
        public string SmtpFromEmail { get; private set; }
        
        /// <summary>
        /// The lists are assigned by reference, so later changes the caller makes to those lists
        /// are visible through this object.
        /// </summary>
        public CreatedEmail(List<EmailElement> emails, string subject, string body, List<string> attachments, List<string> additionalAttachments, ReportAction reportAction, string randomFoldePath, ExternalFormPrintingData externalFormPrintingData, string runGuid, string smtpFromEmail, string bpCode)
        {
            RandomFoldePath = randomFoldePath; 
            Emails = emails;
            Subject = subject;
            Body = body;
            Attachments = attachments;
            ReportAction = reportAction;
            AdditionalAttachments = additionalAttachments;
            ExternalFormPrintingData = externalFormPrintingData;
            RunGuid = runGuid;
            SmtpFromEmail = smtpFromEmail;
            BpCode = bpCode;
        }
    }
}
