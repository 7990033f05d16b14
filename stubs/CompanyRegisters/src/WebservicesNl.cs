// Stand-in (not the real service): the webservices.nl Dutch business SOAP service (document/literal,
// login in the HeaderLogin SOAP header) that 009 QuickCreate's Graydon controller calls. It checks
// the login against the accounts it holds and answers dutchBusinessSearchParametersV2 (every given
// parameter must match: name, city and street contained, postcode, house number and telephone
// equal) and dutchBusinessGetDossier (by dossier number) from its companies. No match gets the
// service's Server.Data.NotFound.Nohits fault, a refused login Server.Authentication.InvalidLogin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace CompanyRegisters
{
    public class WebservicesNl : RegisterServer
    {
        private const string Ns = "http://www.webservices.nl/soap/";

        /// <summary>User name to password of the service's accounts.</summary>
        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();

        public WebservicesNl(int port = 0) : base(port)
        {
        }

        public override string Url { get { return BaseUrl + "dutchbusiness/soap_doclit.php"; } }

        protected override string Answer(HttpListenerRequest request, string body, ref int status)
        {
            var envelope = XDocument.Parse(body).Root;
            var header = envelope.Elements().FirstOrDefault(e => e.Name.LocalName == "Header");
            var operation = envelope.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            string password;
            if (!Accounts.TryGetValue(Value(header, "username"), out password) || password != Value(header, "password"))
            {
                status = 500;
                return Fault("Server.Authentication.InvalidLogin", "Login failed");
            }

            List<Company> hits;
            switch (operation.Name.LocalName)
            {
                case "dutchBusinessSearchParametersV2":
                    int houseNumber;
                    int.TryParse(Value(operation, "house_number"), out houseNumber);
                    hits = Companies.Where(c => Matches(c.Name, Value(operation, "trade_name")) && Matches(c.City, Value(operation, "city"))
                        && Matches(c.Street, Value(operation, "street")) && Same(c.ZipCode, Value(operation, "postcode")) && Same(c.Phone, Value(operation, "telephone_number"))
                        && (houseNumber == 0 || (c.Street ?? string.Empty).EndsWith(" " + houseNumber))).ToList();
                    if (hits.Count == 0) break;
                    return Response(operation.Name.LocalName, "<results>" + string.Concat(hits.Select(c => "<DutchBusinessReferenceV2><dossier_number>" + Escape(c.Number)
                        + "</dossier_number><name>" + Escape(c.Name) + "</name><correspondence_street>" + Escape(c.Street) + "</correspondence_street><correspondence_city>"
                        + Escape(c.City) + "</correspondence_city></DutchBusinessReferenceV2>")) + "</results>");
                case "dutchBusinessGetDossier":
                    hits = Companies.Where(c => c.Number == Value(operation, "dossier_number")).ToList();
                    if (hits.Count == 0) break;
                    var company = hits[0];
                    return Response(operation.Name.LocalName, "<dossier_number>" + Escape(company.Number) + "</dossier_number><name>" + Escape(company.Name) + "</name><telephone_number>"
                        + Escape(company.Phone) + "</telephone_number><mobile_number>" + Escape(company.Mobile) + "</mobile_number><correspondence_street>" + Escape(company.Street)
                        + "</correspondence_street><correspondence_postcode>" + Escape(company.ZipCode) + "</correspondence_postcode><correspondence_city>" + Escape(company.City)
                        + "</correspondence_city>");
                default:
                    status = 500;
                    return Fault("Client.Method.Unknown", "Unknown method " + operation.Name.LocalName);
            }

            status = 500;
            return Fault("Server.Data.NotFound.Nohits", "No results found");
        }

        private static string Response(string operation, string content)
        {
            return Soap("<" + operation + "Response xmlns=\"" + Ns + "\"><out>" + content + "</out></" + operation + "Response>");
        }

        private static string Value(XElement parent, string name)
        {
            var element = parent == null ? null : parent.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? string.Empty : element.Value;
        }

        /// <summary>True when the wanted value is empty or equal to the value, spaces and case ignored.</summary>
        private static bool Same(string value, string wanted)
        {
            return string.IsNullOrEmpty(wanted) || string.Equals((value ?? string.Empty).Replace(" ", string.Empty), wanted.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase);
        }
    }
}
