/*
 * Runs stored schedules through ServerComponentExecutor.Execute and checks what it reports and
 * produces. StoreSchedule writes a schedule row straight into the schedules table, keyed by a
 * configuration ID that the executor model then names. Execute reports through the success and
 * error callbacks it is given, or, in the mail test, by throwing. Each test uses its own DocEntry
 * and configuration ID, so the rows the tests insert don't clash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using B1Dashboard.Control;
using B1Dashboard.Model;
using MailServer;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The schedule runner's call: ServerComponentExecutor.Execute runs one stored dashboard schedule.</summary>
    public class ScheduledRunTests : HostTest
    {
        public ScheduledRunTests(HostFixture host) : base(host)
        {
        }

        /// <summary>
        /// Builds the INSERT by concatenation, so folder and recipients go into the SQL as written.
        /// The dashboards field is the sales key followed by a semicolon, the action is stored as
        /// its integer value, and DocNum repeats DocEntry.
        /// </summary>
        private static void StoreSchedule(int docEntry, string confId, bool active, string folder, ScheduleAction action = ScheduleAction.Save, string recipients = "")
        {
            Query("INSERT INTO [@GARRINEX_SCHEDULES] (DocEntry, DocNum, U_BOY_NAME, U_BOY_DASHBOARDS, U_BOY_CONFID, U_BOY_ACTIVE, U_BOY_ACTION, U_BOY_TYPE, U_BOY_FOLDER, U_BOY_RECIPIENTS, U_BOY_SUBJECT, U_BOY_BODY) VALUES (" +
                  docEntry + ", " + docEntry + ", 'Nightly export', '" + Shared.Control.DashboardDatabaseController.SalesDashboardKey + ";', '" + confId + "', '" + (active ? "Y" : "N") + "', " + (int)action + ", 1, '" + folder +
                  "', '" + recipients + "', 'Sales this week', 'Good morning')");
        }

        [Fact]
        public void A_save_schedule_writes_its_dashboards_as_images_to_its_folder()
        {
            // A fresh folder under the temp path, named with a GUID, so it cannot already exist.
            var folder = Path.Combine(Path.GetTempPath(), "dash-" + System.Guid.NewGuid().ToString("N"));
            StoreSchedule(801, "CFG-SAVE", true, folder);
            var success = new List<string>();
            var errors = new List<string>();

            new ServerComponentExecutor().Execute(success.Add, errors.Add, new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-SAVE" });

            // The success callback receives one message naming the schedule.
            Assert.Equal(new[] { "Saved dashboard for: Nightly export" }, success);
            Assert.Empty(errors);
            // Each dashboard is saved as a PNG file named after the dashboard.
            Assert.True(new FileInfo(Path.Combine(folder, "Sales overview.png")).Length > 0);
        }

        [Fact]
        public void An_email_schedule_mails_its_dashboards_as_images_through_the_mail_server_given_and_a_refused_login_fails_the_run()
        {
            // Recipients are separated by semicolons here and come out comma-separated in the To
            // header checked below.
            StoreSchedule(803, "CFG-MAIL", true, "", ScheduleAction.Email, "boss@example.com;team@example.com");
            var success = new List<string>();
            using (var smtp = new SmtpMailServer())
            {
                // The test server accepts only this user name with this password.
                smtp.Accounts["dash"] = "secret";
                smtp.Start();
                var model = new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-MAIL", EmailFrom = "dash@example.com", EmailServer = smtp.Host, EmailPort = smtp.Port, EmailUserName = "dash", EmailPassword = "wrong" };

                // With the wrong password the SMTP exception leaves Execute uncaught, no success
                // message is reported, and nothing arrives at the server.
                Assert.Throws<SmtpException>(() => new ServerComponentExecutor().Execute(success.Add, null, model));
                Assert.Empty(success);
                Assert.Empty(smtp.ReceivedFiles);

                model.EmailPassword = "secret";
                new ServerComponentExecutor().Execute(success.Add, null, model);

                Assert.Equal(new[] { "Send dashboard email for: Nightly export" }, success);
                // The server keeps each received message as a file, and exactly one is expected.
                var mail = File.ReadAllText(smtp.ReceivedFiles.Single());
                Assert.Contains("Subject: Sales this week", mail);
                Assert.Contains("To: boss@example.com, team@example.com", mail);
                // The body shows the dashboard's image, attached inline under the id it refers to.
                var cid = Regex.Match(mail, "Good morning<br/><br/><h3>Sales overview</h3><img src=cid:([^>]+)>").Groups[1].Value;
                // Finds the MIME part whose content ID matches the image reference, ignoring
                // header case, and captures its base64 body after the blank line.
                var image = Regex.Match(mail, "content-ID: <" + Regex.Escape(cid) + ">\r\ncontent-type: image/png; name=\"Sales overview\"[\\s\\S]*?\r\n\r\n([A-Za-z0-9+/=\r\n]+)", RegexOptions.IgnoreCase);
                Assert.True(image.Success, mail.Substring(0, 1000));
                // The decoded data must start with the PNG signature bytes.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Convert.FromBase64String(image.Groups[1].Value).Take(4));
            }
        }

        [Fact]
        public void An_unknown_schedule_is_reported_and_an_inactive_one_does_nothing()
        {
            var folder = Path.Combine(Path.GetTempPath(), "dash-" + System.Guid.NewGuid().ToString("N"));
            StoreSchedule(802, "CFG-OFF", false, folder);
            var success = new List<string>();
            var errors = new List<string>();

            // An unknown ID is reported through the error callback with the ID in the text.
            new ServerComponentExecutor().Execute(success.Add, errors.Add, new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-GONE" });
            new ServerComponentExecutor().Execute(success.Add, errors.Add, new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-OFF" });

            Assert.Equal(new[] { "Could not find a schedule with the id: CFG-GONE in the company. Did you remove the schedule manually or without the addon running?" }, errors);
            Assert.Empty(success);
            // The inactive schedule produces no message of either kind and never creates its
            // folder.
            Assert.False(Directory.Exists(folder));
        }
    }
}
