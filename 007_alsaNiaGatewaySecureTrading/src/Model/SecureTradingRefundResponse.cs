/*
 * Holds the result of a refund as values set once by the constructor. These cover the Raw value
 * and type; the error message, code and data; the transaction reference and auth code; the time
 * and live flag; the currency and amount; the parent transaction reference; and the card type and
 * number.
 */
using System;

namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingRefundResponse
    {
        public string Raw { get; private set; }
        public string Type { get; private set; }
        public string ErrorMessage { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorData { get; private set; }
        public string TransactionReference { get; private set; }
        public string AuthCode { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public bool Live { get; private set; }
        public string Currency { get; private set; }
        /// <summary>
        /// Amount is a decimal, so the value keeps exactly the decimal places it was given.
        /// </summary>
        public decimal Amount { get; private set; }
        public string ParentTransactionReference { get; private set; }
        public string CardType { get; private set; }
        public string CardNumber { get; private set; }

        /// <summary>
        /// All fourteen parameters are positional and copied in declared order. ErrorMessage
        /// precedes ErrorCode, and several adjacent strings could be swapped without a compile
        /// error.
        /// </summary>
        public SecureTradingRefundResponse(string raw, string type, string errorMessage, string errorCode, string errorData, string transactionReference, string authCode, DateTime timeStamp, bool live, string currency, decimal amount, string parentTransactionReference, string cardType, string cardNumber)
        {
            Raw = raw;
            Type = type;
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
            ErrorData = errorData;
            TransactionReference = transactionReference;
            AuthCode = authCode;
            TimeStamp = timeStamp;
            Live = live;
            Currency = currency;
            Amount = amount;
            ParentTransactionReference = parentTransactionReference;
            CardType = cardType;
            CardNumber = cardNumber;
        }
    }
}
