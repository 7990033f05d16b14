// Stand-in (not the real service): NN Markedsdata's company web service (SOAP RPC/encoded, "NNE")
// that 009 QuickCreate calls for its Danish lookups. It checks the access key against the keys it
// holds and answers from its companies (Id is the TDC id, Number the CVR number):
// search (TDC id, CVR number, phone, name and street by prefix or whole, house number, district,
// postal code; every given criterion must match), searchTargetGroup (name, district, postal codes
// as a list "2100,2200" or range "2100-2200", and a decision-maker title; the other criteria are
// not held), fetchCompany (nil when the id is unknown) and fetchCompanyDecisionmakers. A search
// without a match answers an empty list; an unknown key gets a SOAP fault.
// On the same server, at PersonUrl, its person register ("NavneNumreBasis", the access key sent as
// the question's username) answers from its persons, one subscriber per phone or mobile number:
// lookupSubscribers (phone; name words by prefix or whole; street by prefix or whole, house
// number, postal code, district; every given criterion must match) and lookupSubscribersByID (the
// person id). Without a match it answers no subscribers (subscribersfound 0, an empty list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace CompanyRegisters
{
    public class NnMarkedsdata : RegisterServer
    {
        private const string Types = "http://com.stibo.net/nne/3.1/Types/NNE";
        private const string PersonService = "http://tunnel.nno.dk/NNService/1.0";

        /// <summary>The access keys the service accepts.</summary>
        public readonly HashSet<string> AccessKeys = new HashSet<string>();

        /// <summary>The person register's private persons.</summary>
        public readonly List<Person> Persons = new List<Person>();

        public NnMarkedsdata(int port = 0) : base(port)
        {
        }

        public override string Url { get { return BaseUrl + "nne-ws/3.1/NNE"; } }

        /// <summary>The person register's address.</summary>
        public string PersonUrl { get { return BaseUrl + "NNService/1.0/NavneNumreService.pl"; } }

        protected override string Answer(HttpListenerRequest request, string body, ref int status)
        {
            var soapBody = XDocument.Parse(body).Root.Elements().First(e => e.Name.LocalName == "Body");
            var call = soapBody.Elements().First();
            var parameters = call.Elements().ToList();
            var persons = call.Name.NamespaceName == PersonService;
            if (!AccessKeys.Contains(persons ? Field(Resolve(soapBody, parameters[0]), "username") : parameters.Last().Value))
            {
                status = 500;
                return Fault("env:Server", "Access denied: unknown access key");
            }

            string result;
            switch (call.Name.LocalName)
            {
                case "search":
                case "searchTargetGroup":
                    var question = Resolve(soapBody, parameters[0]);
                    var hits = Companies.Where(c => call.Name.LocalName == "search" ? Fits(c, question) : FitsTargetGroup(c, question)).Take(Int(parameters[1].Value)).ToList();
                    result = "<result xsi:type=\"ns0:Answer\"><companyBasic xsi:type=\"enc:Array\" enc:arrayType=\"ns0:CompanyBasic[" + hits.Count + "]\">"
                        + string.Concat(hits.Select(c => "<item xsi:type=\"ns0:CompanyBasic\">" + Basic(c) + "</item>")) + "</companyBasic><errorMessage xsi:nil=\"1\"/><window xsi:nil=\"1\"/></result>";
                    break;
                case "fetchCompany":
                    var company = Companies.FirstOrDefault(c => c.Id == Int(parameters[0].Value));
                    result = company == null ? "<result xsi:nil=\"1\"/>" : "<result xsi:type=\"ns0:Company\">" + Basic(company) + Text("email", company.Email) + Text("homePage", string.Empty)
                        + Text("statusText", string.IsNullOrEmpty(company.Status) ? "Aktiv" : company.Status) + Number("statusValue", string.IsNullOrEmpty(company.Status) ? 0 : 1)
                        + Text("tdfName", company.Name) + Text("updateDate", company.Updated.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) + "</result>";
                    break;
                case "fetchCompanyDecisionmakers":
                    var makers = Companies.Where(c => c.Id == Int(parameters[0].Value)).SelectMany(c => c.DecisionMakers).ToList();
                    result = "<result xsi:type=\"enc:Array\" enc:arrayType=\"ns0:DecisionMaker[" + makers.Count + "]\">" + string.Concat(makers.Select((m, i) => "<item xsi:type=\"ns0:DecisionMaker\">"
                        + Text("firstName", m.FirstName) + Text("group", "Direktion") + Number("id", i + 1) + Text("lastName", m.LastName) + Text("title", m.Title) + "</item>")) + "</result>";
                    break;
                case "lookupSubscribers":
                case "lookupSubscribersByID":
                    var subscriberQuestion = Resolve(soapBody, parameters[0]);
                    var subscribers = Persons.SelectMany(Subscriptions).Where(s => call.Name.LocalName == "lookupSubscribers" ? Fits(s, subscriberQuestion)
                        : s.Item1.Id.ToString(CultureInfo.InvariantCulture) == Field(subscriberQuestion, "TDC_PID")).ToList();
                    result = "<result xsi:type=\"ns0:SubscriberResult\"><errorMessage xsi:nil=\"1\"/>" + Number("subscribersfound", subscribers.Count)
                        + "<subscribers xsi:type=\"enc:Array\" enc:arrayType=\"ns0:Subscriber[" + subscribers.Count + "]\">" + string.Concat(subscribers.Select(Subscriber)) + "</subscribers></result>";
                    break;
                default:
                    status = 500;
                    return Fault("env:Client", "Unknown operation " + call.Name.LocalName);
            }

            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><env:Envelope xmlns:env=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" "
                + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:enc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:ns0=\"" + (persons ? PersonService + "/Types" : Types) + "\" xmlns:ns1=\"" + call.Name.NamespaceName
                + "\" env:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><env:Body><ns1:" + call.Name.LocalName + "Response>" + result + "</ns1:" + call.Name.LocalName
                + "Response></env:Body></env:Envelope>";
        }

        /// <summary>A parameter given inline or, as the client sends objects, by reference (href="#id1").</summary>
        private static XElement Resolve(XElement soapBody, XElement parameter)
        {
            var href = (string)parameter.Attribute("href");
            return href == null ? parameter : soapBody.Descendants().First(e => (string)e.Attribute("id") == href.TrimStart('#'));
        }

        private static string Field(XElement question, string name)
        {
            var element = question.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? string.Empty : element.Value.Trim();
        }

        private static int Int(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number : 0;
        }

        private static bool Fits(Company c, XElement q)
        {
            var houseNo = Field(q, "houseNo");
            return (Int(Field(q, "tdcId")) == 0 || c.Id == Int(Field(q, "tdcId")))
                && (Int(Field(q, "cvrNo")) == 0 || Int(c.Number) == Int(Field(q, "cvrNo")))
                && (Field(q, "phone") == string.Empty || (c.Phone ?? string.Empty).Replace(" ", string.Empty) == Field(q, "phone").Replace(" ", string.Empty))
                && Like(c.Name, Field(q, "name"), Field(q, "nameStartsWith") == "true")
                && Like(c.Street, Field(q, "street"), Field(q, "streetStartsWith") == "true")
                && (houseNo == string.Empty || (c.Street ?? string.Empty).EndsWith(" " + houseNo))
                && Matches(c.City, Field(q, "district"))
                && (Int(Field(q, "zipCode")) == 0 || Int(c.ZipCode) == Int(Field(q, "zipCode")));
        }

        private static bool FitsTargetGroup(Company c, XElement q)
        {
            var zipCodes = Field(q, "zipCodes");
            return Like(c.Name, Field(q, "name"), Field(q, "nameStartsWith") == "true")
                && Matches(c.City, Field(q, "district"))
                && (zipCodes == string.Empty || zipCodes.Split(',').Any(part => InRange(Int(c.ZipCode), part)))
                && (Field(q, "decisionMaker") == string.Empty || c.DecisionMakers.Any(m => Matches(m.Title, Field(q, "decisionMaker"))));
        }

        private static bool InRange(int zip, string part)
        {
            var ends = part.Split('-');
            return zip >= Int(ends[0]) && zip <= Int(ends[ends.Length - 1]);
        }

        /// <summary>Empty wanted text matches all; else the value starts with it, or contains it as a whole word run.</summary>
        private static bool Like(string value, string wanted, bool startsWith)
        {
            return wanted == string.Empty || (startsWith ? (value ?? string.Empty).StartsWith(wanted, StringComparison.OrdinalIgnoreCase) : Matches(value, wanted));
        }

        private static string Basic(Company c)
        {
            return Number("PNo", c.Id) + Number("adProtection", 0) + Number("companyId", c.Id) + Text("companyType", "A/S") + Number("cvrNo", Int(c.Number))
                + Text("district", c.City) + Text("fax", string.Empty) + Text("officialName", c.Name) + Text("phone", c.Phone) + Text("street", c.Street)
                + Number("tdcId", c.Id) + Number("zipCode", Int(c.ZipCode));
        }

        /// <summary>The person's subscriptions: the phone (type 1) and the mobile (type 2) they have.</summary>
        private static IEnumerable<Tuple<Person, string, int>> Subscriptions(Person p)
        {
            if (!string.IsNullOrEmpty(p.Phone)) yield return Tuple.Create(p, p.Phone, 1);
            if (!string.IsNullOrEmpty(p.Mobile)) yield return Tuple.Create(p, p.Mobile, 2);
        }

        private static bool Fits(Tuple<Person, string, int> s, XElement q)
        {
            var p = s.Item1;
            var startsWith = Field(q, "startswith") == "y";
            var names = (p.FirstName + " " + p.LastName).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var houseNo = Field(q, "housenumber");
            return (Field(q, "phone") == string.Empty || s.Item2.Replace(" ", string.Empty) == Field(q, "phone").Replace(" ", string.Empty))
                && Field(q, "name").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).All(w => names.Any(n => startsWith ? n.StartsWith(w, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(n, w, StringComparison.OrdinalIgnoreCase)))
                && Like(p.Street, Field(q, "street"), Field(q, "streetstartswith") == "y")
                && (houseNo == string.Empty || (p.Street ?? string.Empty).EndsWith(" " + houseNo))
                && (Field(q, "zip") == string.Empty || p.ZipCode == Field(q, "zip"))
                && Matches(p.City, Field(q, "district"));
        }

        private static string Subscriber(Tuple<Person, string, int> s)
        {
            var p = s.Item1;
            return "<item xsi:type=\"ns0:Subscriber\"><TDC_PID xsi:type=\"xsd:long\">" + p.Id + "</TDC_PID>" + Text("christianname", p.FirstName) + Text("surname", p.LastName)
                + Text("zipcode", p.ZipCode) + Text("district", p.City) + Text("address", p.Street) + Text("phone", s.Item2) + Number("phonetype", s.Item3)
                + Number("isbusiness", 0) + Text("email", p.Email) + Number("displayinfo", 0) + "</item>";
        }

        private static string Text(string name, string value)
        {
            return "<" + name + " xsi:type=\"xsd:string\">" + Escape(value) + "</" + name + ">";
        }

        private static string Number(string name, int value)
        {
            return "<" + name + " xsi:type=\"xsd:int\">" + value + "</" + name + ">";
        }
    }
}
