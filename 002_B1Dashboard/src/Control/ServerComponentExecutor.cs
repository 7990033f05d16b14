/*
 * Runs one scheduled dashboard export and reports the outcome through caller-supplied callbacks.
 * Execute finds the company schedule whose configuration id matches the model and silently skips
 * inactive schedules. It then either emails the exported dashboards or writes them into the
 * schedule's folder. The email path exports each dashboard into its own temporary folder and
 * attaches the files. It embeds PNGs in an HTML body by content id and sends the mail through
 * SMTP. A finally block then disposes the attachments and deletes those folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using B1Dashboard.Model;
using Elderix.Utilities;
using Elderix.Utilities.Smtp;
using SBO.DataAccess;
using Shared.Control;

namespace B1Dashboard.Control
{
    public class ServerComponentExecutor
    {
        /// <summary>
        /// The error callback is used only when no schedule matches. An inactive schedule returns
        /// without calling either callback. The success callback runs only after the export
        /// finished without throwing, because export exceptions propagate to the caller.
        /// </summary>
        public void Execute(Action<string> createSuccessEmail, Action<string> createErrorEmail, ServerComponentExecutorModel model)
        {
            // Every schedule is loaded and the first with a matching configuration id wins, so any
            // later duplicates are ignored.
            var schedule =
                DataLayerHelper.GetBestPossibleDataLayerInstance()
                    .ObjectGenerator<CompanySchedule>()
                    .FirstOrDefault(x => x.ConfigurationId == model.SchedulerConfigurationId);

            if (schedule == null)
            {
                createErrorEmail("Could not find a schedule with the id: " + model.SchedulerConfigurationId + " in the company. Did you remove the schedule manually or without the addon running?");
                return;
            }

            if (!schedule.Active)
                return;

            switch (schedule.Action)
            {
                case ScheduleAction.Email:
                    SendAsEmail(schedule, model);
                    createSuccessEmail("Send dashboard email for: " + schedule.Name);
                    break;
                case ScheduleAction.Save:
                    SaveToDisk(schedule);
                    createSuccessEmail("Saved dashboard for: " + schedule.Name);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SendAsEmail(CompanySchedule schedule, ServerComponentExecutorModel model)
        {
            // Codes are separated by ";" and empty segments are dropped, so "A;;B;" yields A and
            // B. An empty code list still sends an email containing only the body.
            var dashboardCodes = schedule.DashboardCodes.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var attachments = new List<Attachment>();
            // Folders are recorded as they are created so the finally block can remove them even
            // if a later export or the send fails.
            var tempFoldersToDelete = new List<string>();

            try
            {
                var exportController = new DashboardExportController();

                foreach (var dashboardCode in dashboardCodes)
                {
                    var dashboard = DashboardController.Instance.GetByCode(dashboardCode);

                    switch (schedule.Format)
                    {
                        case ScheduleFormat.Png:
                            {
                                // A separate folder per dashboard keeps two dashboards with the
                                // same title from writing to the same file.
                                var tempFolder = GetTempFolderForSave(tempFoldersToDelete);
                                string fileName = tempFolder + "\\" + MakeFileNameSafe(dashboard.Title) + ".png";

                                exportController.SaveDashboardAsImage(dashboardCode, fileName);

                                // PNGs are marked inline and given a fresh GUID content id; the
                                // body loop below uses this id to reference each image with cid:.
                                var attachment = new Attachment(fileName, new ContentType("image/png"))
                                {
                                    Name = dashboard.Title,
                                    ContentDisposition = { Inline = true },
                                    ContentId = Guid.NewGuid().ToString(),
                                };

                                attachments.Add(attachment);
                                break;
                            }
                        case ScheduleFormat.Pdf:
                            {
                                var tempFolder = GetTempFolderForSave(tempFoldersToDelete);
                                var fileName = tempFolder + "\\" + MakeFileNameSafe(dashboard.Title) + ".pdf";

                                exportController.SaveDashboardAsPdf(dashboardCode, fileName);

                                // PDFs stay non-inline, so the body loop skips them and they
                                // arrive as ordinary attachments named with a .pdf extension.
                                var attachment = new Attachment(fileName, new ContentType("application/pdf"))
                                {
                                    Name = dashboard.Title + ".pdf",
                                    ContentId = Guid.NewGuid().ToString(),
                                };

                                attachments.Add(attachment);
                                break;
                            }
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                var to = schedule.Recipients.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(x => new EmailElement(EmailType.To, x)).ToList();

                var body = schedule.Body + "<br/><br/>";
                foreach (var attachment in attachments)
                {
                    if (attachment.ContentDisposition.Inline)
                    {
                        body += $"<h3>{attachment.Name}</h3><img src=cid:{attachment.ContentId}><hr/><br/>";
                    }
                }

                // SMTP authentication is switched on only when a non-blank user name is
                // configured.
                SmtpEmailSender.SendEmailEx(to, schedule.Subject, body,
                    eAttachments: attachments,
                    sender: model.EmailFrom,
                    doSmtpAuthentication: !string.IsNullOrWhiteSpace(model.EmailUserName),
                    doSsl: model.EmailUseSsl,
                    host: model.EmailServer,
                    port: model.EmailPort,
                    domain: model.EmailDomain,
                    userName: model.EmailUserName,
                    password: model.EmailPassword);
            }
            finally
            {
                // Attachments are disposed before the folders are deleted, because their file
                // streams may still hold the exported files open.
                foreach (var attachment in attachments)
                {
                    attachment.Dispose();
                }

                foreach (var folder in tempFoldersToDelete)
                {
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, recursive: true);
                    }
                }
            }
        }

        private static string GetTempFolderForSave(List<string> tempFoldersToDelete)
        {
            // The random name has its extension stripped and is appended to the temp path to give
            // a fresh folder name.
            string tempFolder = Path.GetTempPath() + Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            tempFoldersToDelete.Add(tempFolder);
            Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }

        /// <summary>
        /// Unlike the email path, files go straight into the schedule's folder. Two dashboards
        /// whose titles clean up to the same text therefore get the same path.
        /// </summary>
        private void SaveToDisk(CompanySchedule schedule)
        {
            var dashboardCodes = schedule.DashboardCodes.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var exportController = new DashboardExportController();

            foreach (var dashboardCode in dashboardCodes)
            {
                var dashboard = DashboardController.Instance.GetByCode(dashboardCode);

                // The folder is checked on every iteration and created on first use when missing.
                if (!Directory.Exists(schedule.Folder))
                {
                    Directory.CreateDirectory(schedule.Folder);
                }

                switch (schedule.Format)
                {
                    case ScheduleFormat.Png:
                        {
                            string fileName = schedule.Folder + "\\" + MakeFileNameSafe(dashboard.Title) + ".png";

                            exportController.SaveDashboardAsImage(dashboardCode, fileName);
                            break;
                        }
                    case ScheduleFormat.Pdf:
                        {
                            var fileName = schedule.Folder + "\\" + MakeFileNameSafe(dashboard.Title) + ".pdf";

                            exportController.SaveDashboardAsPdf(dashboardCode, fileName);
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Replaces each character that is not allowed in a file name with an underscore, so
        /// "Sales/Q1" becomes "Sales_Q1".
        /// </summary>
        string MakeFileNameSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }
    }
}
