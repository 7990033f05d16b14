/*
 * Deserializes a security element into postcode, security code and address results, each kept as
 * the text of its child element.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "security")]
	public class SecureTradingSecurityResponse
	{
		[XmlElement(ElementName = "postcode")]
		public string Postcode { get; set; }

		[XmlElement(ElementName = "securitycode")]
		public string Securitycode { get; set; }

		[XmlElement(ElementName = "address")]
		public string Address { get; set; }
        
    }

}
