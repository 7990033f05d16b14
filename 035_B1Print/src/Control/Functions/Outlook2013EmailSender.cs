/*
 * Creates an Outlook mail item through COM interop and adds each recipient with its To, Cc or Bcc
 * role. It then sets the subject, body and attachments, and sends, saves or saves and displays the
 * item according to a one-letter option. CreateEmail is the entry point and starts SaveOrSend at
 * attempt 1. SaveOrSend rebuilds everything from a new Outlook instance on each try and retries
 * any failure up to three attempts in all. After the last failure, CreateEmail logs and rewraps a
 * missing-assembly error and one specific COM cast error with translated messages, and rethrows
 * every other exception unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using _Application = Microsoft.Office.Interop.Outlook._Application;
using Elderix.Utilities;
using B1Print.IXVONIX;
using B1Print.Model;
using Recipient = Microsoft.Office.Interop.Outlook.Recipient;
using SBO.Logging;
using System.IO;
using System.Runtime.InteropServices;

namespace B1Print.Control.Functions
{
    public static class Outlook2013EmailSender
    {
        /// <summary>
        /// emails and draftOption must not be null: the first is enumerated and the second is
        /// upper-cased inside the retried block, so a null fails all three attempts before
        /// surfacing here. attachmentPaths may be null.
        /// </summary>
        public static void CreateEmail(List<EmailElement> emails, string subject, string body, List<string> attachmentPaths, string draftOption, EmailBodyFormat emailBodyFormat)
        {
            // From: http://support.microsoft.com/kb/812692
            // You must use -Application instead of Application for Office 2013 and above.
            // If you use SaveOrSend with Outlook 2003/2007/2010 the Outlook dialog will not show.
            try
            {
                SaveOrSend(emails, subject, body, attachmentPaths, draftOption, emailBodyFormat, 1);
            }
            catch (FileNotFoundException ex)
            {
                // The new exception carries only the combined message. The full original
                // exception, with its stack, is kept in the log entry rather than as an inner
                // exception.
                var newMessage = Translation.ErrorMissingDotNetIntegration + " [" + ex.Message + "]";
                Log.DefaultLog.WriteEntry(Translation.ErrorMissingDotNetIntegration + " " + ex, LogEntryType.Error);
                throw new FileNotFoundException(newMessage);
            }
            catch (COMException ex)
            {
                // Cast exception would typically appear when: "... You do not have an e-mail application installed .." 
                // - Send email / Email settings - not the standard Outlook application ".. will crash"

                if (ex.Message.ToUpperInvariant() == "UNABLE TO CAST COM OBJECT OF TYPE 'MICROSOFT.OFFICE.INTEROP.OUTLOOK.APPLICATIONCLASS' TO INTERFACE TYPE 'MICROSOFT.OFFICE.INTEROP.OUTLOOK._APPLICATION'")
                {
                    // The match is an exact comparison after upper-casing, so any other wording of
                    // a cast error falls through to the plain rethrow below.
                    string newMessage = Translation.ErrorCorruptedOutlook + " [" + ex.Message + "]";
                    Log.DefaultLog.WriteEntry(Translation.ErrorCorruptedOutlook + " " + ex, LogEntryType.Error);
                    throw new COMException(newMessage);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// numberOfTries is the current attempt, starting at 1. For example, failures on attempts 1
        /// and 2 followed by success on attempt 3 return normally, while a third failure
        /// propagates.
        /// </summary>
        private static void SaveOrSend(List<EmailElement> emails, string subject, string body, List<string> attachmentPaths, string draftOption, EmailBodyFormat emailBodyFormat, int numberOfTries)
        {
            try
            {
                // Outlook instance
                var application = new ApplicationClass();

                // Logs on to the MAPI namespace with an empty profile and password, no logon
                // dialog (ShowDialog false) and a new session (NewSession true).
                application.GetNamespace("MAPI").Logon(string.Empty, string.Empty, false, true);

                // Create mail item and set basic properties
                var mailItem = (_MailItem)application.CreateItem(OlItemType.olMailItem);
                var recipients = mailItem.Recipients;

                foreach (var email in emails)
                {
                    // The recipient is added before its type is set. An unknown EmailType throws
                    // here, and the catch below treats that like any other failure and retries.
                    Recipient recipient = recipients.Add(email.Address);

                    switch (email.Type)
                    {
                        case EmailType.To:
                            recipient.Type = (int)OlMailRecipientType.olTo;
                            break;
                        case EmailType.Cc:
                            recipient.Type = (int)OlMailRecipientType.olCC;
                            break;
                        case EmailType.Bcc:
                            recipient.Type = (int)OlMailRecipientType.olBCC;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // Resolves all added recipients against the address book before the content is
                // filled in.
                recipients.ResolveAll();

                mailItem.Subject = subject;

                switch (emailBodyFormat)
                {
                    // For plain text only Body is set, and the item keeps its default format.
                    case EmailBodyFormat.PlainText:
                        mailItem.Body = body;
                        break;
                    case EmailBodyFormat.Html:
                        // The format is switched to HTML before HTMLBody is assigned.
                        mailItem.BodyFormat = OlBodyFormat.olFormatHTML;
                        mailItem.HTMLBody = body;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("emailBodyFormat");
                }

                AddAttachments(mailItem, attachmentPaths);

                // Matching is case-insensitive: "n" sends, "y" saves to drafts, and "d" saves and
                // then opens the item window. Any other value leaves the item untouched.
                switch (draftOption.ToUpperInvariant())
                {
                    case "N": // Send
                        mailItem.Send();
                        break;
                    case "Y": // Draft
                        mailItem.Save();
                        break;
                    case "D": // Display (no save)
                        mailItem.Save();
                        mailItem.Display(Type.Missing);
                        break;
                }

                // Gargabe collect before exit
                GC.Collect();

                // Finished
            }
            catch
            {
                // sleep 100 millis and then do recursive call untill numberOfTries = 3
                if (numberOfTries < 3)
                {
                    // Waits 100 ms, then retries with the attempt number raised by one.
                    Thread.Sleep(100);
                    SaveOrSend(emails, subject, body, attachmentPaths, draftOption, emailBodyFormat, numberOfTries+1);
                }
                else
                {
                    // On the third failure the exception reaches CreateEmail, which may translate
                    // it.
                    throw;
                }
            }
        }

        /// <summary>
        /// A null list adds nothing. Each path is attached with the default attachment type,
        /// position and display name.
        /// </summary>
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
    }
}
