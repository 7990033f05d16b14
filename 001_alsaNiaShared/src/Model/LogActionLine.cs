/*
 * A log row for a gateway action, written to the table named by B1Table. It carries the action
 * type, gateway, user and time, the document, card and transaction details, the gateway response,
 * the settlement stage, a system message and the gateway account details used. The value
 * constructor fills in the action context and stamps the time, and every other field can be set
 * through its own property setter.
 */
using System;
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_LOG")]
    public class LogActionLine : IB1Object
    {
        /// <summary>
        /// This fixed-width 24-hour pattern makes timestamps sort as text in time order, so
        /// 09:05:00 sorts before 13:00:00 on the same day.
        /// </summary>
        public const string TimestampFormat = "yyyy-MM-dd HH:mm:ss";

        #region IB1Object Members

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
        
        [B1Field("U_TimeStamp")]
        public string Timestamp { get; set; }
        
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
        
        [B1Field("U_MarkupAmount")]
        public decimal AuthorizedMarkupAmount { get; set; }
        
        /// <summary>
        /// The property is spelled ReponseCode, as its field name is; unlike
        /// GatewayInteractionLine, nothing in this class interprets the code.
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

        [B1Field("U_SettleStatus")]
        public SettleStages GatewayStatus { get; set; }

        [B1Field("U_CardType")]
        public string CardType { get; set; }

        [B1Field("U_CardNumber")]
        public string CardNumber { get; set; }

        [B1Field("U_SettledAmount")]
        public decimal SettledAmount { get; set; }
        
        [B1Field("U_OwnTransRef")]
        public string OwnTransactionReferenceForAuth { get; set; } // Used when settling auhtorization.

        [B1Field("U_OnTimeCC")]
        public bool OnTimeCreditCard { get; set; }
        
        #endregion

        [B1Field("U_SYSMESSAGE")]
        public string SystemMessage { get; set; }

        [B1Field("U_GATACCDETUSED")]
        public string GatewayAccountDetailsUsed { get; set; }
        
        /// <summary>
        /// Fills the action type, gateway, live flag, user code and gateway account details from
        /// the arguments. Every other field, including DocEntry, the amounts and the transaction
        /// references, keeps its default.
        /// </summary>
        public LogActionLine(LogActionType actionType, Gateways gateway, bool live, string userCode, string gatewayAccountDetails)
        {
            ActionType = actionType;
            Gateway = gateway;
            // Timestamp and Date both come from DateTime.Now, giving the local time of
            // construction, once as text in TimestampFormat and once as a DateTime.
            Timestamp = DateTime.Now.ToString(TimestampFormat);
            Date = DateTime.Now;
            Live = live;
            UserCode = userCode;
            // Set explicitly, so the starting stage does not depend on the enum's default value.
            GatewayStatus = SettleStages.NotDefined;
            GatewayAccountDetailsUsed = gatewayAccountDetails;
        }

        public LogActionLine() // Must be used for LINQ
        {
            // Empty
        }
    }
}
