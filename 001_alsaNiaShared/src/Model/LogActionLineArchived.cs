/*
 * Holds one archived log entry for a card-payment action as a flat record. The class carries a
 * B1Table attribute, each property carries a B1Field attribute with a field string, and the class
 * implements IB1Object. The property name and the attribute string differ in several places: Live
 * carries "U_LiveEx" and GatewayStatus carries "U_SettleStatus", so code that works through the
 * attributes sees those strings, not the C# names. The only constructor takes every value at once
 * and copies each argument into its property without checks, so null strings and default dates
 * pass through unchanged.
 */
namespace alsaNia.Shared.Model
{
    using System;

    using SBO;

    [B1Table("@BOY_E0_LOGARCH")]
    public class LogActionLineArchived : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_ActionType")]
        public LogActionType ActionType { get; set; }

        [B1Field("U_Gateway")]
        public Gateways Gateway { get; set; }

        [B1Field("U_UserCode")]
        public string UserCode { get; set; }

        /// <summary>
        /// The timestamp is kept as a string, unlike Date and SettleDueDate, so nothing here parses
        /// or checks its format; whatever text the caller supplies is stored as is.
        /// </summary>
        [B1Field("U_TimeStamp")]
        public string Timestamp { get; set; }

        /// <summary>
        /// The property name and its attribute string differ here, so renaming one side does not
        /// rename the other.
        /// </summary>
        [B1Field("U_LiveEx")]
        public bool Live { get; set; }

        [B1Field("U_CreditCardId")]
        public string CreditCardTransactionReference { get; set; }

        [B1Field("U_ProfileId")]
        public string CustomerProfileTransactionReference { get; set; }

        [B1Field("U_DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("U_ObjectType")]
        public string ObjectType { get; set; }

        [B1Field("U_CardCode")]
        public string Cardcode { get; set; }

        [B1Field("U_AuthCode")]
        public string AuthCode { get; set; }

        [B1Field("U_Date")]
        public DateTime Date { get; set; }

        [B1Field("U_TransRef")]
        public string TransactionReference { get; set; }

        [B1Field("U_Currency")]
        public string Currency { get; set; }

        [B1Field("U_Amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Amount and AuthorizedMarkupAmount are separate values; nothing in this class derives one
        /// from the other.
        /// </summary>
        [B1Field("U_MarkupAmount")]
        public decimal AuthorizedMarkupAmount { get; set; }

        /// <summary>
        /// The property name and the attribute string share the spelling "Reponse"; keep both as
        /// they are so they stay matched.
        /// </summary>
        [B1Field("U_ReponseCode")]
        public string ReponseCode { get; set; }

        [B1Field("U_ResponseMessage")]
        public string ResponseMessage { get; set; }

        [B1Field("U_ResponseReason")]
        public string ResponseReasonCode { get; set; }

        [B1Field("U_ParentTransRef")]
        public string ParentTransactionReference { get; set; }

        [B1Field("U_SettleDueDate")]
        public DateTime SettleDueDate { get; set; }

        /// <summary>
        /// The SettleStages value sits under the attribute string "U_SettleStatus", not a name
        /// built from GatewayStatus.
        /// </summary>
        [B1Field("U_SettleStatus")]
        public SettleStages GatewayStatus { get; set; }

        [B1Field("U_CardType")]
        public string CardType { get; set; }

        [B1Field("U_CardNumber")]
        public string CardNumber { get; set; }

        [B1Field("U_SettledAmount")]
        public decimal SettledAmount { get; set; }

        [B1Field("U_OwnTransRef")]
        public string OwnTransactionReferenceForAuth { get; set; }

        [B1Field("U_OnTimeCC")]
        public bool OnTimeCreditCard { get; set; }

        [B1Field("U_SYSMESSAGE")]
        public string SystemMessage { get; set; }

        [B1Field("U_GATACCDETUSED")]
        public string GatewayAccountDetailsUsed { get; set; }

        /// <summary>
        /// Takes one argument per mapped property, thirty-one in all, in the same order as the
        /// property declarations, and assigns each directly. There is no parameterless constructor,
        /// so every instance has to be built with all values supplied.
        /// </summary>
        public LogActionLineArchived(string code, string name, LogActionType actionType, Gateways gateway, string userCode, string timestamp, bool live, string creditCardTransactionReference, string customerProfileTransactionReference, int docEntry, string objectType, string cardcode, string authCode, DateTime date, string transactionReference, string currency, decimal amount, decimal authorizedMarkupAmount, string reponseCode, string responseMessage, string responseReasonCode, string parentTransactionReference, DateTime settleDueDate, SettleStages gatewayStatus, string cardType, string cardNumber, decimal settledAmount, string ownTransactionReferenceForAuth, bool onTimeCreditCard, string systemMessage, string gatewayAccountDetailsUsed)
        {
            this.Code = code;
            this.Name = name;
            this.ActionType = actionType;
            this.Gateway = gateway;
            this.UserCode = userCode;
            this.Timestamp = timestamp;
            this.Live = live;
            this.CreditCardTransactionReference = creditCardTransactionReference;
            this.CustomerProfileTransactionReference = customerProfileTransactionReference;
            this.DocEntry = docEntry;
            this.ObjectType = objectType;
            this.Cardcode = cardcode;
            this.AuthCode = authCode;
            this.Date = date;
            this.TransactionReference = transactionReference;
            this.Currency = currency;
            this.Amount = amount;
            this.AuthorizedMarkupAmount = authorizedMarkupAmount;
            this.ReponseCode = reponseCode;
            this.ResponseMessage = responseMessage;
            this.ResponseReasonCode = responseReasonCode;
            this.ParentTransactionReference = parentTransactionReference;
            this.SettleDueDate = settleDueDate;
            this.GatewayStatus = gatewayStatus;
            this.CardType = cardType;
            this.CardNumber = cardNumber;
            this.SettledAmount = settledAmount;
            this.OwnTransactionReferenceForAuth = ownTransactionReferenceForAuth;
            this.OnTimeCreditCard = onTimeCreditCard;
            this.SystemMessage = systemMessage;
            this.GatewayAccountDetailsUsed = gatewayAccountDetailsUsed;
        }
    }
}
