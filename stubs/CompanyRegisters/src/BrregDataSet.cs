// Stand-in (not the real service): the Brønnøysund entity register's open XML data set search
// (".../api/xml/brreg/enhetsregisteret?query=...&orgnr=...") that 009 QuickCreate's Brønnøy
// controllers read. Every word of the query must be found in a company's name, organisation
// number, address, postal code or town, and orgnr must equal its number; the answer is a result
// element counting the posts and one entry per company (no entry, posts="0", when none matches).
using System.Linq;
using System.Net;
using System.Text;

namespace CompanyRegisters
{
    public class BrregDataSet : RegisterServer
    {
        public BrregDataSet(int port = 0) : base(port)
        {
        }

        /// <summary>The search address; the query is appended to it.</summary>
        public override string Url { get { return BaseUrl + "api/xml/brreg/enhetsregisteret?query="; } }

        protected override string Answer(HttpListenerRequest request, string body, ref int status)
        {
            var words = (request.QueryString["query"] ?? string.Empty).Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            var orgnr = request.QueryString["orgnr"];
            var hits = Companies.Where(c => (orgnr == null || c.Number == orgnr)
                && words.All(w => new[] { c.Name, c.Number, c.Street, c.ZipCode, c.City }.Any(v => Matches(v, w)))).ToList();

            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><result posts=\"" + hits.Count + "\" page=\"1\" pages=\"1\"><entries>");
            foreach (var c in hits)
            {
                xml.Append("<entry><orgnr>" + Escape(c.Number) + "</orgnr><navn>" + Escape(c.Name) + "</navn><forretningsadr>" + Escape(c.Street)
                    + "</forretningsadr><forradrpostnr>" + Escape(c.ZipCode) + "</forradrpostnr><forradrpoststed>" + Escape(c.City) + "</forradrpoststed><tlf>"
                    + Escape(c.Phone) + "</tlf><tlf_mobil>" + Escape(c.Mobile) + "</tlf_mobil><konkurs>" + Flag(c, "Bankrupt") + "</konkurs><avvikling>"
                    + Flag(c, "Liquidation") + "</avvikling><tvangsavvikling>" + Flag(c, "Dissolved") + "</tvangsavvikling><regimva>"
                    + (string.IsNullOrEmpty(c.VatNumber) ? "N" : "J") + "</regimva></entry>");
            }
            return xml.Append("</entries></result>").ToString();
        }

        private static string Flag(Company company, string status)
        {
            return company.Status == status ? "J" : "N";
        }
    }
}
