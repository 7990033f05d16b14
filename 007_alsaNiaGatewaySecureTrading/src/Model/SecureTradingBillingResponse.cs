/*
 * Deserializes a billing element into its address, contact, name, payment, amount and dcc parts.
 * Nested elements map to their own response classes, and the rest are kept as plain strings.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "billing")]
	public class SecureTradingBillingResponse
	{

		/// <summary>
		/// A child element missing from the XML leaves its property null, so callers must check
		/// before reading nested values such as Name, Payment or Amount.
		/// </summary>
		[XmlElement(ElementName = "telephone")]
		public SecureTradingPhoneResponse Telephone { get; set; }

		[XmlElement(ElementName = "dcc")]
		public SecureTradingDccResponse Dcc { get; set; }

		[XmlElement(ElementName = "street")]
		public string Street { get; set; }

		[XmlElement(ElementName = "postcode")]
		public string Postcode { get; set; }

		[XmlElement(ElementName = "premise")]
		public string Premise { get; set; }

		[XmlElement(ElementName = "payment")]
		public SecureTradingPaymentResponse Payment { get; set; }

		[XmlElement(ElementName = "town")]
		public string Town { get; set; }

		[XmlElement(ElementName = "name")]
		public SecureTradingNameResponse Name { get; set; }

		[XmlElement(ElementName = "country")]
		public string Country { get; set; }

		[XmlElement(ElementName = "county")]
		public string County { get; set; }

		[XmlElement(ElementName = "amount")]
		public SecureTradingAmountResponse Amount { get; set; }

		[XmlElement(ElementName = "email")]
		public string Email { get; set; }

	}

}
