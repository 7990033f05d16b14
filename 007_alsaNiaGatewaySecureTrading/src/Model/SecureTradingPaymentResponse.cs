/*
 * Deserializes a payment element into issuer, expiry, pan, issuer country and active flag, with
 * the card type taken from the type attribute.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "payment")]
	public class SecureTradingPaymentResponse
	{

		[XmlElement(ElementName = "issuer")]
		public string Issuer { get; set; }

		[XmlElement(ElementName = "expirydate")]
		public string Expirydate { get; set; }

		[XmlElement(ElementName = "pan")]
		public string Pan { get; set; }

		[XmlElement(ElementName = "issuercountry")]
		public string Issuercountry { get; set; }

		[XmlAttribute(AttributeName = "type")]
		public string CardType { get; set; }

		[XmlElement(ElementName = "active")]
		public string IsCardActive { get; set; }

		/// <summary>
		/// Parses Expirydate on every read as a two-digit month, a slash and a four-digit year,
		/// giving midnight on the first day of that month. A null value or any other shape throws.
		/// </summary>
		[XmlIgnore]
		public DateTime ExpireDateAsDateTime => DateTime.ParseExact(Expirydate, "MM/yyyy", CultureInfo.InvariantCulture);
	}


}
