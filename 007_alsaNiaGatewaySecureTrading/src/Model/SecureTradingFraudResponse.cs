/*
 * Deserializes a fraud element, keeping only its rating child as plain text.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "fraud")]
	public class SecureTradingFraudResponse
	{

		[XmlElement(ElementName = "rating")]
		public string Rating { get; set; }


    }

}
