/*
 * Holds the result of an authorize and/or settle call as values set only through the constructor.
 * These cover transaction and timing data, error fields, settlement details, card and issuer data,
 * and the outcome of the AVS and CCV checks. Each of those two checks is stored as an error flag
 * plus a code and a message.
 */
using System;

namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingAuthorizeAndOrSettleResponse
    {
        public string Raw { get; private set; }
        public string Type { get; private set; }
        public string AuthCode { get; private set; }
        public DateTime TimeStamp { get; private set; }
        /// <summary>
        /// Unlike in the account check response, Live is a bool here rather than text.
        /// </summary>
        public bool Live { get; private set; }
        public string TransactionReference { get; private set; }
        public string Currency { get; private set; }
        public decimal Amount { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public string ErrorData { get; private set; }
        public string ParentTransactionReference { get; private set; }
        public DateTime SettleDueDate { get; private set; }
        public int SettleStatus { get; private set; }
        public string CardType { get; private set; }
        public string CardNumber { get; private set; }
        public string Issuer { get; private set; }
        public string IssuerCountry { get; private set; }

        /// <summary>
        /// The AVS and CCV properties have no setter at all, so only the constructor can assign
        /// them. The other properties use private setters, which members of this class could still
        /// change later.
        /// </summary>
        public bool AVSCheckError { get; }
        public string AVSCheckCode { get; }
        public string AVSCheckMessage { get; }

        public bool CCVCheckError { get; }
        public string CCVCheckCode { get; }
        public string CCVCheckMessage { get; }

        /// <summary>
        /// Many parameters share the string type, so the compiler cannot catch arguments passed in
        /// the wrong order. Each argument is copied to the property with the matching name, in the
        /// same order as the parameters are declared.
        /// </summary>
        public SecureTradingAuthorizeAndOrSettleResponse(string raw, string type, string authCode, DateTime timeStamp,
            bool live, string transactionReference, string currency, decimal amount, string errorCode,
            string errorMessage, string errorData, string parentTransactionReference, DateTime settleDueDate,
            int settleStatus, string cardType, string cardNumber, string issuer, string issuerCountry,
            bool avsCheckError, string avsCheckCode, string avsCheckMessage,
            bool ccvCheckError, string ccvCheckCode, string ccvCheckMessage)
        {
            Raw = raw;
            Type = type;
            AuthCode = authCode;
            TimeStamp = timeStamp;
            Live = live;
            TransactionReference = transactionReference;
            Currency = currency;
            Amount = amount;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            ErrorData = errorData;
            ParentTransactionReference = parentTransactionReference;
            SettleDueDate = settleDueDate;
            SettleStatus = settleStatus;
            CardType = cardType;
            CardNumber = cardNumber;
            Issuer = issuer;
            IssuerCountry = issuerCountry;
            AVSCheckError = avsCheckError;
            AVSCheckCode = avsCheckCode;
            AVSCheckMessage = avsCheckMessage;
            CCVCheckError = ccvCheckError;
            CCVCheckCode = ccvCheckCode;
            CCVCheckMessage = ccvCheckMessage;
        }
    }
}
