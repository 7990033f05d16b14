/*
 * Sends the emails produced for a report run from a form, either one by one or merged into grouped
 * emails, optionally through a preview form. SendEmails resets the shared grouped collection and
 * sends or previews ungrouped emails at once. It collects the groupable ones and then hands the
 * collection to SendGroupedEmails. That collection is instance state, also read and trimmed by
 * SendGroupedMailAction and GroupedMailsCleanup, which the preview form receives as callbacks; a
 * new SendEmails call on the same instance replaces it. Attachment folders are deleted after
 * sending unless an email awaiting preview still uses them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elderix.Utilities;
using B1Print.Model;
using B1Print.View;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO;

namespace B1Print.Control.UI
{
    public class UiCreatedEmailController
    {
        public delegate void NotificationDelegate(NotificationEventArgs e);
        /// <summary>
        /// Raised with a Warning notice when emailing starts and a Clear notice when it ends. It
        /// may have no subscribers.
        /// </summary>
        public event NotificationDelegate Notify;

        /// <summary>
        /// Holds the emails waiting to be sent as groups. It is recreated on every SendEmails call
        /// and read later by the grouped send and cleanup callbacks.
        /// </summary>
        GroupedEmailCollection _groupedEmailCollection;

        /// <summary>
        /// Returns the collected errors, each paired with a string key (the run GUID for grouped
        /// emails). A failure for one email is recorded and the loop moves on. An empty input list
        /// sends nothing and raises no notification.
        /// </summary>
        public List<KeyValuePair<string, ExecutionError>> SendEmails(List<CreatedEmail> createdEmails, B1Form eventForm, ExecutionSource executionSource, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: UiSendEmails - Begin");

            var executionErrors = new List<KeyValuePair<string, ExecutionError>>();
			
            _groupedEmailCollection = new GroupedEmailCollection();

            if (createdEmails.Count > 0)
            {
                CreateNotification(LRF.Translation.Emailing, NotificationType.Warning);

                foreach (CreatedEmail createdEmail in createdEmails)
                {
                    try
                    {
                        ReportActionEmail reportActionEmail = createdEmail.ReportAction.ReportActionEmail;

                        // Grouping applies only when there is more than one created email and this
                        // one has recipients. With two emails whose action asks for grouping, both
                        // go to the collection; a single email is always sent on its own.
                        if (reportActionEmail.GroupEmails && createdEmails.Count > 1 && createdEmail.Emails.Count > 0)
                        {
                            _groupedEmailCollection.Add(createdEmail.Emails, createdEmail.Subject, createdEmail.Body, createdEmail.Attachments, createdEmail.AdditionalAttachments, createdEmail.ReportAction, reportActionEmail, createdEmail.ExternalFormPrintingData, createdEmail.RunGuid, executionSource, createdEmail.SmtpFromEmail, createdEmail.BpCode);
                        }
                        else
                        {
                            var model = new EmailPreviewModel(createdEmail, null);					
                            if (createdEmail.ReportAction.ReportActionEmail.PreviewEmail)		
                            {
                                // The preview form receives both the send callback and the cleanup
                                // callback. The form object itself is not used further here.
                                var emailPlugin = new EmailPreviewForm(((B1Form)eventForm).UniqueID, model, executionSource, eventParameters, SendmailAction, CreatedMailCleanUp);
                            }
                            else
                            {
                                SendmailAction(((B1Form)eventForm), executionSource, eventParameters, model);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error text is cut to 254 characters before it goes to the error log.
                        var error = CreatedEmailControllerHelper.AddExecutionError(ex, executionErrors, createdEmail);
                        if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                        {
                            UiErrorLogController.AddErrorLogEntry(createdEmail.ReportAction, StringHelper.ShortenString(error, 254), eventForm, eventParameters);
                        }
                    }
                }

                // Runs after the loop so that every groupable email is already in the collection
                // before any group is sent. Its errors are added to the same list.
                SendGroupedEmails(eventForm, executionErrors, executionSource, eventParameters);
                CreateNotification(string.Empty, NotificationType.Clear);
            }

            Log.WriteExtendedDefaultLogEntry("B1P&D: UiSendEmails - End");

            return executionErrors;
        }

        /// <summary>
        /// Sends one ungrouped email and, when the delivery log is enabled, records its recipients,
        /// subject and attachment count. A model holding only a grouped email does nothing here.
        /// </summary>
        private static void SendmailAction(B1Form eventForm, ExecutionSource executionSource, EventParameters eventParameters, EmailPreviewModel model)
        {
            if (model.CreatedEmail != null)
            {
                var sentToEmails = CreatedEmailControllerHelper.SendEmail(model.CreatedEmail, executionSource);

                if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
                {
                    var result = new PerformActionResult(string.Format(LRF.Translation.ToSubjectAttachments, sentToEmails, model.CreatedEmail.Subject, model.CreatedEmail.Attachments.Count));
                    UiDeliveryLogController.AddDeliveryLogEntry(model.CreatedEmail.ReportAction, result.Notes, eventForm, eventParameters);
                }
            }
        }

        private void SendGroupedEmails(B1Form eventForm, List<KeyValuePair<string, ExecutionError>> executionErrors, ExecutionSource executionSource, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: UiSendGroupedEmails - Begin");

            // Folders of attachments in preview emails must survive until the preview is finished.
            // Folders of emails sent directly are deleted at the end, unless a preview email also
            // uses them.
            var previewFoldersToLeave = new List<string>();
            var foldersToLeave = new List<string>();

            foreach (GroupedEmail groupedEmail in _groupedEmailCollection)
            {
                foreach (string attachment in groupedEmail.Attachments)
                {
                    // Only attachments that exist on disk are counted, so a missing file never
                    // causes its folder to be deleted.
                    if (File.Exists(attachment))
                    {
                        var folder = Path.GetDirectoryName(attachment);
                        if (groupedEmail.ReportActionEmail.PreviewEmail)
                        {
                            if (!previewFoldersToLeave.Contains(folder))
                                previewFoldersToLeave.Add(folder);
                        }
                        else
                        {
                            if (!foldersToLeave.Contains(folder))
                                foldersToLeave.Add(folder);
                        }
                    }      
                }

                try
                {
					var model = new EmailPreviewModel(null, groupedEmail);
                    if (groupedEmail.ReportAction.ReportActionEmail.PreviewEmail)
                    {
                        var emailPlugin = new EmailPreviewForm(((B1Form)eventForm).UniqueID, model, executionSource, eventParameters, SendGroupedMailAction, GroupedMailsCleanup);
                    }
                    else
                    {
                        SendGroupedMailAction(((B1Form)eventForm), executionSource, eventParameters, model);
                    }
                }
                catch (Exception ex)
                {
                    // The first recipient address names the failed group in the error text. With
                    // no recipients, a fixed placeholder is used.
                    var value = groupedEmail.Emails.Count > 0 ? groupedEmail.Emails[0].Address : "Unknown address";
                    var error = string.Format("Error sending grouped email: [{0}] ({1})", value, ex.Message);
                    executionErrors.Add(new KeyValuePair<string, ExecutionError>(groupedEmail.RunGuid, new ExecutionError(error, ex)));
                     if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                    {
                        UiErrorLogController.AddErrorLogEntry(groupedEmail.ReportAction, StringHelper.ShortenString(error, 254), eventForm, eventParameters);
                    }
                }
            }

            // For example, suppose folder A holds attachments of both a directly sent and a
            // previewed email, and folder B only of directly sent ones. Only B is deleted here.
            foreach (string folderToDelete in foldersToLeave)
            {
                if (!previewFoldersToLeave.Contains(folderToDelete) && Directory.Exists(folderToDelete))
                {
                    Directory.Delete(folderToDelete, true);
                }
            }

            Log.WriteExtendedDefaultLogEntry("B1P&D: UiSendGroupedEmails - End");
        }

        private void SendGroupedMailAction(B1Form eventForm, ExecutionSource executionSource, EventParameters eventParameters, EmailPreviewModel model)
        {
            if (model.GroupedEmail != null)
            {
                var sentToEmails = CreatedEmailControllerHelper.SendGroupedEmail(model.GroupedEmail, executionSource);

                // The log entry is written only while the shared collection still holds entries.
                if (_groupedEmailCollection.Count() > 0 && BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
                {
                    var result = new PerformActionResult(string.Format(LRF.Translation.ToSubjectAttachments, sentToEmails, model.GroupedEmail.Subject, model.GroupedEmail.Attachments.Count));
                    UiDeliveryLogController.AddDeliveryLogEntry(model.GroupedEmail.ReportAction, result.Notes, eventForm, eventParameters);
                }
            }
        }

        /// <summary>
        /// Deletes the whole directory of each attachment recursively. When several attachments
        /// share a folder, the Exists check skips it after the first delete.
        /// </summary>
        private void CreatedMailCleanUp(EmailPreviewModel model)
        {
            if (model.CreatedEmail != null)
            {
                foreach (var attachment in model.CreatedEmail.Attachments)
                {
                    var directoryPath = Path.GetDirectoryName(attachment);
                    if (directoryPath != null && Directory.Exists(directoryPath))
                    {
                        Directory.Delete(directoryPath, true);
                    }
                }
            }
        }

        /// <summary>
        /// Handles cleanup for a previewed grouped email. It works out which attachment folders of
        /// this email can be removed, then drops this email and all non-preview emails from the
        /// shared collection. Any folder still used by a remaining preview email is kept, and any
        /// exception during cleanup is ignored.
        /// </summary>
        private void GroupedMailsCleanup(EmailPreviewModel model)
        {
			try
			{
                if (model != null)
				{
					var foldersTodelete = model.GroupedEmail.Attachments.Where(File.Exists).Select(Path.GetDirectoryName).Where(folder => folder != null).ToList();
					var foldersNotToDelete = new List<string>();

					_groupedEmailCollection.RemoveByRunGuid(model.GroupedEmail.RunGuid);

					foreach (var groupedEmail in _groupedEmailCollection.Where(x => !x.ReportActionEmail.PreviewEmail))
					{
						_groupedEmailCollection.RemoveByRunGuid(groupedEmail.RunGuid);
					}

					// Emails left in the collection at this point are other previews still
					// pending, so their folders are protected.
					foreach (var groupedEmail in _groupedEmailCollection)
					{
						foreach (var folder in groupedEmail.Attachments.Where(File.Exists).Select(Path.GetDirectoryName).Where(folder => folder != null))
						{
							if (foldersTodelete.Contains(folder))
							{
								foldersNotToDelete.Add(folder);
							}
						}
					}

					foreach (var folder in foldersTodelete.Where(folder => !foldersNotToDelete.Contains(folder)))
					{
						Directory.Delete(folder, true);
					}
				}
			}
			catch 
			{
				
			}
        }

        private void CreateNotification(string message, NotificationType type)
        {
            // The null check makes raising the event with no subscribers a no-op.
            if (Notify != null)
            {
                Notify(new NotificationEventArgs(message, type));
            }
        }
    }
}
