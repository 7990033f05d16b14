/*
 * Defines the XML body of a name search request, with root BrAixXmlRequest, a RequestName
 * attribute and a BrErfrSok element that holds the search terms.
 */
using System;
using System.Xml.Serialization;

namespace QuickCreate.Model.Brønnøy
{
    [XmlRoot("BrAixXmlRequest")]
    public class BrønnøyNameSearch
    {
        #region Inner Classes

        [Serializable]
        public class SearchTerms
        {
            [XmlElement("BrSokeStreng")]
            public string SearchString { get; set; }

            /// <summary>
            /// MaxHits is a string, so it is written exactly as given and is not checked as a
            /// number.
            /// </summary>
            [XmlElement("MaxTreffReturneres")]
            public string MaxHits { get; set; }

            /// <summary>
            /// Boolean terms are serialized as the text true or false.
            /// </summary>
            [XmlElement("ReturnerIngenHvisMax")]
            public bool ReturnNoneIfMax { get; set; }

            [XmlElement("RequestingIPAddr")]
            public string Ip { get; set; }

            [XmlElement("RequestingTjeneste")]
            public string ServiceType { get; set; }

            [XmlElement("MedUnderenheter")]
            public bool UseSubUnits { get; set; }
        }

        #endregion

        #region Properties

        [XmlAttribute("RequestName")]
        public string RequestName { get; set; }

        [XmlElement("BrErfrSok")]
        public SearchTerms Terms { get; set; }

        #endregion
    }
}
