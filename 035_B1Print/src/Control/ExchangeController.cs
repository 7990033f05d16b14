/*
 * Sends or drafts an e-mail by posting a hand-built SOAP CreateItem request to the Exchange web
 * service URL of a configuration. SendEmail picks the login, either the configuration's own or the
 * one stored for the current Windows and client user, asks BuildCreateItemRequest for the XML,
 * posts it and reads the whole answer back. BuildCreateItemRequest writes the subject, body,
 * attachments and recipients in that order, and AppendRecipients adds one block per recipient
 * type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Principal;
using System.Text;
using B1Print.Model;
using Elderix.Utilities;
using SBO.Enviroment;
using ExchangeVersion = Microsoft.Exchange.WebServices.Data.ExchangeVersion;

namespace B1Print.Control
{
    /// <summary>
    /// Sends (or saves as a draft) an e-mail through an Exchange server's web service: one CreateItem
    /// request carrying the recipients, the body and the attachments, posted to the configured URL
    /// with the configured login (or the user's personal login).
    /// </summary>
    public static class ExchangeController
    {
        public static void SendEmail(ExchangeConfiguration exchangeConfiguration, IEnumerable<EmailElement> emails, string subject, string body,
                                     IEnumerable<string> attachmentPaths, bool draft, EmailBodyFormat emailBodyFormat, bool usePersonalExchange,
                                     Dictionary<string, List<string>> foldersAndFilesToDelete)
        {
            if (exchangeConfiguration == null)
            {
                throw new ArgumentNullException("exchangeConfiguration");
            }

            string username = exchangeConfiguration.Username;
            string password = exchangeConfiguration.Password;
            // The personal login is looked up by Windows account name, client user name and
            // configuration code; with no stored login the send stops before any request is made.
            if (usePersonalExchange)
            {
                var credentials = PersonalExchangeCredentialsController.GetExchangeConfigurationFromCode(
                    WindowsIdentity.GetCurrent().Name, UserInformation.CurrentUser.Username, exchangeConfiguration.Code);
                if (credentials == null)
                {
                    throw new InvalidOperationException(LRF.Translation.ExchangeCredentials + ": " + exchangeConfiguration.Name);
                }
                username = credentials.ExchangeUserName;
                password = credentials.ExchangePassword;
            }

            var request = (HttpWebRequest)WebRequest.Create(exchangeConfiguration.Url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Credentials = new NetworkCredential(username, password);
            // ContentLength is the UTF-8 byte count, not the character count: a subject "Grüße" is
            // 5 characters but 7 bytes.
            byte[] content = Encoding.UTF8.GetBytes(BuildCreateItemRequest(exchangeConfiguration.ExchangeVersion, emails, subject, body, attachmentPaths, draft, emailBodyFormat));
            request.ContentLength = content.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(content, 0, content.Length);
            }

            string answer;
            // GetResponse throws a WebException for error status codes such as 401, so a wrong
            // login never reaches the check below.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                answer = reader.ReadToEnd();
            }

            // The service answers 200 with a ResponseClass per item; anything but Success is an error.
            if (answer.IndexOf("ResponseClass=\"Success\"", StringComparison.Ordinal) < 0)
            {
                throw new InvalidOperationException("Exchange: " + answer);
            }
        }

        internal static string BuildCreateItemRequest(ExchangeVersion version, IEnumerable<EmailElement> emails, string subject, string body,
                                                      IEnumerable<string> attachmentPaths, bool draft, EmailBodyFormat emailBodyFormat)
        {
            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            xml.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\" xmlns:m=\"http://schemas.microsoft.com/exchange/services/2006/messages\">");
            // The enum name of the version, e.g. Exchange2010_SP1, is written as the
            // RequestServerVersion attribute.
            xml.Append("<soap:Header><t:RequestServerVersion Version=\"").Append(version).Append("\"/></soap:Header><soap:Body>");
            // A draft is only saved, into the drafts folder; otherwise the message is sent and a
            // copy is kept in sent items.
            xml.Append("<m:CreateItem MessageDisposition=\"").Append(draft ? "SaveOnly" : "SendAndSaveCopy").Append("\">");
            xml.Append("<m:SavedItemFolderId><t:DistinguishedFolderId Id=\"").Append(draft ? "drafts" : "sentitems").Append("\"/></m:SavedItemFolderId>");
            xml.Append("<m:Items><t:Message>");
            // SecurityElement.Escape replaces &, <, >, quotes and apostrophes with entities, so "A
            // & B" is sent as "A &amp; B"; null text becomes an empty element.
            xml.Append("<t:Subject>").Append(SecurityElement.Escape(subject ?? string.Empty)).Append("</t:Subject>");
            xml.Append("<t:Body BodyType=\"").Append(emailBodyFormat == EmailBodyFormat.Html ? "HTML" : "Text").Append("\">")
               .Append(SecurityElement.Escape(body ?? string.Empty)).Append("</t:Body>");

            // Null or empty paths are skipped; each remaining file is read whole and
            // base64-encoded into the request, so a missing file throws here before anything is
            // posted.
            var files = (attachmentPaths ?? Enumerable.Empty<string>()).Where(path => !string.IsNullOrEmpty(path)).ToList();
            if (files.Count > 0)
            {
                xml.Append("<t:Attachments>");
                foreach (var path in files)
                {
                    xml.Append("<t:FileAttachment><t:Name>").Append(SecurityElement.Escape(Path.GetFileName(path))).Append("</t:Name><t:Content>")
                       .Append(Convert.ToBase64String(File.ReadAllBytes(path))).Append("</t:Content></t:FileAttachment>");
                }
                xml.Append("</t:Attachments>");
            }

            // Recipients follow the attachments because the EWS message schema puts the item
            // elements (Subject, Body, Attachments) before the message elements (To, Cc, Bcc);
            // changing the order can make the server reject the request.
            AppendRecipients(xml, "ToRecipients", emails, EmailType.To);
            AppendRecipients(xml, "CcRecipients", emails, EmailType.Cc);
            AppendRecipients(xml, "BccRecipients", emails, EmailType.Bcc);
            xml.Append("</t:Message></m:Items></m:CreateItem></soap:Body></soap:Envelope>");
            return xml.ToString();
        }

        private static void AppendRecipients(StringBuilder xml, string element, IEnumerable<EmailElement> emails, EmailType type)
        {
            // A null list, or no address of this type, writes no element at all rather than an
            // empty one.
            var addresses = (emails ?? Enumerable.Empty<EmailElement>()).Where(email => email.Type == type).ToList();
            if (addresses.Count == 0)
            {
                return;
            }
            xml.Append("<t:").Append(element).Append(">");
            foreach (var email in addresses)
            {
                xml.Append("<t:Mailbox><t:EmailAddress>").Append(SecurityElement.Escape(email.Address)).Append("</t:EmailAddress></t:Mailbox>");
            }
            xml.Append("</t:").Append(element).Append(">");
        }
    }
}
