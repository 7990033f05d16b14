/*
 * Gathers what is needed to build an Exchange mail: recipient entries, attachment file paths, body
 * format, subject, body and a draft flag.
 */
using System.Collections.Generic;
using Elderix.Utilities;

namespace B1Print.Model
{
    public class ExchangeMailInformationModel
    {
        /// <summary>
        /// Every property is settable. Emails and AttachmentPaths keep the sequences that were
        /// passed in, so a deferred query is evaluated again each time it is enumerated.
        /// </summary>
        public IEnumerable<EmailElement> Emails { get; set; }
        public IEnumerable<string> AttachmentPaths { get; set; }
        public EmailBodyFormat EmailBodyFormat { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool Draft { get; set; }

        public ExchangeMailInformationModel(IEnumerable<EmailElement> emails, IEnumerable<string> attachmentPaths, EmailBodyFormat emailBodyFormat, string subject, string body, bool draft)
        {
            Emails = emails;
            AttachmentPaths = attachmentPaths;
            EmailBodyFormat = emailBodyFormat;
            Subject = subject;
            Body = body;
            Draft = draft;
        }
    }
}
