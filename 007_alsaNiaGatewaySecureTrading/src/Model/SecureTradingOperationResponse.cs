/*
 * Deserializes an operation element into plain-string fields: split final number, parent
 * transaction reference, site reference, interface and account type description. The account type
 * text is left as text rather than converted to the enum.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "operation")]
	public class SecureTradingOperationResponse
	{
		[XmlElement(ElementName = "splitfinalnumber")]
		public string Splitfinalnumber { get; set; }

		[XmlElement(ElementName = "parenttransactionreference")]
		public string Parenttransactionreference { get; set; }

		[XmlElement(ElementName = "sitereference")]
		public string Sitereference { get; set; }

		[XmlElement(ElementName = "interface")]
		public string Interface { get; set; }

		[XmlElement(ElementName = "accounttypedescription")]
		public string Accounttypedescription { get; set; }

	}

}
