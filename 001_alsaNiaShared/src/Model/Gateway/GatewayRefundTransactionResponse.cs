/*
 * Carries a refund result from the gateway as an immutable object whose thirteen get-only
 * properties are each set once from the constructor argument in the same position. It shares its
 * leading fields with the authorization response but has no AVS, CAVV or CCV check results. Its
 * message property is named ResponseMessage and its live flag is LiveTransaction, singular. Values
 * are stored without validation.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System;

    public class GatewayRefundTransactionResponse
    {
        public string AuthorizationCode { get; }
        public string TransactionReference { get; }
        public DateTime TimeStamp { get; }
        public decimal Amount { get; }
        public string Currency { get; }
        public string ResponseCode { get; }
        public string ResponseMessage { get; }
        public string ResponseReasonCode { get; }
        public string CardNumber { get; }
        public string CardType { get; }
        public string ParentTransactionReference { get; }
        public bool LiveTransaction { get; }
        /// <summary>
        /// This flag is supplied by the caller rather than derived from ResponseCode or
        /// ResponseReasonCode, so it holds whatever the code building this object passed.
        /// </summary>
        public bool WasResponseAnErrorCode { get; }

        /// <summary>
        /// Several adjacent parameters are strings (codes, message, card fields), so an argument
        /// swap compiles silently.
        /// </summary>
        public GatewayRefundTransactionResponse(string authorizationCode,
                                                string transactionReference,
                                                DateTime timeStamp,
                                                decimal amount,
                                                string currency,
                                                string responseCode,
                                                string responseMessage,
                                                string responseReasonCode,
                                                string cardNumber,
                                                string cardType,
                                                string parentTransactionReference,
                                                bool liveTransaction,
                                                bool wasResponseAnErrorCode)
        {
            AuthorizationCode = authorizationCode;
            TransactionReference = transactionReference;
            TimeStamp = timeStamp;
            Amount = amount;
            Currency = currency;
            ResponseCode = responseCode;
            ResponseMessage = responseMessage;
            ResponseReasonCode = responseReasonCode;
            CardNumber = cardNumber;
            CardType = cardType;
            ParentTransactionReference = parentTransactionReference;
            LiveTransaction = liveTransaction;
            WasResponseAnErrorCode = wasResponseAnErrorCode;
        }
    }
}
