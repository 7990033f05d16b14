// Stand-in (not the real service): a small plain-HTTP server on 127.0.0.1 that answers the XML
// requests alsaNia.Gateway.SecureTrading (007) posts (AUTH, TRANSACTIONQUERY, TRANSACTIONUPDATE,
// REFUND) from the state in GatewayStore, in the reply shape the client parses. Point the client
// at it with the environment variable SECURETRADING_GATEWAY_URL set to Url.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using HttpStandIn;

namespace SecureTradingGateway
{
    public class GatewayServer : HttpServer
    {
        private const string TimestampFormat = "yyyy-MM-dd HH:mm:ss";
        private const string DateFormat = "yyyy-MM-dd";

        private readonly string _username;
        private readonly string _password;
        private readonly string _siteReference;
        private int _requestCounter;

        public GatewayStore Store { get; } = new GatewayStore();
        public string Url { get { return BaseUrl + "xml/"; } }

        /// <param name="username">The one user (and alias) the server accepts, with its password.</param>
        /// <param name="siteReference">The one site the user may act on.</param>
        /// <param name="port">0 picks a free port.</param>
        public GatewayServer(string username, string password, string siteReference, int port = 0) : base(port)
        {
            _username = username;
            _password = password;
            _siteReference = siteReference;
        }

        protected override void Serve(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST")
            {
                Reply(context.Response, 405, null, null);
            }
            else if (!Authorized(context.Request.Headers["Authorization"]))
            {
                Reply(context.Response, 401, null, null);
            }
            else
            {
                string body, answer;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (Store.Sync)
                    answer = Answer(body);
                Reply(context.Response, 200, "text/xml; charset=utf-8", answer);
            }
        }

        /// <summary>HTTP Basic with the configured user and password.</summary>
        private bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic "))
                return false;
            try
            {
                var decoded = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                return decoded == _username + ":" + _password;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>One response element for each request element of the requestblock.</summary>
        private string Answer(string body)
        {
            var responses = new List<XElement>();
            string version = null;
            try
            {
                var block = XDocument.Parse(body).Root;
                if (block == null || block.Name != "requestblock")
                    throw new GatewayError(GatewayError.InvalidField, "Invalid requestblock", "requestblock");
                version = (string)block.Attribute("version");
                if ((string)block.Element("alias") != _username)
                    throw new GatewayError(GatewayError.InvalidField, "Invalid field", "alias");
                foreach (var request in block.Elements("request"))
                    responses.Add(Handle(request));
                if (responses.Count == 0)
                    throw new GatewayError(GatewayError.InvalidField, "Invalid field", "request");
            }
            catch (GatewayError e)
            {
                responses.Add(Error("ERROR", e));
            }
            catch (System.Xml.XmlException e)
            {
                responses.Add(Error("ERROR", new GatewayError(GatewayError.InvalidField, "Invalid XML", e.Message)));
            }

            var answer = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement("responseblock", new XAttribute("version", version ?? "3.67"),
                    new XElement("requestreference", "A" + (++_requestCounter).ToString("000000")),
                    responses));
            return answer.Declaration + answer.ToString(SaveOptions.DisableFormatting);
        }

        private XElement Handle(XElement request)
        {
            string type = (string)request.Attribute("type") ?? string.Empty;
            try
            {
                switch (type)
                {
                    case "AUTH":
                        return Authorise(request);
                    case "REFUND":
                        return Refund(request);
                    case "TRANSACTIONQUERY":
                        return Query(request);
                    case "TRANSACTIONUPDATE":
                        return Update(request);
                    default:
                        return Error("ERROR", new GatewayError(GatewayError.InvalidField, "Invalid field", "requesttypedescription"));
                }
            }
            catch (GatewayError e)
            {
                return Error(e.WholeRequest ? "ERROR" : type, e);
            }
            catch (FormatException e)
            {
                return Error(type, new GatewayError(GatewayError.InvalidField, "Invalid field", e.Message));
            }
        }

        private XElement Authorise(XElement request)
        {
            var operation = request.Element("operation");
            var billing = request.Element("billing");
            var payment = billing == null ? null : billing.Element("payment");
            var settlement = request.Element("settlement");
            var amount = billing == null ? null : billing.Element("amount");
            string settleDueDate = settlement == null ? null : (string)settlement.Element("settleduedate");

            var transaction = Store.Authorise(
                Site(operation),
                (string)operation?.Element("accounttypedescription"),
                (string)request.Element("merchant")?.Element("orderreference"),
                (string)operation?.Element("parenttransactionreference"),
                ReadBilling(billing),
                payment == null ? null : new Card
                {
                    Type = (string)payment.Attribute("type"),
                    Pan = (string)payment.Element("pan"),
                    ExpiryDate = (string)payment.Element("expirydate"),
                    SecurityCode = (string)payment.Element("securitycode")
                },
                amount == null ? 0 : int.Parse(amount.Value, CultureInfo.InvariantCulture),
                amount == null ? null : (string)amount.Attribute("currencycode"),
                string.IsNullOrEmpty(settleDueDate) ? DateTime.MinValue : DateTime.ParseExact(settleDueDate, DateFormat, CultureInfo.InvariantCulture),
                settlement?.Element("settlestatus") == null ? 0 : int.Parse(settlement.Element("settlestatus").Value, CultureInfo.InvariantCulture));

            return Ok("AUTH", Describe(transaction));
        }

        private XElement Refund(XElement request)
        {
            var operation = request.Element("operation");
            var amount = request.Element("billing")?.Element("amount");
            if (amount == null)
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", "baseamount");

            var transaction = Store.Refund(
                Site(operation),
                (string)operation.Element("accounttypedescription"),
                (string)request.Element("merchant")?.Element("orderreference"),
                (string)operation.Element("parenttransactionreference"),
                int.Parse(amount.Value, CultureInfo.InvariantCulture),
                (string)amount.Attribute("currencycode"));

            return Ok("REFUND", Describe(transaction));
        }

        /// <summary>
        /// Filters: values of one name are alternatives, different names must all match. A filter
        /// on something the stand-in does not keep (customer IP, subscription) matches nothing.
        /// </summary>
        private XElement Query(XElement request)
        {
            var filters = (request.Element("filter")?.Elements() ?? Enumerable.Empty<XElement>())
                .GroupBy(f => f.Name.LocalName, f => f.Value).ToList();
            foreach (var unknown in filters.Where(f => !Filters.Contains(f.Key)))
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", unknown.Key);
            foreach (var site in filters.Where(f => f.Key == "sitereference").SelectMany(f => f))
                CheckSite(site);

            var found = Store.Transactions.Where(t => t.SiteReference == _siteReference
                                                      && filters.All(f => f.Any(value => Matches(t, f.Key, value)))).ToList();

            return Ok("TRANSACTIONQUERY", Now(),
                new XElement("found", found.Count),
                found.Select(t => new XElement("record", new XAttribute("type", t.RequestType), Describe(t))));
        }

        private static readonly HashSet<string> Filters = new HashSet<string>
        {
            "accounttypedescription", "billinglastname", "billingfirstname", "billingemail", "billingpostcode",
            "billingpremise", "billingstreet", "currencyiso3a", "customerip", "endtimestamp", "orderreference", "pan",
            "paymenttypedescription", "requesttypedescription", "sitereference", "starttimestamp",
            "subscriptionnumber", "transactionreference"
        };

        private static bool Matches(Transaction transaction, string filter, string value)
        {
            switch (filter)
            {
                case "starttimestamp":
                    return transaction.Timestamp >= DateTime.ParseExact(value, TimestampFormat, CultureInfo.InvariantCulture);
                case "endtimestamp":
                    return transaction.Timestamp <= DateTime.ParseExact(value, TimestampFormat, CultureInfo.InvariantCulture);
                case "pan":
                    return value == transaction.Card.Pan || value == transaction.Card.MaskedPan;
            }

            var billing = transaction.Billing;
            var fields = new Dictionary<string, string>
            {
                { "accounttypedescription", transaction.AccountType },
                { "billinglastname", billing.Last },
                { "billingfirstname", billing.First },
                { "billingemail", billing.Email },
                { "billingpostcode", billing.Postcode },
                { "billingpremise", billing.Premise },
                { "billingstreet", billing.Street },
                { "currencyiso3a", transaction.Currency },
                { "orderreference", transaction.OrderReference },
                { "paymenttypedescription", transaction.Card.Type },
                { "requesttypedescription", transaction.RequestType },
                { "sitereference", transaction.SiteReference },
                { "transactionreference", transaction.Reference },
                { "customerip", null },
                { "subscriptionnumber", null }
            };
            string held = fields[filter];
            return held != null && string.Equals(held, value, StringComparison.OrdinalIgnoreCase);
        }

        private XElement Update(XElement request)
        {
            var filter = request.Element("filter");
            var updates = request.Element("updates");
            if (filter == null || updates == null)
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", filter == null ? "filter" : "updates");

            var transaction = Store.Find(Site(filter), (string)filter.Element("transactionreference"));
            var settlement = updates.Element("settlement");
            string settleStatus = (string)settlement?.Element("settlestatus");
            string settleDueDate = (string)settlement?.Element("settleduedate");
            var billing = updates.Element("billing");

            Store.Update(transaction,
                (string)updates.Element("merchant")?.Element("orderreference"),
                billing == null ? null : ReadBilling(billing),
                settleStatus == null ? (int?)null : int.Parse(settleStatus, CultureInfo.InvariantCulture),
                settleDueDate == null ? (DateTime?)null : DateTime.ParseExact(settleDueDate, DateFormat, CultureInfo.InvariantCulture));

            return Ok("TRANSACTIONUPDATE", Now());
        }

        /// <summary>The site reference of a request must be the server's own site.</summary>
        private string Site(XElement parent)
        {
            return CheckSite((string)parent?.Element("sitereference"));
        }

        private string CheckSite(string siteReference)
        {
            if (siteReference != _siteReference)
                throw new GatewayError(GatewayError.InvalidField, "Invalid field", "sitereference", true);
            return siteReference;
        }

        /// <summary>Null when the request has no billing details besides the amount.</summary>
        private static Billing ReadBilling(XElement billing)
        {
            if (billing == null || !billing.Elements().Any(e => e.Name != "amount" && e.Name != "payment"))
                return null;
            var name = billing.Element("name");
            var telephone = billing.Element("telephone");
            return new Billing
            {
                Premise = (string)billing.Element("premise"),
                Street = (string)billing.Element("street"),
                Town = (string)billing.Element("town"),
                County = (string)billing.Element("county"),
                Country = (string)billing.Element("country"),
                Postcode = (string)billing.Element("postcode"),
                Email = (string)billing.Element("email"),
                PhoneType = (string)telephone?.Attribute("type"),
                Phone = (string)telephone,
                Prefix = (string)name?.Element("prefix"),
                First = (string)name?.Element("first"),
                Middle = (string)name?.Element("middle"),
                Last = (string)name?.Element("last"),
                Suffix = (string)name?.Element("suffix")
            };
        }

        /// <summary>The fields of a transaction, as both the AUTH/REFUND replies and search records carry them.</summary>
        private static object[] Describe(Transaction t)
        {
            var billing = t.Billing;
            return new object[]
            {
                new XElement("merchant", new XElement("orderreference", t.OrderReference)),
                new XElement("transactionreference", t.Reference),
                new XElement("timestamp", t.Timestamp.ToString(TimestampFormat, CultureInfo.InvariantCulture)),
                new XElement("operation",
                    new XElement("parenttransactionreference", t.ParentReference),
                    new XElement("sitereference", t.SiteReference),
                    new XElement("accounttypedescription", t.AccountType)),
                new XElement("settlement",
                    new XElement("settleduedate", t.SettleDueDate.ToString(DateFormat, CultureInfo.InvariantCulture)),
                    new XElement("settlestatus", t.SettleStatus)),
                new XElement("billing",
                    new XElement("amount", new XAttribute("currencycode", t.Currency), t.Amount),
                    new XElement("payment", new XAttribute("type", t.Card.Type ?? string.Empty),
                        new XElement("pan", t.Card.MaskedPan),
                        new XElement("expirydate", t.Card.ExpiryDate),
                        new XElement("issuer", "Stand-in issuer"),
                        new XElement("issuercountry", billing.Country),
                        new XElement("active", 1)),
                    new XElement("premise", billing.Premise),
                    new XElement("street", billing.Street),
                    new XElement("town", billing.Town),
                    new XElement("county", billing.County),
                    new XElement("country", billing.Country),
                    new XElement("postcode", billing.Postcode),
                    new XElement("email", billing.Email),
                    billing.PhoneType == null ? null : new XElement("telephone", new XAttribute("type", billing.PhoneType), billing.Phone),
                    new XElement("name",
                        new XElement("prefix", billing.Prefix),
                        new XElement("first", billing.First),
                        new XElement("middle", billing.Middle),
                        new XElement("last", billing.Last),
                        new XElement("suffix", billing.Suffix))),
                new XElement("authcode", t.AuthCode),
                new XElement("live", 0),
                new XElement("security",
                    new XElement("address", t.AddressCheck),
                    new XElement("postcode", t.PostcodeCheck),
                    new XElement("securitycode", t.SecurityCodeCheck))
            };
        }

        private static XElement Now()
        {
            return new XElement("timestamp", DateTime.Now.ToString(TimestampFormat, CultureInfo.InvariantCulture));
        }

        private static XElement Ok(string type, params object[] content)
        {
            return new XElement("response", new XAttribute("type", type),
                content,
                new XElement("error", new XElement("message", "Ok"), new XElement("code", "0")));
        }

        private static XElement Error(string type, GatewayError error)
        {
            return new XElement("response", new XAttribute("type", type),
                Now(),
                new XElement("live", 0),
                new XElement("error",
                    new XElement("message", error.Message),
                    new XElement("code", error.Code),
                    new XElement("data", error.Data)));
        }
    }
}
