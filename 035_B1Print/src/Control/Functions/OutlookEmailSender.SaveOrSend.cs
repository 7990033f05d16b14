/*
 * Builds and delivers one Outlook mail item through Outlook automation. A new Outlook application
 * is created and logged on to MAPI on every try, the item is filled and its attachments are added
 * by AddAttachments, and the draft option decides whether it is sent, saved, or saved and shown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using B1Print.Model;
using Microsoft.Office.Interop.Outlook;

namespace B1Print.Control.Functions
{
    public static partial class OutlookEmailSender
    {
        /// <summary>
        /// Creates the mail item with the ";"-joined To, Cc and Bcc addresses, then sends it ("N"),
        /// saves it as a draft ("Y") or saves and shows it ("D"); a failure is retried up to three
        /// tries, 100 ms apart, like the newer sender.
        /// </summary>
        private static void SaveOrSend(string to, string cc, string bcc, string subject, string body, IEnumerable<string> attachmentPaths,
                                       string draftOption, EmailBodyFormat emailBodyFormat, int numberOfTries)
        {
            try
            {
                _Application application = new ApplicationClass();
                application.GetNamespace("MAPI").Logon(string.Empty, string.Empty, false, true);

                var mailItem = (_MailItem)application.CreateItem(OlItemType.olMailItem);
                mailItem.To = to;
                mailItem.CC = cc;
                mailItem.BCC = bcc;
                mailItem.Subject = subject;

                // Any other body format throws inside the try, so it is retried like other
                // failures and rethrown after the last try.
                switch (emailBodyFormat)
                {
                    case EmailBodyFormat.PlainText:
                        mailItem.Body = body;
                        break;
                    case EmailBodyFormat.Html:
                        mailItem.BodyFormat = OlBodyFormat.olFormatHTML;
                        mailItem.HTMLBody = body;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("emailBodyFormat");
                }

                AddAttachments(mailItem, attachmentPaths);

                // An option other than N, Y or D, in any case, leaves the item unsent and unsaved;
                // a null option throws here and goes through the retries.
                switch (draftOption.ToUpperInvariant())
                {
                    case "N":
                        mailItem.Send();
                        break;
                    case "Y":
                        mailItem.Save();
                        break;
                    case "D":
                        mailItem.Save();
                        mailItem.Display(Type.Missing);
                        break;
                }
            }
            catch
            {
                // The count is passed on one higher each time: called with 1, tries 1, 2 and 3
                // run, and the failure of the third is rethrown to the caller.
                if (numberOfTries < 3)
                {
                    Thread.Sleep(100);
                    SaveOrSend(to, cc, bcc, subject, body, attachmentPaths, draftOption, emailBodyFormat, numberOfTries + 1);
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
