/*
 * Deserializes the outer responseblock of a search reply, holding the request reference, the
 * version attribute and the nested search response.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "responseblock")]
	public class SecureTradingSearchResponseHeader
	{

		[XmlElement(ElementName = "requestreference")]
		public string Requestreference { get; set; }

		[XmlElement(ElementName = "response")]
		public SecureTradingSearchResponseEx Response { get; set; }

		[XmlAttribute(AttributeName = "version")]
		public string Version { get; set; }

	}

}
