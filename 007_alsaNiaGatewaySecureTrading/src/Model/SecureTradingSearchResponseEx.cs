/*
 * Deserializes the response element of a search reply into the found text, timestamp, error, type
 * attribute and the matching records.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace alsaNia.Gateway.SecureTrading.Model
{
    [XmlRoot(ElementName = "response")]
	public class SecureTradingSearchResponseEx
	{

		[XmlElement(ElementName = "found")]
		public string Found { get; set; }

		[XmlElement(ElementName = "timestamp")]
		public string Timestamp { get; set; }

		/// <summary>
		/// Each record element directly under response becomes one list item, with no wrapping
		/// element around them.
		/// </summary>
		[XmlElement(ElementName = "record")]
		public List<SecureTradingSearchRecordResponse> RecordsFound { get; set; }

		[XmlElement(ElementName = "error")]
		public SecureTradingErrorResponse Error { get; set; }

		[XmlAttribute(AttributeName = "type")]
		public string Type { get; set; }

    }
}
