/*
 * Maps one refund status row through B1Table and B1Field attributes. The row records the document,
 * date and timestamp, live flag, transaction and parent references, currency and amount, response
 * code, message and reason, card details and a SettleStages status. A full constructor fills the
 * data fields, and a parameterless one leaves everything at defaults so the object can be filled
 * property by property.
 */
using System;
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_REFUND_ST")]
    public class RefundLine:IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("Name")]
        public string Name { get; set; }
        [B1Field("U_DocEntry")]
        public int DocEntry { get; set; }
        [B1Field("U_OBJECTTYPE")]
        public string ObjectType { get; set; }
        [B1Field("U_WasCFT")]
        public bool WasCFT { get; set; }
        [B1Field("U_Date")]
        public DateTime Date { get; set; }
        /// <summary>
        /// TimeStamp is a string kept beside the DateTime Date, so its format depends on whoever
        /// builds the line.
        /// </summary>
        [B1Field("U_TimeStamp")]
        public string TimeStamp { get; set; }
        [B1Field("U_Live")]
        public bool Live { get; set; }
        [B1Field("U_TransRef")]
        public string TransactionReference { get; set; }
        [B1Field("U_Currency")]
        public string Currency { get; set; }
        [B1Field("U_Amount")]
        public decimal Amount { get; set; }
        /// <summary>
        /// ErrorCode, ErrorDescription and ErrorData are tagged with the U_ResponseCode,
        /// U_ResponseMessage and U_ResponseReason field names.
        /// </summary>
        [B1Field("U_ResponseCode")]
        public string ErrorCode { get; set; }
        [B1Field("U_ResponseMessage")]
        public string ErrorDescription { get; set; }
        [B1Field("U_ResponseReason")]
        public string ErrorData { get; set; }
        [B1Field("U_ParentTransRef")]
        public string ParentTransactionReference { get; set; }
        [B1Field("U_CardType")]
        public string CardType { get; set; }
        [B1Field("U_CardNumber")]
        public string CardNumber { get; set; }
        [B1Field("U_STATUS")]
        public SettleStages Status { get; set; }

        /// <summary>
        /// Code and Name are not set here and stay null; they must be assigned separately when
        /// needed.
        /// </summary>
        public RefundLine(int docEntry, string objectType, bool wasCft, DateTime date, 
            string timeStamp, bool live, string transactionReference, string currency,
            decimal amount, string errorCode, string errorDescription, string errorData, 
            string parentTransactionReference, string cardType, string cardNumber,
            SettleStages status)
        {
            DocEntry = docEntry;
            ObjectType = objectType;
            WasCFT = wasCft;
            Date = date;
            TimeStamp = timeStamp;
            Live = live;
            TransactionReference = transactionReference;
            Currency = currency;
            Amount = amount;
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            ErrorData = errorData;
            ParentTransactionReference = parentTransactionReference;
            CardType = cardType;
            CardNumber = cardNumber;
            Status = status;
        }

        /// <summary>
        /// Leaves every property at its default: null strings, zero numbers, false flags,
        /// DateTime.MinValue and the SettleStages value 0.
        /// </summary>
        public RefundLine()
        {
            
        }
    }
}
