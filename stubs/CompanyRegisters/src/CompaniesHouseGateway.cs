// Stand-in (not the real service): the UK Companies House XML gateway (GovTalk messages posted to
// ".../v1-0/xmlgw/Gateway") that 009 QuickCreate's Companies House controller calls. It checks the
// CHMD5 authentication (MD5 of sender id, password and transaction id, upper-case hex) against the
// accounts it holds and answers NameSearch (names containing the text), NumberSearch (numbers
// starting with it) and CompanyDetails from its companies; a search without a match has no
// CoSearchItem, a refused login gets the gateway's error message (502 Authorisation Failure).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace CompanyRegisters
{
    public class CompaniesHouseGateway : RegisterServer
    {
        /// <summary>Sender id to password of the gateway accounts.</summary>
        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();

        public CompaniesHouseGateway(int port = 0) : base(port)
        {
        }

        public override string Url { get { return BaseUrl + "v1-0/xmlgw/Gateway"; } }

        protected override string Answer(HttpListenerRequest request, string body, ref int status)
        {
            var message = XDocument.Parse(body).Root;
            var type = Value(message, "Class");
            var transaction = Value(message, "TransactionID");
            string password;
            if (!Accounts.TryGetValue(Value(message, "SenderID"), out password) || Md5(Value(message, "SenderID") + password + transaction) != Value(message, "Value"))
            {
                return Envelope(type, "error", transaction, "<GovTalkErrors><Error><RaisedBy>Gateway</RaisedBy><Number>502</Number><Type>fatal</Type>"
                    + "<Text>Authorisation Failure</Text></Error></GovTalkErrors>", string.Empty);
            }

            var result = new StringBuilder("<" + type + " xmlns=\"http://xmlgw.companieshouse.gov.uk/v1-0/schema\">");
            switch (type)
            {
                case "NameSearch":
                case "NumberSearch":
                    var text = type == "NameSearch" ? Value(message, "CompanyName") : Value(message, "PartialCompanyNumber");
                    var hits = Companies.Where(c => type == "NameSearch" ? Matches(c.Name, text) : (c.Number ?? string.Empty).StartsWith(text)).ToList();
                    result.Append("<SearchRows>" + hits.Count + "</SearchRows>");
                    foreach (var c in hits)
                    {
                        result.Append("<CoSearchItem><CompanyName>" + Escape(c.Name) + "</CompanyName><CompanyNumber>" + Escape(c.Number)
                            + "</CompanyNumber><DataSet>LIVE</DataSet><CompanyIndexStatus>" + Escape(c.Status) + "</CompanyIndexStatus><SearchMatch>"
                            + (string.Equals(c.Name, text, StringComparison.OrdinalIgnoreCase) || c.Number == text ? "EXACT" : "NEAR") + "</SearchMatch></CoSearchItem>");
                    }
                    break;
                case "CompanyDetails":
                    var company = Companies.FirstOrDefault(c => c.Number == Value(message, "CompanyNumber"));
                    if (company == null)
                    {
                        return Envelope(type, "error", transaction, "<GovTalkErrors><Error><RaisedBy>CompanyDetails</RaisedBy><Number>604</Number><Type>fatal</Type>"
                            + "<Text>Company not found</Text></Error></GovTalkErrors>", string.Empty);
                    }
                    // Every company gets the category Private Limited Company and the country of
                    // origin United Kingdom in this stub, whereas the real gateway gives each
                    // company's own category and country of origin from the register.
                    result.Append("<CompanyName>" + Escape(company.Name) + "</CompanyName><CompanyNumber>" + Escape(company.Number) + "</CompanyNumber><RegAddress>"
                        + string.Concat((company.Street ?? string.Empty).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries).Concat(new[] { company.City, company.ZipCode })
                            .Select(line => "<AddressLine>" + Escape(line) + "</AddressLine>"))
                        + "</RegAddress><CompanyCategory>Private Limited Company</CompanyCategory><CompanyStatus>"
                        + (string.IsNullOrEmpty(company.Status) ? "Active" : Escape(company.Status)) + "</CompanyStatus><CountryOfOrigin>United Kingdom</CountryOfOrigin>");
                    break;
                default:
                    return Envelope(type, "error", transaction, "<GovTalkErrors><Error><RaisedBy>Gateway</RaisedBy><Number>1001</Number><Type>fatal</Type>"
                        + "<Text>Unknown class " + Escape(type) + "</Text></Error></GovTalkErrors>", string.Empty);
            }
            return Envelope(type, "response", transaction, string.Empty, result.Append("</" + type + ">").ToString());
        }

        private static string Envelope(string type, string qualifier, string transaction, string errors, string body)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><GovTalkMessage xmlns=\"http://www.govtalk.gov.uk/CM/envelope\"><EnvelopeVersion>1.0</EnvelopeVersion>"
                + "<Header><MessageDetails><Class>" + Escape(type) + "</Class><Qualifier>" + qualifier + "</Qualifier><TransactionID>" + Escape(transaction)
                + "</TransactionID><GatewayTimestamp>" + DateTime.UtcNow.ToString("s") + "</GatewayTimestamp></MessageDetails><SenderDetails/></Header>"
                + "<GovTalkDetails><Keys/>" + errors + "</GovTalkDetails><Body>" + body + "</Body></GovTalkMessage>";
        }

        /// <summary>The text of the first element of that local name (namespaces aside), else empty.</summary>
        private static string Value(XElement message, string name)
        {
            var element = message.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? string.Empty : element.Value;
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(text)).Select(b => b.ToString("X2")));
            }
        }
    }
}
