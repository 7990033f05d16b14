/*
 * Builds one MailMessage from recipients, subject, body and attachments, and hands it to an
 * SmtpClient for the given host and port. SendEmail turns file paths into Attachment objects,
 * passes them to SendEmailEx and disposes them in a finally block, so the files are released even
 * when sending throws. SendEmailEx fills the recipient fields, adds the attachments, sets SSL and
 * optional credentials, and sends synchronously. The message and the client are both disposed when
 * it returns or throws.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Elderix.Utilities.Smtp
{
    /// <summary>
    /// Sends mail through an SMTP server.
    /// </summary>
    public static class SmtpEmailSender
    {
        /// <summary>
        /// Sends one mail to all the addresses (each in its To, Cc or Bcc field), with the files
        /// at the given paths attached.
        /// </summary>
        public static void SendEmail(IEnumerable<EmailElement> emails, string subject, string body, bool isHtml,
            IEnumerable<string> attachments, string sender, bool doSmtpAuthentication, bool doSsl, string host,
            int port, string domain, string userName, string password)
        {
            var fileAttachments = new List<Attachment>();
            try
            {
                if (attachments != null)
                {
                    foreach (var path in attachments)
                    {
                        // Each Attachment opens its file here. If a later path cannot be opened,
                        // the exception leaves the loop and the finally block disposes the
                        // attachments already created.
                        fileAttachments.Add(new Attachment(path));
                    }
                }

                SendEmailEx(emails, subject, body, fileAttachments, sender, doSmtpAuthentication, doSsl, host, port,
                            domain, userName, password, isHtml);
            }
            finally
            {
                // Releases the attached files, so callers can delete them afterwards.
                fileAttachments.ForEach(x => x.Dispose());
            }
        }

        /// <summary>
        /// Sends one mail with ready-made attachments (e.g. inline images referenced by cid: in
        /// an HTML body); they are released with the message, so their files can be deleted.
        /// </summary>
        public static void SendEmailEx(IEnumerable<EmailElement> emails, string subject, string body,
            IEnumerable<Attachment> eAttachments, string sender, bool doSmtpAuthentication, bool doSsl, string host,
            int port, string domain, string userName, string password, bool isHtml = true)
        {
            using (var message = new MailMessage())
            {
                message.From = new MailAddress(sender);
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = isHtml;

                foreach (var email in emails)
                {
                    // Null, empty or whitespace addresses are dropped before the switch, so they
                    // never reach the default branch.
                    if (string.IsNullOrWhiteSpace(email.Address))
                    {
                        continue;
                    }

                    switch (email.Type)
                    {
                        case EmailType.To:
                            // The address is trimmed so surrounding spaces do not break parsing;
                            // an address the collection cannot parse throws, and nothing is sent.
                            message.To.Add(email.Address.Trim());
                            break;
                        case EmailType.Cc:
                            message.CC.Add(email.Address.Trim());
                            break;
                        case EmailType.Bcc:
                            message.Bcc.Add(email.Address.Trim());
                            break;
                        default:
                            // An EmailType value other than To, Cc or Bcc throws before any mail
                            // is sent.
                            throw new Exceptions.MissingCaseInSwitchStatementException(email.Type);
                    }
                }

                if (eAttachments != null)
                {
                    foreach (var attachment in eAttachments)
                    {
                        message.Attachments.Add(attachment);
                    }
                }

                using (var client = new SmtpClient(host, port))
                {
                    client.EnableSsl = doSsl;
                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    // Without authentication the client's own credential settings are left
                    // unchanged.
                    if (doSmtpAuthentication)
                    {
                        client.UseDefaultCredentials = false;
                        // A null or empty domain gives a credential of user name and password
                        // only; otherwise the domain is added.
                        client.Credentials = string.IsNullOrEmpty(domain)
                                                 ? new NetworkCredential(userName, password)
                                                 : new NetworkCredential(userName, password, domain);
                    }

                    // Send blocks until the server has taken the message and throws if delivery
                    // fails; the exception is left to the caller.
                    client.Send(message);
                }
            }
        }
    }
}
