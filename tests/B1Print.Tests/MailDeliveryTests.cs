/*
 * Each test starts an SMTP server and a mail web service server, both with fixed accounts, and
 * each server writes what it receives to files. Send wraps the exported attachment in CreatedEmail
 * objects and hands them to UiCreatedEmailController, the same way a report run from a window
 * does. The assertions then read the received files or the reported error descriptions. The
 * constructor switches the delivery log off through the base configuration table, and Dispose
 * switches it back on and stops both servers. StandInHost binds the shared HostFixture to every
 * class in the collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using B1Print.Control;
using B1Print.Control.UI;
using B1Print.Model;
using Elderix.Utilities;
using ExchangeServer;
using MailServer;
using Microsoft.Exchange.WebServices.Data;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>The one started host, shared by every test class of the project.</summary>
    [CollectionDefinition("StandInHost")]
    public class StandInHost : ICollectionFixture<HostFixture>
    {
    }

    /// <summary>
    /// E-mail of a report action through SMTP and through the mail server's web service, against the
    /// stand-ins in stubs/MailServer and stubs/ExchangeServer, which keep what they receive as files.
    /// </summary>
    [Collection("StandInHost")]
    public class MailDeliveryTests : System.IDisposable
    {
        private readonly HostFixture _host;
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets fresh servers, started in
        /// the constructor and disposed in Dispose.
        /// </summary>
        private readonly SmtpMailServer _smtp = new SmtpMailServer();
        private readonly EwsServer _exchange = new EwsServer();
        private const string PdfContent = "%PDF-1.4 invoice one";

        public MailDeliveryTests(HostFixture host)
        {
            _host = host;
            // Accounts maps a user name to its password: Smtp("secret") logs in and Smtp("wrong")
            // is refused.
            _smtp.Accounts["printer"] = "secret";
            _smtp.Start();
            _exchange.Accounts["printer"] = "secret";
            // The second mailbox is used only for the personal-credentials test, which checks that
            // mail goes out through it and not through the configured account.
            _exchange.Accounts["anna"] = "annas";
            _exchange.Start();
            // Both lists are cleared so that assertions using Single see only the messages of the
            // current test.
            Application.Current.MessageBoxTexts.Clear();
            Application.Current.StatusBarTexts.Clear();
            // The delivery log reads the document's keys from its window; these mails have none.
            DeliveryLog("N");
        }

        /// <summary>
        /// Writes the flag directly into the base configuration table, and then calls Refresh so
        /// that the controller uses the new value.
        /// </summary>
        private static void DeliveryLog(string use)
        {
            BaseConfigurationController.GetBaseConfiguration();
            // The argument is joined straight into the SQL; only "N" and "Y" are ever passed here.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_BASECONFIG] SET U_BOY_USE_DEL_LOG = '" + use + "'");
            BaseConfigurationController.Refresh();
        }

        public void Dispose()
        {
            // The flag is set back so that other classes sharing the host see the delivery log
            // switched on.
            DeliveryLog("Y");
            _smtp.Dispose();
            _exchange.Dispose();
        }

        private SmtpConfiguration Smtp(string password)
        {
            // Only the password changes between calls; host and port come from the running server,
            // so the configuration always points at it.
            return new SmtpConfiguration("S1", "Office", "print@x.example", true, false, _smtp.Host, string.Empty, _smtp.Port, "printer", password);
        }

        private ExchangeConfiguration Exchange()
        {
            // Always uses the printer account, so the personal test can tell from the mailbox that
            // its own login was used instead.
            return new ExchangeConfiguration("E1", "Office", _exchange.Url, ExchangeVersion.Exchange2010_SP2, "printer", "secret");
        }

        /// <summary>An e-mail action as the report action window stores it, delivered from a window.</summary>
        private static ReportAction EmailAction(EmailDeliveryMethod method, SmtpConfiguration smtp, ExchangeConfiguration exchange, bool draft, bool personal)
        {
            // The arguments are positional: draft is the fourth flag from the end and personal the
            // last one, and the remaining options stay off.
            var email = new ReportActionEmail("RA1", "Invoice", "Please find the invoice attached", EmailBodyFormat.PlainText, ReportExportType.Pdf, "Invoice", string.Empty,
                false, GroupType.DocLevel, method, "N", new List<ReportActionEmailRecipient>(), smtp, EmailDeliveryMethod.Undefined, false, null, exchange, null,
                draft, false, false, string.Empty, false, false, personal);
            return new ReportAction("RA1", "E-mail invoice", ReportActionType.EmailReport, string.Empty, false, email);
        }

        /// <summary>
        /// Hands the created e-mails, each with the report exported into its own folder, to the
        /// controller the report run sends them with (it deletes the sent files); returns the errors it reports.
        /// </summary>
        private List<string> Send(ReportAction action, params string[] subjects)
        {
            // Each call uses its own GUID-named folder, so the files of one call, which the
            // controller deletes after sending, never clash with those of another.
            var folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var attachment = Path.Combine(folder, "Invoice 1.pdf");
            File.WriteAllText(attachment, PdfContent);
            var form = new B1Form("A/R Invoice", "133", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            var configuration = new ReportConfiguration(1, null, "Invoices", new List<ReportConfigurationLine>(), true, true, false);
            // One CreatedEmail per subject; all of them share the attachment and folder, and each
            // gets a new GUID.
            var mails = subjects.Select(subject => new CreatedEmail(new List<EmailElement> { new EmailElement(EmailType.To, "customer@x.example") }, subject, "Please find the invoice attached",
                new List<string> { attachment }, new List<string>(), action, folder, null, System.Guid.NewGuid().ToString(), "print@x.example", "C20000")).ToList();
            // SendEmails returns one entry per error; only each entry's description is kept, so an
            // empty list means everything was sent.
            return new UiCreatedEmailController().SendEmails(mails, form, ExecutionSource.Window, new EventParameters(configuration, null)).Select(e => e.Value.Description).ToList();
        }

        [Fact]
        public void An_smtp_email_action_delivers_the_mail_with_its_attachment()
        {
            var errors = Send(EmailAction(EmailDeliveryMethod.Smtp, Smtp("secret"), null, false, false), "Invoice 1");

            Assert.Empty(errors);
            // Single also checks that exactly one mail arrived.
            var mail = File.ReadAllText(_smtp.ReceivedFiles.Single());
            Assert.Contains("To: customer@x.example", mail);
            Assert.Contains("Subject: Invoice 1", mail);
            Assert.Contains("attachment; filename=\"Invoice 1.pdf\"", mail);
            // The 20 ASCII bytes of the content encode to 28 Base64 characters, which the MIME
            // body has to contain.
            Assert.Contains(System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(PdfContent)), mail);
        }

        /// <summary>A previewed e-mail whose sending the server refuses tells the user so when its preview window sends it.</summary>
        [Fact]
        public void A_previewed_email_that_cannot_be_sent_is_reported()
        {
            // Differs from EmailAction in the wrong password and in the second-to-last flag set to
            // true, which makes Send open a preview window instead of sending straight away.
            var email = new ReportActionEmail("RA1", "Invoice", "Please find the invoice attached", EmailBodyFormat.PlainText, ReportExportType.Pdf, "Invoice", string.Empty,
                false, GroupType.DocLevel, EmailDeliveryMethod.Smtp, "N", new List<ReportActionEmailRecipient>(), Smtp("wrong"), EmailDeliveryMethod.Undefined, false, null, null, null,
                false, false, false, string.Empty, false, true, false);
            Send(new ReportAction("RA1", "E-mail invoice", ReportActionType.EmailReport, string.Empty, false, email), "Invoice 1");

            // The newest preview window is the one this Send just opened.
            var preview = B1Form.GetFormsOfType(View.EmailPreviewForm.FormType).Last();
            using (var client = new ModuleEvents(_host.Module))
            {
                // The preview's send button is pressed through ModuleEvents so that the module
                // handles it.
                client.Do("press " + preview.UniqueID + " BOY_B1");
            }

            // Nothing arrives because the login is refused; 535 is the SMTP reply for failed
            // authentication.
            Assert.Empty(_smtp.ReceivedFiles);
            Assert.Contains("535", Application.Current.MessageBoxTexts.Single());
        }

        [Fact]
        public void The_smtp_test_window_sends_a_test_mail_and_reports_a_refused_login()
        {
            // Two passes: the correct password delivers one test mail, and the wrong one shows one
            // message box, so both assertions use Single.
            foreach (var password in new[] { "secret", "wrong" })
            {
                View.TestSmtpForm.OpenForm(Smtp(password));
                var form = B1Form.GetFormsOfType(View.TestSmtpForm.FormType).Last();
                // BOY_U1 holds the address typed in the window; BOY_B1 is its OK button.
                form.UserDatasources["BOY_U1"].ValueAsString = "admin@x.example";
                var ok = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = View.TestSmtpForm.FormType, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = false };
                // The OK event goes straight to the module, so this test does not need
                // ModuleEvents.
                _host.Module.EventItem(new B1ItemEvent(ok, true), form);
            }

            Assert.Contains("Subject: Test SMTP email", File.ReadAllText(_smtp.ReceivedFiles.Single()));
            Assert.Contains("535", Application.Current.MessageBoxTexts.Single());
        }

        [Fact]
        public void An_exchange_email_action_sends_the_mail_or_saves_it_as_a_draft()
        {
            // The draft flag decides the folder: without it the mail ends up in the printer
            // mailbox's sentitems, with it in drafts.
            var sent = Send(EmailAction(EmailDeliveryMethod.Exchange, null, Exchange(), false, false), "Invoice 1");
            var draft = Send(EmailAction(EmailDeliveryMethod.Exchange, null, Exchange(), true, false), "Invoice 2");

            Assert.Empty(sent.Concat(draft));
            var sentItem = File.ReadAllText(_exchange.Items("printer", "sentitems").Single());
            Assert.Contains("Invoice 1", sentItem);
            Assert.Contains("customer@x.example", sentItem);
            // The attachment name shows up as an element in the stored web service item.
            Assert.Contains("<t:Name>Invoice 1.pdf</t:Name>", sentItem);
            Assert.Contains("Invoice 2", File.ReadAllText(_exchange.Items("printer", "drafts").Single()));
        }

        [Fact]
        public void A_personal_exchange_login_is_used_and_a_refused_one_is_reported()
        {
            // The personal credentials are matched on the current Windows user and the current
            // client user, so using them here makes the lookup find the record.
            var windowsUser = WindowsIdentity.GetCurrent().Name;
            var clientUser = SBO.Enviroment.UserInformation.CurrentUser.Username;
            var action = EmailAction(EmailDeliveryMethod.Exchange, null, Exchange(), false, true);

            // Both calls use code P1, so the second call replaces the first record's password with
            // a wrong one.
            PersonalExchangeCredentialsController.AddOrUpdatePersonalExchangeCredentials(new PersonalExchangeCredentials("P1", "P1", windowsUser, clientUser, "anna", "annas", "E1"));
            var accepted = Send(action, "Invoice 1");
            PersonalExchangeCredentialsController.AddOrUpdatePersonalExchangeCredentials(new PersonalExchangeCredentials("P1", "P1", windowsUser, clientUser, "anna", "wrong", "E1"));
            var refused = Send(action, "Invoice 2");

            Assert.Empty(accepted);
            // The accepted mail sits in anna's sent items only, which shows that the personal
            // login took the place of the configured printer account.
            Assert.Single(_exchange.Items("anna", "sentitems"));
            Assert.Empty(_exchange.Items("printer", "sentitems"));
            Assert.Contains("Could not send email", refused.Single());
            // 401 is the HTTP status for a refused login, and the error description passes it on.
            Assert.Contains("401", refused.Single());
        }
    }
}
