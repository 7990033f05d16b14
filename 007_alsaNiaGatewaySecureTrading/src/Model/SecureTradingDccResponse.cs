/*
 * Deserializes a dcc element, keeping only its enabled attribute as unparsed text.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "dcc")]
	public class SecureTradingDccResponse
	{
		[XmlAttribute(AttributeName = "enabled")]
		public string Enabled { get; set; }

	}

}
