/*
 * Deserializes a settlement element into due date and base amount text, plus an integer settle
 * status whose text must parse as an int.
 */
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "settlement")]
	public class SecureTradingSettlementResponse
	{
		[XmlElement(ElementName = "settleduedate")]
		public string Settleduedate { get; set; }

		[XmlElement(ElementName = "settlebaseamount")]
		public string Settlebaseamount { get; set; }

		[XmlElement(ElementName = "settlestatus")]
		public int SettleStatus { get; set; }

		/// <summary>
		/// A read-only alias of SettleStatus, which the serializer ignores because it has no
		/// setter.
		/// </summary>
		public int SettelmentType => SettleStatus;
	}
}
