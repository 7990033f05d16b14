/*
 * Deserializes a name element into prefix, first, middle, last and suffix parts. The property
 * names differ from the element names, so mapping depends on the ElementName values.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "name")]
	public class SecureTradingNameResponse
	{

		[XmlElement(ElementName = "middle")]
		public string MiddleName { get; set; }

		[XmlElement(ElementName = "prefix")]
		public string Prefix { get; set; }

		[XmlElement(ElementName = "last")]
		public string LastName { get; set; }

		[XmlElement(ElementName = "first")]
		public string FirstName { get; set; }

		[XmlElement(ElementName = "suffix")]
		public string Suffix { get; set; }

	}
}
