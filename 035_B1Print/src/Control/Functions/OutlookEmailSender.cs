using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using _Application = Microsoft.Office.Interop.Outlook._Application;
using Elderix.Utilities;
using B1Print.IXVONIX;
using B1Print.Model;
using Recipient = Microsoft.Office.Interop.Outlook.Recipient;
using SBO.Logging;

namespace B1Print.Control.Functions
{
    public static partial class OutlookEmailSender
    {
        /// <summary>
        /// Joins the addresses into one ";"-separated string for each of To, Cc and Bcc, then
        /// creates the email. Known failures are rethrown with a translated message and logged.
        /// </summary>
        public static void CreateEmail(List<EmailElement> emails, string subject, string body, IEnumerable<string> attachmentPaths, string draftOption, EmailBodyFormat emailBodyFormat)
        {
            // From: http://support.microsoft.com/kb/812692
            // You must use -Application instead of Application for Office 2013 and above.
            // If you use SaveOrSend with Outlook 2003/2007/2010 the Outlook dialog will not show.

            // Get the addresses separated by ";" for the different email types
            // to be used with _MailItem.RecipientCc, -Bcc and -To.

            var directToAddresses =   GetEmailsAsString(emails, EmailType.To);
            var directCcAddresses =   GetEmailsAsString(emails, EmailType.Cc);
            var directBccAddresses =  GetEmailsAsString(emails, EmailType.Bcc);

            try
            {
                SaveOrSend(directToAddresses, directCcAddresses, directBccAddresses, subject, body, attachmentPaths, draftOption, emailBodyFormat, 1);
            }
            catch (FileNotFoundException ex)
            {
                var newMessage = Translation.ErrorMissingDotNetIntegration + " [" + ex.Message + "]";
                Log.DefaultLog.WriteEntry(Translation.ErrorMissingDotNetIntegration + " " + ex, LogEntryType.Error);
                // The new exception carries only the message; the original stack trace is kept in
                // the log entry only.
                throw new FileNotFoundException(newMessage);
            }
            catch (COMException ex)
            {
                // Cast exception would typically appear when: "... You do not have an e-mail application installed .." 
                // - Send email / Email settings - not the standard Outlook application ".. will crash"

                if (ex.Message.ToUpperInvariant() == "UNABLE TO CAST COM OBJECT OF TYPE 'MICROSOFT.OFFICE.INTEROP.OUTLOOK.APPLICATIONCLASS' TO INTERFACE TYPE 'MICROSOFT.OFFICE.INTEROP.OUTLOOK._APPLICATION'")
                {
                    string newMessage = Translation.ErrorCorruptedOutlook + " [" + ex.Message + "]";
                    Log.DefaultLog.WriteEntry(Translation.ErrorCorruptedOutlook + " " + ex, LogEntryType.Error);
                    throw new COMException(newMessage);
                }
                else
                    throw;
            }
        }

        private static void AddAttachments(_MailItem mailItem, IEnumerable<string> attachmentPaths)
        {
            if (attachmentPaths != null)
            {
                foreach (var attachmentPath in attachmentPaths)
                {
                    mailItem.Attachments.Add(attachmentPath, Type.Missing, Type.Missing, Type.Missing);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty string, when no address has the type; otherwise each address
        /// ends with ";", for example "a@x;b@y;".
        /// </summary>
        private static string GetEmailsAsString(IEnumerable<EmailElement> emails, EmailType type)
        {
            string result = null;
            if (emails != null)
            {
                foreach (var email in emails)
                {
                    if (email.Type == type)
                    {
                        result = result + (email.Address + ";");
                    }
                }
            }

            return result;
        }
    }
}
