using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    /// <summary>
    /// Phone number as text, with its type as an attribute.
    /// </summary>
    [XmlRoot(ElementName = "telephone")]
	public class SecureTradingPhoneResponse
	{
		[XmlAttribute(AttributeName = "type")]
		public string Type { get; set; }

		[XmlText]
		public string Text { get; set; }

	}
}
