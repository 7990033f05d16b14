/*
 * Deserializes the outer responseblock of an update reply into request reference, version and
 * response. The search header uses the same root name, so the type given to the serializer decides
 * which shape is read.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "responseblock")]
	public class SecureTradingUpdateTransactionResponseHeader
	{

		[XmlElement(ElementName = "requestreference")]
		public string Requestreference { get; set; }

		[XmlElement(ElementName = "response")]
		public SecureTradingUpdateTransactionResponse Response { get; set; }

		[XmlAttribute(AttributeName = "version")]
		public string Version { get; set; }

	}
}
