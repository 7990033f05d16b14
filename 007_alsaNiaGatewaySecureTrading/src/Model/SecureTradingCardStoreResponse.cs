/*
 * Holds the result of a card store call as values set once by the constructor. These are the Raw
 * value and type, the error message, code and data, the resulting transaction reference, and the
 * CVV and AVS status strings.
 */
using System;

namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingCardStoreResponse
    {
        public string Raw { get; private set; }
        public string Type { get; private set; }
        public string ErrorMessage { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorData { get; private set; }
        public string TransactionReference { get; private set; }
        public string CvvStatus { get; private set; }
        public string AvsStatus { get; private set; }

        /// <summary>
        /// ErrorMessage comes before ErrorCode here, the reverse of the account check response, so
        /// positional calls must follow this order.
        /// </summary>
        public SecureTradingCardStoreResponse(
            string raw,
            string type,
            string errorMessage,
            string errorCode,
            string errorData,
            string transactionReference,
            string cvvStatus,
            string avsStatus)
        {
            Raw = raw;
            Type = type;
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
            ErrorData = errorData;
            TransactionReference = transactionReference;
            CvvStatus = cvvStatus;
            AvsStatus = avsStatus;
        }
    }
}
