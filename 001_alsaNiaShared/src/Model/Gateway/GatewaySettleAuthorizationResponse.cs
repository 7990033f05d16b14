/*
 * Carries the result of settling an authorization, holding the authorization code, the transaction
 * and reconciliation references, timestamp, amount, currency, response codes, card details, due
 * date and two flags. Every value comes straight from the constructor with no checks. All
 * properties are get-only except ReconciliationTransactionReference, which has a public setter and
 * can be assigned or replaced after the object exists.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System;

    public class GatewaySettleAuthorizationResponse
    {
        public string AuthorizationCode { get; }
        public string TransactionReference { get; }
        /// <summary>
        /// This is the one public setter here, so its value can differ from what the constructor
        /// received. Every other value stays as the constructor set it.
        /// </summary>
        public string ReconciliationTransactionReference { get; set; }
        public DateTime TimeStamp { get; }
        public decimal Amount { get; }
        public string Currency { get; }
        public string ResponseCode { get; }
        public string ResponseMessage { get; }
        public string ResponseReasonCode { get; }
        public string CardNumber { get; }
        public string CardType { get; }
        public string ParentTransactionReference { get; }
        /// <summary>
        /// A default DateTime passed in is stored unchanged, as nothing here checks the date.
        /// </summary>
        public DateTime SettleDueDate { get; }
        public bool LiveTransactions { get; }
        public bool WasResponseAnErrorCode { get; }

        /// <summary>
        /// There are fifteen positional parameters. reconciliationTransactionReference sits third,
        /// between transactionReference and timeStamp, matching the property order.
        /// </summary>
        public GatewaySettleAuthorizationResponse(string authorizationCode,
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
                                                  bool wasResponseAnErrorCode)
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
        }
    }
}
