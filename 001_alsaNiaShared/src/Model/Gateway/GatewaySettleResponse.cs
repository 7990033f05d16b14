/*
 * Carries the full result of a settlement from the gateway as an immutable object. All twenty-five
 * properties are get-only and are set once from the constructor argument in the same position. It
 * combines the fields of the settle-authorization response with the three verification groups
 * (AVS, CAVV, CCV) of the authorization response and a generated order reference. Nothing is
 * validated, so nulls, empty strings and default dates pass through unchanged.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System;

    public class GatewaySettleResponse
    {
        public string AuthorizationCode { get; }
        public string TransactionReference { get; }
        /// <summary>
        /// Unlike in GatewaySettleAuthorizationResponse, this reconciliation reference is get-only,
        /// so it has to be known when the object is built.
        /// </summary>
        public string ReconciliationTransactionReference { get; }
        public DateTime TimeStamp { get; }
        public decimal Amount { get; }
        public string Currency { get; }
        public string ResponseCode { get; }
        public string ResponseMessage { get; }
        public string ResponseReasonCode { get; }
        public string CardNumber { get; }
        public string CardType { get; }
        public string ParentTransactionReference { get; }
        public DateTime SettleDueDate { get; }
        public bool LiveTransactions { get; }
        /// <summary>
        /// This flag is passed in by the caller and kept apart from ResponseCode and
        /// ResponseReasonCode; nothing here computes one from the other.
        /// </summary>
        public bool WasResponseAnErrorCode { get; }
        /// <summary>
        /// Each verification group is a bool flag plus a code and a message. All three are stored
        /// as passed, so nothing here makes the flag agree with the code.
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
        public string GeneratedOrderRef { get; }

        /// <summary>
        /// There are twenty-five positional parameters with long runs of strings and bools, so the
        /// argument order has to match exactly. generatedOrderRef comes last, as its property does.
        /// </summary>
        public GatewaySettleResponse(string authorizationCode,
                                     string transactionReference,
                                     string reconciliationTransactionReference,
                                     DateTime timeStamp,
                                     decimal amount,
                                     string currency,
                                     string responseCode,
                                     string responseMessage,
                                     string responseReasonCode,
                                     string cardNumber,
                                     string cardType,
                                     string parentTransactionReference,
                                     DateTime settleDueDate,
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
                                     string ccvCheckMessage,
                                     string generatedOrderRef)
        {
            AuthorizationCode = authorizationCode;
            TransactionReference = transactionReference;
            ReconciliationTransactionReference = reconciliationTransactionReference;
            TimeStamp = timeStamp;
            Amount = amount;
            Currency = currency;
            ResponseCode = responseCode;
            ResponseMessage = responseMessage;
            ResponseReasonCode = responseReasonCode;
            CardNumber = cardNumber;
            CardType = cardType;
            ParentTransactionReference = parentTransactionReference;
            SettleDueDate = settleDueDate;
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
            GeneratedOrderRef = generatedOrderRef;
        }
    }
}
