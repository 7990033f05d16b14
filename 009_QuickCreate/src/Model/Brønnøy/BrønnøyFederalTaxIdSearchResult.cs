/*
 * Describes the XML message with root element melding so that XmlSerializer can read one
 * organisation lookup into an object. It holds the organisation number, contact fields, and an
 * official name and business address in nested types.
 */
using System;
using System.Xml.Serialization;

namespace QuickCreate.Model.Brønnøy
{
    [XmlRoot("melding")]
    public class BrønnøyFederalTaxIdSearchResult
    {
        #region Inner classes

        [Serializable]
        public class Name
        {
            [XmlElement("navn1")]
            public string OfficialName { get; set; }
        }

        [Serializable]
        public class CompanyAddress
        {
            [XmlElement("adresse1")]
            public string Street { get; set; }

            [XmlElement("postnr")]
            public string ZipCode { get; set; }

            [XmlElement("poststed")]
            public string City { get; set; }

            [XmlElement("landkode")]
            public string CountryCode { get; set; }
        }

        #endregion

        #region Properties

        [XmlElement("organisasjonsnummer")]
        public string FederalTaxId { get; set; }

        /// <summary>
        /// XmlSerializer reads the navn element into Name and takes its navn1 child as
        /// OfficialName. CompanyName stays null when navn is absent.
        /// </summary>
        [XmlElement("navn", Type = typeof(Name))]
        public Name CompanyName { get; set; }

        /// <summary>
        /// Address likewise stays null without forretningsAdresse, so check it before reading
        /// Street or City.
        /// </summary>
        [XmlElement("forretningsAdresse", Type = typeof(CompanyAddress))]
        public CompanyAddress Address { get; set; }

        [XmlElement("telefonnummer")]
        public string Phone { get; set; }

        [XmlElement("mobiltelefonnummer")]
        public string MobilePhone { get; set; }

        [XmlElement("epostadresse")]
        public string Email { get; set; }

        [XmlElement("telefaksnummer")]
        public string Fax { get; set; }

        [XmlElement("hjemmesideadresse")]
        public string Homepage { get; set; }

        #endregion
    }
}
