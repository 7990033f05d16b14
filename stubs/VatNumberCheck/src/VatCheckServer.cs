// Stand-in (not the real service): a small HTTP server on 127.0.0.1 for the EU VAT-number check
// (the checkVat SOAP operation that 015 Toolbox's checkVatService proxy calls). It answers from the
// VAT numbers it holds (ValidNumbers, "DE123456789" -> trader name and address): a held number is
// valid with its trader, any other well-formed number is not valid ("---"), and a request without
// a two-letter country code or a number gets the service's INVALID_INPUT fault.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml.Linq;
using HttpStandIn;

namespace VatNumberCheck
{
    public class VatCheckServer : HttpServer
    {
        private const string Types = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>The valid VAT numbers, country prefix included, with their trader's name and address.</summary>
        public readonly Dictionary<string, KeyValuePair<string, string>> ValidNumbers = new Dictionary<string, KeyValuePair<string, string>>();
        /// <summary>The numbers asked about, country prefix included, in order.</summary>
        public readonly List<string> Requests = new List<string>();

        public string Url { get { return BaseUrl + "taxation_customs/vies/services/checkVatService"; } }

        public VatCheckServer(int port = 0) : base(port)
        {
        }

        protected override void Serve(HttpListenerContext context)
        {
            string body;
            int status = 200;
            try
            {
                var request = XDocument.Load(context.Request.InputStream).Descendants(XName.Get("checkVat", Types)).First();
                var country = ((string)request.Element(XName.Get("countryCode", Types)) ?? string.Empty).Trim().ToUpperInvariant();
                var number = ((string)request.Element(XName.Get("vatNumber", Types)) ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
                lock (ValidNumbers) Requests.Add(country + number);
                if (country.Length != 2 || !country.All(char.IsLetter) || number.Length == 0)
                {
                    status = 500;
                    body = Envelope("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>INVALID_INPUT</faultstring></soap:Fault>");
                }
                else
                {
                    KeyValuePair<string, string> trader;
                    bool valid;
                    lock (ValidNumbers) valid = ValidNumbers.TryGetValue(country + number, out trader);
                    body = Envelope("<checkVatResponse xmlns=\"" + Types + "\"><countryCode>" + country + "</countryCode><vatNumber>" + SecurityElement.Escape(number)
                        + "</vatNumber><requestDate>" + DateTime.Today.ToString("yyyy-MM-dd") + "</requestDate><valid>" + (valid ? "true" : "false")
                        + "</valid><name>" + SecurityElement.Escape(valid ? trader.Key : "---") + "</name><address>" + SecurityElement.Escape(valid ? trader.Value : "---")
                        + "</address></checkVatResponse>");
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>");
            }
            Reply(context.Response, status, "text/xml; charset=utf-8", body);
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><soap:Envelope xmlns:soap=\"" + Soap + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }
    }
}
