/*
 * Deserializes an error element into the text of its message and code children, leaving either
 * null when absent.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "error")]
	public class SecureTradingErrorResponse
	{

		[XmlElement(ElementName = "message")]
		public string Message { get; set; }

		[XmlElement(ElementName = "code")]
		public string Code { get; set; }

	}

}
