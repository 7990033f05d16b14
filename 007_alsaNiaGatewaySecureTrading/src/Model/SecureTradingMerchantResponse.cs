/*
 * Deserializes a merchant element into the merchant name, order reference, tid and
 * merchantcountryiso2a text, all kept as plain strings.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "merchant")]
	public class SecureTradingMerchantResponse
	{

		[XmlElement(ElementName = "merchantname")]
		public string Merchantname { get; set; }

		[XmlElement(ElementName = "orderreference")]
		public string OrderReference { get; set; }

		[XmlElement(ElementName = "tid")]
		public string Tid { get; set; }

		[XmlElement(ElementName = "merchantcountryiso2a")]
		public string Merchantcountryiso2a { get; set; }

	}

}
