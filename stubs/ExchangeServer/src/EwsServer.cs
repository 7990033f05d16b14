// Stand-in (not the real mail server): a small HTTP server on 127.0.0.1 for the mail server's web
// service (EWS, the SOAP CreateItem operation) that 035 B1Print's ExchangeController posts e-mail
// to. It checks the Basic login against the mailboxes it holds (Accounts) and answers 401 to any
// other; a message to send needs a recipient (else the ErrorInvalidRecipients answer). It sends
// nothing on: each message is kept as a file NNNN.xml (the posted t:Message, attachments included)
// in Folder/<user>/sentitems or Folder/<user>/drafts, as the request's MessageDisposition says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using HttpStandIn;

namespace ExchangeServer
{
    public class EwsServer : HttpServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Types = "http://schemas.microsoft.com/exchange/services/2006/types";
        private static readonly XNamespace Messages = "http://schemas.microsoft.com/exchange/services/2006/messages";

        private int _count;

        /// <summary>User name to password of the mailboxes the server holds.</summary>
        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();

        public EwsServer(string folder = null, int port = 0) : base(port)
        {
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "ews-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>The folder the mailboxes are kept in: Folder/user/sentitems and Folder/user/drafts.</summary>
        public string Folder { get; private set; }
        public string Url { get { return BaseUrl + "EWS/Exchange.asmx"; } }

        /// <summary>The message files of one mailbox folder ("sentitems" or "drafts"), oldest first.</summary>
        public string[] Items(string user, string folder)
        {
            var path = Path.Combine(Folder, user, folder);
            return Directory.Exists(path) ? Directory.GetFiles(path, "*.xml").OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
        }

        public override void Start()
        {
            Directory.CreateDirectory(Folder);
            base.Start();
        }

        protected override void Serve(HttpListenerContext context)
        {
            var user = Login(context.Request.Headers["Authorization"]);
            if (user == null)
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"127.0.0.1\"");
                Reply(context.Response, 401, null, null);
                return;
            }

            string body;
            int status = 200;
            try
            {
                var createItem = XDocument.Load(context.Request.InputStream).Descendants(Messages + "CreateItem").First();
                body = CreateItem(user, createItem);
            }
            catch (Exception ex)
            {
                status = 500;
                body = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
            }

            Reply(context.Response, status, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope xmlns:s=\"" + Soap + "\"><s:Body>" + body + "</s:Body></s:Envelope>");
        }

        /// <summary>The user of a Basic login that matches a held mailbox, else null.</summary>
        private string Login(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
            string pair;
            try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())); }
            catch (FormatException) { return null; }
            var colon = pair.IndexOf(':');
            if (colon < 0) return null;
            var user = pair.Substring(0, colon);
            string password;
            lock (Accounts) return Accounts.TryGetValue(user, out password) && password == pair.Substring(colon + 1) ? user : null;
        }

        private string CreateItem(string user, XElement createItem)
        {
            var disposition = (string)createItem.Attribute("MessageDisposition") ?? "SaveOnly";
            var responses = new StringBuilder();
            foreach (var message in createItem.Element(Messages + "Items").Elements(Types + "Message"))
            {
                var send = disposition != "SaveOnly";
                var hasRecipient = new[] { "ToRecipients", "CcRecipients", "BccRecipients" }.Any(r => message.Element(Types + r) != null && message.Element(Types + r).Elements().Any());
                if (send && !hasRecipient)
                {
                    responses.Append("<m:CreateItemResponseMessage ResponseClass=\"Error\"><m:MessageText>At least one recipient is required.</m:MessageText>"
                        + "<m:ResponseCode>ErrorInvalidRecipients</m:ResponseCode><m:DescriptiveLinkKey>0</m:DescriptiveLinkKey><m:Items /></m:CreateItemResponseMessage>");
                    continue;
                }

                // A sent message is kept in sentitems unless the request sends it without a copy.
                string id;
                if (disposition != "SendOnly")
                {
                    var folder = Path.Combine(Folder, user, send ? "sentitems" : "drafts");
                    Directory.CreateDirectory(folder);
                    lock (Accounts) id = (++_count).ToString("D4");
                    File.WriteAllText(Path.Combine(folder, id + ".xml"), message.ToString());
                }
                else
                {
                    id = string.Empty;
                }

                responses.Append("<m:CreateItemResponseMessage ResponseClass=\"Success\"><m:ResponseCode>NoError</m:ResponseCode><m:Items>"
                    + (send ? string.Empty : "<t:Message><t:ItemId Id=\"" + id + "\" ChangeKey=\"" + id + "\" /></t:Message>") + "</m:Items></m:CreateItemResponseMessage>");
            }

            return "<m:CreateItemResponse xmlns:m=\"" + Messages + "\" xmlns:t=\"" + Types + "\"><m:ResponseMessages>" + responses + "</m:ResponseMessages></m:CreateItemResponse>";
        }
    }
}
