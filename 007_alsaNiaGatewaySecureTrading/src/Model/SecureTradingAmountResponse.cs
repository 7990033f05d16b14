/*
 * Deserializes an amount element, taking the currency code from its attribute and the amount as
 * unparsed element text.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "amount")]
	public class SecureTradingAmountResponse
	{
		[XmlAttribute(AttributeName = "currencycode")]
		public string Currencycode { get; set; }

        [XmlText]
        public string Text { get; set; }
    }
}
