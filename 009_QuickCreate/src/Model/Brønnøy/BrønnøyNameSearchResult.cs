/*
 * Maps one BrErfrTrefflisteElement hit of a name search to its organisation number, name and
 * place, all kept as strings.
 */
using System.Xml.Serialization;

namespace QuickCreate.Model.Brønnøy
{
    [XmlRoot("BrErfrTrefflisteElement")]
    public class BrønnøyNameSearchResult
    {
        #region Properties

        [XmlElement("Orgnr")]
        public string FederalTaxId { get; set; }

        [XmlElement("OrgNavn")]
        public string Name { get; set; }

        [XmlElement("Sted")]
        public string Address { get; set; }

        #endregion
    }
}
