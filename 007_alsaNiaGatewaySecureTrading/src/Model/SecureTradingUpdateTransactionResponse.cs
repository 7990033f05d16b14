/*
 * Deserializes the response element of an update reply, keeping only its error child, which stays
 * null when absent.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "response")]
	public class SecureTradingUpdateTransactionResponse
	{

		[XmlElement(ElementName = "error")]
		public SecureTradingErrorResponse Error { get; set; }
    }
}
