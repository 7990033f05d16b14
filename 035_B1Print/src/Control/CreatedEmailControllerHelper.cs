/*
 * Sends the emails built for report actions. Attachment lists are reduced to unique entries, and
 * the recipients may be redirected to one forced address. The message then goes out through
 * Outlook, SMTP or Exchange, depending on whether the run comes from a window or the scheduler.
 * For a single email, the folders and files of its attachments are recorded before sending, and a
 * finally block deletes them even when sending fails; grouped emails are sent without that step,
 * and CleanupAfterGroupEmail deletes the attachment folders of a whole collection. Both send
 * methods return a summary of the recipients, and AddExecutionError turns a failure into a message
 * stored under the run's id.
 */
namespace B1Print.Control
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    using B1Print.Model;

    using Elderix.Utilities;
    using Elderix.Utilities.Smtp;

    using CrystalDecisions.Shared;

    /// <summary>
    /// The B 1 print email sender.
    /// </summary>
    public static class CreatedEmailControllerHelper
    {
        /// <summary>
        ///     The remove duplicate additional attachments.
        /// </summary>
        /// <param name="additionalAttachments"> The additional attachments. </param>
        private static IEnumerable<string> RemoveDuplicateAdditionalAttachments(IEnumerable<string> additionalAttachments)
        {
            var result = new List<string>();

            // Where is evaluated lazily during the loop, so each item is checked against the
            // entries kept so far. The first of equal paths wins and order is kept, e.g. a, b, a
            // gives a, b; comparison is exact and case-sensitive.
            foreach (var additionalAttachment in additionalAttachments.Where(additionalAttachment => !result.Contains(additionalAttachment)))
            {
                result.Add(additionalAttachment);
            }

            return result;
        }

        /// <summary>
        ///     The remove duplicate attachments.
        /// </summary>
        /// <param name="attachments"> The attachments.</param>
        private static IEnumerable<string> RemoveDuplicateAttachments(IEnumerable<string> attachments)
        {
            var uniqueAttachments = new List<string>();
            var possibleDuplicateAttachmentKeys = new List<byte[]>();
            var possibleDuplicateAttachmentFileNames = new List<string>();

            foreach (var attachment in attachments)
            {
                var hash = GetHash(attachment);

                // An attachment is dropped only when two things hold: its content hash equals that
                // of some file already kept, and its file name without folder equals some name
                // already kept. The two matches need not come from the same earlier file. So r.pdf
                // in two folders with the same bytes is sent once, while the same bytes under
                // different names are both sent.
                if (!possibleDuplicateAttachmentKeys.Any(x => x.SequenceEqual(hash)) || !possibleDuplicateAttachmentFileNames.Contains(Path.GetFileName(attachment)))
                {
                    uniqueAttachments.Add(attachment);
                    possibleDuplicateAttachmentKeys.Add(hash);
                    possibleDuplicateAttachmentFileNames.Add(Path.GetFileName(attachment));
                }
            }

            return uniqueAttachments;
        }

        /// <summary>
        /// The get hash.
        /// </summary>
        /// <param name="attachment"> The attachment. </param>
        private static byte[] GetHash(string attachment)
        {
            // MD5 over the file's bytes serves only to compare contents; the file must exist and
            // be readable or File.OpenRead throws.
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(attachment))
                {
                    return md5.ComputeHash(stream);
                }
            }
        }

        /// <summary>
        /// The send email.
        /// </summary>
        /// <param name="executionSource"> The execution Source.</param>
        /// <param name="reportActionEmail"> The report action email. </param>
        /// <param name="attachments"> The attachments. </param>
        /// <param name="additionalAttachmentsList"> The additional attachments list. </param>
        /// <param name="emails"> The emails. </param>
        /// <param name="subject"> The subject. </param>
        /// <param name="body"> The body. </param>
        /// <param name="fromEmail"> The smtp from email. </param>
        /// <param name="foldersAndFilesToDelete"> Folders and files that will be deleted at end of send. </param>
        /// <exception cref="ArgumentOutOfRangeException"> Errors such as this one. </exception>
        private static void SendEmail(
            ExecutionSource executionSource,
            ReportActionEmail reportActionEmail,
            IEnumerable<string> attachments,
            IEnumerable<string> additionalAttachmentsList,
            List<EmailElement> emails,
            string subject,
            string body,
            string fromEmail,
            Dictionary<string, List<string>> foldersAndFilesToDelete)
        {
            // Additional attachments are appended after the regular ones, so their order in the
            // email follows that of the two lists.
            var allAttachments = new List<string>(attachments);
            allAttachments.AddRange(additionalAttachmentsList);

            // With forced email enabled, every recipient is replaced by one To address, and the
            // original recipients are prefixed to the body, separated by <br/> for HTML bodies and
            // by line breaks otherwise. Because emails is the caller's list, it is cleared in
            // place, so the summaries returned by the callers show the forced address.
            if (BaseConfigurationController.GetBaseConfiguration().ForceEmailEnabled)
            {
                var emailText = new StringBuilder();
                foreach (var emailElement in emails)
                {
                    if (reportActionEmail.BodyFormat == EmailBodyFormat.Html)
                    {
                        emailText.AppendLine(emailElement + "<br/>");
                    }
                    else
                    {
                        emailText.AppendLine(emailElement.ToString());
                    }
                }

                body = "Original emails: " + emailText + body;

                emails.Clear();
                emails.Add(new EmailElement(EmailType.To, BaseConfigurationController.GetBaseConfiguration().ForceEmail));
            }

            // A window run uses the interactive delivery method, which may be Outlook, SMTP or
            // Exchange; a scheduler run uses the server delivery method, which has no Outlook
            // case. Any other value throws ArgumentOutOfRangeException before anything is sent.
            switch (executionSource)
            {
                default:
                    throw new ArgumentOutOfRangeException("executionSource");

                case ExecutionSource.Window:

                    switch (reportActionEmail.DeliveryMethod)
                    {
                        default:
                            throw new ArgumentOutOfRangeException();

                        case EmailDeliveryMethod.Outlook:
                            if (BaseConfigurationController.GetBaseConfiguration().OutlookSendUsingNewApi)
                            {
                                Functions.Outlook2013EmailSender.CreateEmail(emails, subject, body, allAttachments, reportActionEmail.OutlookDraftOption, reportActionEmail.BodyFormat);
                            }
                            else
                            {
                                Functions.OutlookEmailSender.CreateEmail(emails, subject, body, allAttachments, reportActionEmail.OutlookDraftOption, reportActionEmail.BodyFormat);
                            }
                            break;

                        case EmailDeliveryMethod.Smtp:
                            // The HTML flag is true for every body format other than plain text,
                            // and the sender address is the fromEmail argument.
                            SmtpEmailSender.SendEmail(
                                emails,
                                subject,
                                body,
                                reportActionEmail.BodyFormat != EmailBodyFormat.PlainText,
                                allAttachments,
                                fromEmail,
                                reportActionEmail.SmtpConfiguration.UseAuthentication,
                                reportActionEmail.SmtpConfiguration.UseSsl,
                                reportActionEmail.SmtpConfiguration.Server,
                                reportActionEmail.SmtpConfiguration.Port,
                                reportActionEmail.SmtpConfiguration.Domain,
                                reportActionEmail.SmtpConfiguration.Username,
                                reportActionEmail.SmtpConfiguration.Password);

                            break;
                        case EmailDeliveryMethod.Exchange:
                            ExchangeController.SendEmail(
                                reportActionEmail.ExchangeConfiguration,
                                emails, 
                                subject, 
                                body, 
                                allAttachments,
                                reportActionEmail.ExchangeDraft, 
                                reportActionEmail.BodyFormat,
                                reportActionEmail.UsePersonalExchange,
                                foldersAndFilesToDelete);
                            break;
                    }

                    break;
                case ExecutionSource.Scheduler:
                    switch (reportActionEmail.DeliveryMethodServer)
                    {
                        default:
                            throw new ArgumentOutOfRangeException("DeliveryMethodServer", "No Server Delivery Method defined on Report Action Email");

                        case EmailDeliveryMethod.Smtp:
                            // For the scheduler the sender is the server SMTP configuration's
                            // FromEmail, and the fromEmail argument is not used.
                            SmtpEmailSender.SendEmail(
                                emails,
                                subject,
                                body,
                                reportActionEmail.BodyFormat != EmailBodyFormat.PlainText,
                                allAttachments,
                                reportActionEmail.SmtpConfigurationServer.FromEmail,
                                reportActionEmail.SmtpConfigurationServer.UseAuthentication,
                                reportActionEmail.SmtpConfigurationServer.UseSsl,
                                reportActionEmail.SmtpConfigurationServer.Server,
                                reportActionEmail.SmtpConfigurationServer.Port,
                                reportActionEmail.SmtpConfigurationServer.Domain,
                                reportActionEmail.SmtpConfigurationServer.Username,
                                reportActionEmail.SmtpConfigurationServer.Password);

                            break;

                        case EmailDeliveryMethod.Exchange:
                            // Personal Exchange is always off for scheduler runs, and the server
                            // Exchange configuration and draft option are used.
                            ExchangeController.SendEmail(
                                reportActionEmail.ExchangeConfigurationServer,
                                emails, 
                                subject, 
                                body,
                                allAttachments, 
                                reportActionEmail.ExchangeDraftServer,
                                reportActionEmail.BodyFormat,
                                false,
                                foldersAndFilesToDelete);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// The add execution error.
        /// </summary>
        /// <param name="e"> The e. </param>
        /// <param name="executionErrors"> The execution errors. </param>
        /// <param name="createdEmail"> The created email. </param>
        internal static string AddExecutionError(Exception e, List<KeyValuePair<string, ExecutionError>> executionErrors, CreatedEmail createdEmail)
        {
            var receiver = createdEmail.Subject;

            EmailElement mail = createdEmail.Emails.FirstOrDefault();
            if (mail != null)
            {
                receiver = mail.Address;
            }

            string value;

            if (createdEmail.ExternalFormPrintingData != null
                && !string.IsNullOrEmpty(createdEmail.ExternalFormPrintingData.BpCardCode))
            {
                value = string.Format("Error performing action: [{0}] Could not send email: [{1} - {2}] ({3})", createdEmail.ReportAction, createdEmail.ExternalFormPrintingData.BpCardCode, receiver, e.Message);

                executionErrors.Add(
                    new KeyValuePair<string, ExecutionError>(
                        createdEmail.RunGuid, 
                        new ExecutionError(value, e)));
            }
            else
            {
                value = string.Format("Error performing action: [{0}] Could not send email: [{1}] ({2})", createdEmail.ReportAction, receiver, e.Message);
                executionErrors.Add(
                    new KeyValuePair<string, ExecutionError>(
                        createdEmail.RunGuid, 
                        new ExecutionError(value, e)));
            }
            return value;
        }

        /// <summary>
        /// The send email.
        /// </summary>
        /// <param name="createdEmail"> The email. </param>
        /// <param name="executionSource"> The execution Source.</param>
        internal static string SendEmail(CreatedEmail createdEmail, ExecutionSource executionSource)
        {
            // The paths are recorded from the full attachment list before the try, so files
            // removed as duplicates are deleted as well, and cleanup runs even when deduplication
            // or sending throws. Additional attachments are not recorded and stay on disk.
            var foldersAndFilesToDelete = GatherInfomationAboutFoldersAndFilesToDelete(createdEmail.Attachments);
         
            try
            {
                var uniqueAttachments = RemoveDuplicateAttachments(createdEmail.Attachments);

                SendEmail(
                    executionSource,
                    createdEmail.ReportAction.ReportActionEmail,
                    uniqueAttachments,
                    createdEmail.AdditionalAttachments,
                    createdEmail.Emails,
                    createdEmail.Subject,
                    createdEmail.Body,
                    createdEmail.SmtpFromEmail,
                    foldersAndFilesToDelete);
            }
            finally
            {
                CleanUpTemporaryFiles(foldersAndFilesToDelete);
            }

         

            return createdEmail.Emails.Aggregate(
                string.Empty,
                (current, emailElement) =>
                current + string.Format("[{0} ({1})] ", emailElement.Address, emailElement.Type));
        }

        internal static void CleanUpTemporaryFiles(Dictionary<string, List<string>> foldersAndFilesToDelete)
        {
            foreach (var folderAndFilesToDelete in foldersAndFilesToDelete)
            {
                foreach (var fileToDelete in folderAndFilesToDelete.Value)
                {
                    if (File.Exists(fileToDelete))
                    {
                        File.Delete(fileToDelete);
                    }
                }

                // Directory.Delete without the recursive flag removes the folder only when it is
                // empty once the recorded files are gone; a folder still holding other entries
                // makes it throw.
                if (Directory.Exists(folderAndFilesToDelete.Key))
                {
                    Directory.Delete(folderAndFilesToDelete.Key);
                }
            }
        }

        internal static string SendGroupedEmail(GroupedEmail groupedEmail, ExecutionSource executionSource)
        {
            var emails = groupedEmail.Emails;

            var reportActionEmail = groupedEmail.ReportActionEmail;

            // Unlike the single send, both lists are deduplicated here, and nothing is deleted in
            // this method; the recorded folders and files are only handed to the sender.
            var uniqueAttachments = RemoveDuplicateAttachments(groupedEmail.Attachments);
            var uniqueAdditionalAttachments = RemoveDuplicateAdditionalAttachments(groupedEmail.AdditionalAttachments);

            var foldersAndFilesToDelete = GatherInfomationAboutFoldersAndFilesToDelete(groupedEmail.Attachments);

            SendEmail(
                executionSource,
                reportActionEmail,
                uniqueAttachments,
                uniqueAdditionalAttachments,
                emails,
                groupedEmail.Subject,
                groupedEmail.Body,
                groupedEmail.SmtpFromEmail,
                foldersAndFilesToDelete);

            return emails.Aggregate(string.Empty, (current, emailElement) => current + string.Format("[{0} ({1})] ", emailElement.Address, emailElement.Type));
        }

        private static Dictionary<string, List<string>> GatherInfomationAboutFoldersAndFilesToDelete(List<string> attachments)
        {
            var folderAndFilesToDelete = new Dictionary<string, List<string>>();

            foreach (var attachment in attachments)
            {
                var derectoryName = Path.GetDirectoryName(attachment);
                // Attachments are grouped by folder under ordinal, case-sensitive keys. E.g.
                // C:\t\a\r.pdf, C:\t\a\s.pdf and x.pdf give one entry C:\t\a holding the first
                // two. x.pdf has an empty folder name and a root path has none, so neither is
                // recorded and nothing outside a named folder is deleted.
                if (derectoryName != null && folderAndFilesToDelete.ContainsKey(derectoryName))
                {
                    folderAndFilesToDelete[derectoryName].Add(attachment);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(derectoryName))
                    {
                        folderAndFilesToDelete.Add(derectoryName, new List<string> { attachment });    
                    }
                }
            }

            return folderAndFilesToDelete;
        }

        internal static void CleanupAfterGroupEmail(IEnumerable<GroupedEmail> groupedEmailCollection)
        {
            // Any exception is swallowed, and the first one ends the loop, so the folders of later
            // grouped emails are left in place.
            try
            {
                foreach (var groupedEmail in groupedEmailCollection)
                {
                    // Where is evaluated lazily, so once a folder is deleted recursively, other
                    // attachments in it no longer exist and are skipped rather than deleting the
                    // folder twice.
                    var folders =
                        groupedEmail.Attachments.Where(File.Exists).Select(Path.GetDirectoryName).Where(folder => folder != null);

                    foreach (var folder in folders)
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
