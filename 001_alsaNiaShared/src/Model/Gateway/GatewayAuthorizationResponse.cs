/*
 * Carries the outcome of a card authorization from a payment gateway as one immutable object.
 * Every property is get-only and is set once by the constructor from the argument in the same
 * position. Besides the amount, currency, references and response codes, it holds three parallel
 * groups of verification results (AVS, CAVV, CCV), each a bool error flag with a code and a
 * message. No value is checked or normalised, so nulls, empty strings and any decimal pass through
 * as given.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System;

    public class GatewayAuthorizationResponse
    {
        public string AuthorizationCode { get; }
        public string TransactionReference { get; }
        public DateTime TimeStamp { get; }
        public decimal Amount { get; }
        public string Currency { get; }
        /// <summary>
        /// ResponseCode, Message and ResponseReasonCode are kept as raw strings.
        /// WasResponseAnErrorCode is supplied separately by the caller and is not computed from
        /// them here.
        /// </summary>
        public string ResponseCode { get; }
        public string Message { get; }
        public string ResponseReasonCode { get; }
        public string CardNumber { get; }
        public string CardType { get; }
        public string ParentTransactionReference { get; }
        public bool LiveTransactions { get; }
        public bool WasResponseAnErrorCode { get; }
        /// <summary>
        /// Each check group keeps its flag apart from its code and message, so the code and message
        /// are stored even when the flag is false.
        /// </summary>
        public bool AVSCheckError { get; }
        public string AVSCheckCode { get; }
        public string AVSCheckMessage { get; }
        public bool CAVVCheckError { get; }
        public string CAVVCheckCode { get; }
        public string CAVVCheckMessage { get; }
        public bool CCVCheckError { get; }
        public string CCVCheckCode { get; }
        public string CCVCheckMessage { get; }

        /// <summary>
        /// There are twenty-two positional parameters, in the same order as the properties. Several
        /// neighbours share a type (the code and message string pairs, the bool flags), so swapped
        /// arguments still compile and have to be checked at the call site.
        /// </summary>
        public GatewayAuthorizationResponse(string authorizationCode,
                                            string transactionReference,
                                            DateTime timeStamp,
                                            decimal amount,
                                            string currency,
                                            string responseCode,
                                            string message,
                                            string responseReasonCode,
                                            string cardNumber,
                                            string cardType,
                                            string parentTransactionReference,
                                            bool liveTransactions,
                                            bool wasResponseAnErrorCode,
                                            bool avsCheckError,
                                            string avsCheckCode,
                                            string avsCheckMessage,
                                            bool cavvCheckError,
                                            string cavvCheckCode,
                                            string cavvCheckMessage,
                                            bool ccvCheckError,
                                            string ccvCheckCode,
                                            string ccvCheckMessage)
        {
            AuthorizationCode = authorizationCode;
            TransactionReference = transactionReference;
            TimeStamp = timeStamp;
            Amount = amount;
            Currency = currency;
            ResponseCode = responseCode;
            Message = message;
            ResponseReasonCode = responseReasonCode;
            CardNumber = cardNumber;
            CardType = cardType;
            ParentTransactionReference = parentTransactionReference;
            LiveTransactions = liveTransactions;
            WasResponseAnErrorCode = wasResponseAnErrorCode;
            AVSCheckError = avsCheckError;
            AVSCheckCode = avsCheckCode;
            AVSCheckMessage = avsCheckMessage;
            CAVVCheckError = cavvCheckError;
            CAVVCheckCode = cavvCheckCode;
            CAVVCheckMessage = cavvCheckMessage;
            CCVCheckError = ccvCheckError;
            CCVCheckCode = ccvCheckCode;
            CCVCheckMessage = ccvCheckMessage;
        }
    }
}
