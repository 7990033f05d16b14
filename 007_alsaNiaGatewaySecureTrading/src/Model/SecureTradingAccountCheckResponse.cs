/*
 * Holds the outcome of an account check as read-only values set once by the constructor. It
 * combines transaction data, error details and the address and postcode security results.
 */
using System;

namespace alsaNia.Gateway.SecureTrading.Model
{
	public class SecureTradingAccountCheckResponse
	{
		public string Raw { get; private set; }
		public string Type { get; private set; }
		public string AuthCode { get; private set; }
		public DateTime TimeStamp { get; private set; }
		/// <summary>
		/// Live is a string here, whereas the authorize and refund responses keep it as a bool.
		/// </summary>
		public string Live { get; private set; }
		public string TransactionReference { get; private set; }
		public string ErrorCode { get; private set; }
		public string ErrorMessage { get; private set; }
		public string ErrorData { get; private set; }
		public SecurityReponseType AddressSecurityReponse { get; private set; }
		public SecurityReponseType PostCodeSecurityResponse { get; private set; }

		/// <summary>
		/// Parameters are assigned in the order listed, so swapping two adjacent string arguments
		/// still compiles but stores the values under the wrong properties.
		/// </summary>
		public SecureTradingAccountCheckResponse(string raw, string type, string authCode, DateTime timeStamp, string live,
            string transactionReference, string errorCode, string errorMessage, string errorData, SecurityReponseType addressSecurityReponse,
			SecurityReponseType postCodeSecurityResponse)
		{
			Raw = raw;
			Type = type;
			AuthCode = authCode;
			TimeStamp = timeStamp;
			Live = live;
			TransactionReference = transactionReference;
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
			ErrorData = errorData;
			AddressSecurityReponse = addressSecurityReponse;
			PostCodeSecurityResponse = postCodeSecurityResponse;
		}
	}
}
