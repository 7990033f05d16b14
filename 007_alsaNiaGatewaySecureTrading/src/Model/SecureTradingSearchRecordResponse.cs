/*
 * Deserializes one record element of a search result. Scalar children such as live, timestamp,
 * auth code and transaction reference stay as strings. Operation, settlement, billing, merchant,
 * error, fraud and security become nested objects, and the type comes from an attribute.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "record")]
	public class SecureTradingSearchRecordResponse
	{

		[XmlElement(ElementName = "acquirerresponsecode")]
		public string Acquirerresponsecode { get; set; }

		[XmlElement(ElementName = "operation")]
		public SecureTradingOperationResponse Operation { get; set; }

		[XmlElement(ElementName = "settlement")]
		public SecureTradingSettlementResponse Settlement { get; set; }

		[XmlElement(ElementName = "billing")]
		public SecureTradingBillingResponse Billing { get; set; }

		[XmlElement(ElementName = "live")]
		public string Live { get; set; }

		[XmlElement(ElementName = "merchant")]
		public SecureTradingMerchantResponse Merchant { get; set; }

		[XmlElement(ElementName = "transactionreference")]
		public string TransactionReference { get; set; }

		/// <summary>
		/// Timestamp is not parsed, so callers must convert the text themselves.
		/// </summary>
		[XmlElement(ElementName = "timestamp")]
		public string Timestamp { get; set; }

		/// <summary>
		/// A record can carry its own error element. A missing child leaves the matching property
		/// null.
		/// </summary>
		[XmlElement(ElementName = "error")]
		public SecureTradingErrorResponse Error { get; set; }

		[XmlElement(ElementName = "fraud")]
		public SecureTradingFraudResponse Fraud { get; set; }

		[XmlElement(ElementName = "authcode")]
		public string Authcode { get; set; }

		[XmlElement(ElementName = "security")]
		public SecureTradingSecurityResponse Security { get; set; }

		[XmlAttribute(AttributeName = "type")]
		public string Type { get; set; }

	}
}
