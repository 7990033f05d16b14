/*
 * Sends a batch of created emails, either one by one or queued into groups, and raises
 * notification and send events for subscribers. SendEmails resets the shared
 * _groupedEmailCollection, sends each non-grouped email right away and queues the rest. It then
 * calls SendGroupedEmails, which sends the queued groups and cleans them up. Delivery and error
 * log entries are written when the base configuration enables them. Failures are caught per email
 * or group and returned as RunGuid/error pairs, so callers can skip follow-up work for those runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.IXVONIX;
using B1Print.Model;

namespace B1Print.Control.DI
{
    public class DiCreatedEmailController
    {
        /// <summary>
        /// Holds the groups for the current SendEmails call only; it is filled by the loop in
        /// SendEmails and read by SendGroupedEmails.
        /// </summary>
        private GroupedEmailCollection _groupedEmailCollection;

        public delegate void NotificationDelegate(NotificationEventArgs e);

        /// <summary>
        /// Raised with a warning carrying Translation.Emailing before sending and with a Clear type
        /// after, only when there is at least one email.
        /// </summary>
        public event NotificationDelegate Notify;

        public delegate void EmailDelegate(EmailEventArgs e);

        /// <summary>
        /// Raised once per email or group whose send and delivery logging completed without an
        /// exception.
        /// </summary>
        public event EmailDelegate EmailSend;

        /// <summary>
        /// Returns an empty list without raising any event when createdEmails is empty;
        /// createdEmails itself must not be null because Any() is called on it. Errors are keyed by
        /// the RunGuid of the failing email or group.
        /// </summary>
        public List<KeyValuePair<string, ExecutionError>> SendEmails(List<CreatedEmail> createdEmails, string eventFormType, ExecutionSource executionSource, EventParameters eventParameters)
        {
            var executionErrors = new List<KeyValuePair<string, ExecutionError>>();
            // A new collection per call keeps groups from an earlier call from being sent again.
            _groupedEmailCollection = new GroupedEmailCollection();
            if (createdEmails.Any())
            {
                CreateNotification(Translation.Emailing, NotificationType.Warning);

                foreach (var createdEmail in createdEmails)
                {
                    try
                    {
                        var reportActionEmail = createdEmail.ReportAction.ReportActionEmail;

                        // Grouping needs the email's GroupEmails flag, more than one email in the
                        // batch and at least one recipient. For example, a batch of 3 emails with
                        // recipients is queued, while a batch of 1, or an email with no
                        // recipients, goes straight to the single-send path.
                        if (reportActionEmail.GroupEmails && createdEmails.Count > 1 && createdEmail.Emails.Count > 0)
                        {
                            _groupedEmailCollection.Add(createdEmail.Emails, createdEmail.Subject, createdEmail.Body,
                                                        createdEmail.Attachments,
                                                        createdEmail.AdditionalAttachments,
                                                        createdEmail.ReportAction,
                                                        reportActionEmail,
                                                        createdEmail.ExternalFormPrintingData,
                                                        createdEmail.RunGuid,
                                                        executionSource,
                                                        createdEmail.SmtpFromEmail,
                                                        createdEmail.BpCode);
                        }
                        else
                        {
                            // The returned address, not the email's own recipients, is what the
                            // delivery note names.
                            string overriddenEmailAddress = CreatedEmailControllerHelper.SendEmail(createdEmail, executionSource);

                            if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
                            {
                                PerformActionResult result = new PerformActionResult(string.Format(Translation.ToSubjectAttachments,
                                                                                                    overriddenEmailAddress,
                                                                                                    createdEmail.Subject,
                                                                                                    createdEmail.Attachments.Count));
                                // One delivery log entry per single email, for its own printing
                                // data.
                                DiDeliveryLogController.AddDeliveryLogEntry(eventFormType,
                                                                       createdEmail.ReportAction,
                                                                       result.Notes,
                                                                       createdEmail.ExternalFormPrintingData,
                                                                       eventParameters);
                            }
                            // Skipped if sending or logging threw, so the event counts only
                            // completed sends.
                            OnEmailSend(EmailSendType.SingleEmail);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The helper records the error in executionErrors and returns the message
                        // text. Catching here lets the loop go on with the remaining emails.
                        var exceptionMessage = CreatedEmailControllerHelper.AddExecutionError(ex, executionErrors, createdEmail);
                        if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                        {
                            // The message is shortened with a limit of 254 before it goes into the
                            // error log.
                            var shortenedExceptionMessage = Elderix.Utilities.StringHelper.ShortenString(exceptionMessage, 254);
                            DiErrorLogController.AddErrorLogEntry(eventFormType, createdEmail.ReportAction, shortenedExceptionMessage, createdEmail.ExternalFormPrintingData, eventParameters);
                        }
                    }
                }

                // Groups are sent only after every single email has been tried, and their failures
                // are appended to the same list.
                SendGroupedEmails(eventFormType, executionErrors, executionSource, eventParameters);

                CreateNotification(string.Empty, NotificationType.Clear);
            }
            return executionErrors;
        }

        /// <summary>
        /// Sends each queued group as one email and logs it once per form in the group. This is
        /// because a group combines the printing data of several created emails. A failure in one
        /// group is recorded and the loop continues with the next.
        /// </summary>
        private void SendGroupedEmails(string eventFormType, List<KeyValuePair<string, ExecutionError>> executionErrors, ExecutionSource executionSource, EventParameters eventParameters)
        {
            foreach (var grouped in _groupedEmailCollection)
            {
                try
                {
                    var overrideEmailAddress = CreatedEmailControllerHelper.SendGroupedEmail(grouped, executionSource);
                    if (_groupedEmailCollection.Any() && BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
                    {
                        var result = new PerformActionResult(string.Format(Translation.ToSubjectAttachments,
                                                                           overrideEmailAddress,
                                                                           grouped.Subject,
                                                                           grouped.Attachments.Count));
                        //Log for each form when grouped
                        foreach (var externalFormPrintingData in grouped.ExternalFormPrintingData)
                        {
                            // Every form in the group gets the same note, built from the group's
                            // address, subject and attachment count.
                            DiDeliveryLogController.AddDeliveryLogEntry(eventFormType,
                                                                        grouped.ReportAction,
                                                                        result.Notes,
                                                                        externalFormPrintingData,
                                                                        eventParameters);
                        }
                    }
                    OnEmailSend(EmailSendType.GroupedEmail);
                }
                catch (Exception ex)
                {
                    // Uses the first recipient for the error text, or a fixed placeholder when the
                    // group has none.
                    var toEmail = grouped.Emails.Count > 0 ? grouped.Emails[0].Address : "Unknown address";
                    var exceptionMessage = string.Format("Error sending grouped email: [{0}] ({1})",
                                                         toEmail,
                                                         ex.Message);
                    // Keyed by the group's RunGuid, so the batch helper skips SQL and marking for
                    // that run.
                    executionErrors.Add(new KeyValuePair<string, ExecutionError>(grouped.RunGuid, new ExecutionError(exceptionMessage, ex)));
                    if (BaseConfigurationController.GetBaseConfiguration().UseErrorLog)
                    {
                        //Log for each form when grouped
                        foreach (var externalFormPrintingData in grouped.ExternalFormPrintingData)
                        {
                            var shortenedExceptionMessage = Elderix.Utilities.StringHelper.ShortenString(exceptionMessage, 254);
                            DiErrorLogController.AddErrorLogEntry(eventFormType, grouped.ReportAction, shortenedExceptionMessage, externalFormPrintingData, eventParameters);
                        }
                    }
                }
            }

            // Runs after every group has been tried, whether or not its send failed.
            CreatedEmailControllerHelper.CleanupAfterGroupEmail(_groupedEmailCollection);
        }



        private void OnEmailSend(EmailSendType emailType)
        {
            // The null check stops a NullReferenceException when nobody has subscribed.
            if (EmailSend != null)
                EmailSend(new EmailEventArgs(emailType));
        }

        private void CreateNotification(string message, NotificationType type)
        {
            // The null check stops a NullReferenceException when nobody has subscribed.
            if (Notify != null)
                Notify(new NotificationEventArgs(message, type));
        }

    }
}
