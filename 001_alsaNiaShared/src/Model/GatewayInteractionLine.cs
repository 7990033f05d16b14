/*
 * Records one gateway interaction for a document in the table named by B1Table. It holds identity
 * keys, the gateway and its response, authorized, settled and refunded amounts, card details, and
 * the results of the AVS, CAVV and CCV checks. Derived properties read these stored values to
 * judge whether the gateway reported an error, whether settlement is done or under way, and
 * whether the line was voided or cancelled. The long constructor builds a line from values, and
 * Clone copies every settable property into a new instance.
 */
using System;
using Elderix.Utilities.Exceptions;
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_AUTH_DATAST")]
    public class GatewayInteractionLine : IB1Object
    {
        #region IB1Object Members

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }



        /// <summary>
        /// Selects which response-code rule WasErrorDuringTransaction applies; a value with no case
        /// there makes that property throw.
        /// </summary>
        [B1Field("U_Gateway")]
        public Gateways Gateway { get; set; }

        [B1Field("U_CreditCardId")]
        public string CreditCardTransactionReference { get; set; }
        
        [B1Field("U_ObjectType")]
        public string ObjectType { get; set; }
        
        [B1Field("U_DocEntry")]
        public int DocEntry { get; set; }
        
        [B1Field("U_AuthCode")]
        public string AuthCode { get; set; }
        
        [B1Field("U_Date")]
        public DateTime AuthorizationDate { get; set; }
        
        /// <summary>
        /// Kept as a string, separate from the DateTime held in AuthorizationDate.
        /// </summary>
        [B1Field("U_TimeStamp")]
        public string Timestamp { get; set; }
        
        [B1Field("U_LiveEx")]
        public bool Live { get; set; }

        [B1Field("U_TransRef")]
        public string CurrentTransactionReference { get; set; }

        [B1Field("U_Currency")]
        public string Currency { get; set; }
        
        [B1Field("U_Amount")]
        public decimal AuthorizedAmount { get; set; }
        
        [B1Field("U_MarkupAmount")]
        public decimal AuthorizedMarkupAmount { get; set; }
        
        /// <summary>
        /// Stored as text, not as a number, because the success codes compared below include "00",
        /// which would not survive conversion to an integer.
        /// </summary>
        [B1Field("U_ReponseCode")]
        public string ResponseCode { get; set; }
        
        [B1Field("U_ResponseMessage")]
        public string ResponseMessage { get; set; }
        
        [B1Field("U_ResponseReason")]
        public string ResponseReasonCode { get; set; }
        
        [B1Field("U_ParentTransRef")]
        public string ParentTransactionReference { get; set; }

        [B1Field("U_AUTHTRANSREF")]
        public string AuthorizeTransactionReference { get; set; }

        [B1Field("U_SettleDueDate")]
        public DateTime SettleDueDate { get; set; }

        /// <summary>
        /// Read by IsSettledOrIsSettling and IsVoided; the long constructor sets it, while the
        /// parameterless one leaves it at its default value.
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
        public string OwnTransactionReferenceForAuth { get; set; } // Used when settling auhtorization.

        [B1Field("U_OnTimeCC")]
        public bool OnTimeCreditCard { get; set; }
        
        #endregion

        [B1Field("U_EVersion")]
        public EncryptionVersion EncryptionVersion { get; set; }

        /// <summary>
        /// Each of the AVS, CAVV and CCV checks is kept as three fields: an error flag, a code and
        /// a message.
        /// </summary>
        [B1Field("U_AVSERROR")]
        public bool AVSCheckError { get; set; }

        [B1Field("U_AVSCODE")]
        public string AVSCheckCode { get; set; }

        [B1Field("U_AVSEMSG")]
        public string AVSCheckMessage { get; set; }

        
        [B1Field("U_CAVVERROR")]
        public bool CAVVCheckError { get; set; }

        [B1Field("U_CAVVCODE")]
        public string CAVVCheckCode { get; set; }

        [B1Field("U_CAVVEMSG")]
        public string CAVVCheckMessage { get; set; }

        
        [B1Field("U_CCVERROR")]
        public bool CCVCheckError { get; set; }

        [B1Field("U_CCVCODE")]
        public string CCVCheckCode { get; set; }

        [B1Field("U_CCVMSG")]
        public string CCVCheckMessage { get; set; }


        [B1Field("U_REFUNDEDATE")]
        public DateTime RefundedDate { get; set; }

        [B1Field("U_REFUNDEDAMOUNT")]
        public decimal RefundedAmount { get; set; }
        
        [B1Field("U_GENORDERREF")]
        public string GeneratedOrderReference { get; set; }


        /// <summary>
        /// Compares ResponseCode with the success code of Gateway: "0" for SecureTrading, "1" for
        /// AuthorizeNet, "100" for CyberSource and "00" for Eway. Any other code counts as an
        /// error, so for Eway "0" is an error while "00" is not.
        /// </summary>
        public bool WasErrorDuringTransaction
        {
            get
            {
                // This early exit returns false for a null or empty ResponseCode, whatever the
                // gateway, so a line with no response is never reported as failed.
                if(string.IsNullOrEmpty(ResponseCode))
                    return false;

                switch (Gateway)
                {
                    case Gateways.None:
                        return false;
                    case Gateways.SecureTrading:
                        return ResponseCode != "0" && !string.IsNullOrEmpty(ResponseCode);
                    case Gateways.AuthorizeNet:
                        return ResponseCode != "1";
                    case Gateways.CyberSource:
                        return ResponseCode != "100";
                    case Gateways.Eway:
                        return ResponseCode != "00";
                    case Gateways.Moneris:
                        // For Moneris, the literal text "null" counts as an error. Otherwise the
                        // code is parsed as an integer and values below 50 mean success, so "027"
                        // gives 27 (no error) and "050" gives 50 (error). A code that is not an
                        // integer makes int.Parse throw a FormatException.
                        return ResponseCode=="null"|| !(int.Parse(ResponseCode) < 50);
                    default:
                        // A Gateways value with no case here throws instead of returning a result,
                        // so each new gateway needs its own rule in this switch.
                        throw new MissingCaseInSwitchStatementException(Gateway);
                }
            }
        }

        /// <summary>
        /// True for four stages: PendingSettelment, PendingSettelmentManuallyOverridden, Settled
        /// and Settling; any stage other than these four gives false.
        /// </summary>
        public bool IsSettledOrIsSettling
        {
            get
            {
               return GatewayStatus == SettleStages.PendingSettelment
                    || GatewayStatus == SettleStages.PendingSettelmentManuallyOverridden
                    || GatewayStatus == SettleStages.Settled
                    || GatewayStatus==SettleStages.Settling;
            }
        }

        /// <summary>
        /// Replaces every "-70-" in CurrentTransactionReference with a single dash, so "A-70-B"
        /// becomes "A-B". A null CurrentTransactionReference makes the call throw
        /// NullReferenceException.
        /// </summary>
        public string GetTransactionRefForImportForSecureTrading => CurrentTransactionReference.Replace("-70-", "-");

        /// <summary>
        /// Leaves every property at its default. Until ResponseCode is set,
        /// WasErrorDuringTransaction returns false, and until CurrentTransactionReference is set,
        /// GetTransactionRefForImportForSecureTrading throws.
        /// </summary>
        public GatewayInteractionLine() // Must be used for LINQ
        {
            // Empty
        }

        /// <summary>
        /// Sets 36 of the 39 settable properties in parameter order, and the parameter
        /// oneTimeCreditCard fills OnTimeCreditCard. EncryptionVersion, RefundedDate and
        /// RefundedAmount keep their defaults unless they are assigned afterwards.
        /// </summary>
        public GatewayInteractionLine(
            string code, 
            string name, 
            string objectType, 
            int docEntry, 
            Gateways gateway, 
            string creditCardTransactionReference, 
            string authCode, 
            DateTime authorizationDate, 
            string timestamp, 
            bool live,
            string currentTransactionReference, 
            string currency, 
            decimal authorizedAmount, 
            decimal authorizedMarkupAmount, 
            string responseCode,
            string responseMessage,
            string responseReasonCode, 
            string parentTransactionReference,
            string authorizeTransactionReference, 
            DateTime settleDueDate, 
            SettleStages gatewayStatus, 
            string cardType, 
            string cardNumber,
            decimal settledAmount, 
            string ownTransactionReferenceForAuth,
            bool oneTimeCreditCard,
            bool avsCheckError,
            string avsCheckCode,
            string avsCheckMessage,
            bool cavvCheckError,
            string cavvCheckCode,
            string cavvCheckMessage,
            bool ccvCheckError,
            string ccvCheckCode,
            string ccvCheckMessage,
            string generatedOrderReference
        )
        {
            Code = code;
            Name = name;
            ObjectType = objectType;
            DocEntry = docEntry;
            Gateway = gateway;
            CreditCardTransactionReference = creditCardTransactionReference;
            AuthCode = authCode;
            AuthorizationDate = authorizationDate;
            Timestamp = timestamp;
            Live = live;
            CurrentTransactionReference = currentTransactionReference;
            Currency = currency;
            AuthorizedAmount = authorizedAmount;
            AuthorizedMarkupAmount = authorizedMarkupAmount;
            ResponseCode = responseCode;
            ResponseMessage = responseMessage;
            ResponseReasonCode = responseReasonCode;
            ParentTransactionReference = parentTransactionReference;
            AuthorizeTransactionReference = authorizeTransactionReference;
            SettleDueDate = settleDueDate;
            GatewayStatus = gatewayStatus;
            CardType = cardType;
            CardNumber = cardNumber;
            SettledAmount = settledAmount;
            OwnTransactionReferenceForAuth = ownTransactionReferenceForAuth;
            OnTimeCreditCard = oneTimeCreditCard;
            AVSCheckError = avsCheckError;
            AVSCheckCode = avsCheckCode;
            AVSCheckMessage = avsCheckMessage;
            CAVVCheckError = cavvCheckError;
            CAVVCheckCode = cavvCheckCode;
            CAVVCheckMessage = cavvCheckMessage;
            CCVCheckError = ccvCheckError;
            CCVCheckCode = ccvCheckCode;
            CCVCheckMessage = ccvCheckMessage;
            GeneratedOrderReference = generatedOrderReference;
        }

        /// <summary>
        /// True only for the Void and Cancelled stages of GatewayStatus.
        /// </summary>
        public bool IsVoided => GatewayStatus == SettleStages.Void || GatewayStatus == SettleStages.Cancelled;

        /// <summary>
        /// Together with the initializer below, this covers all 39 settable properties. Any
        /// settable property added to the class must go into one of the two lists, or copies will
        /// reset it to its default.
        /// </summary>
        public GatewayInteractionLine Clone()
        {
            // EncryptionVersion, RefundedDate and RefundedAmount are not constructor arguments, so
            // the copy sets them after construction.
            return new GatewayInteractionLine(
                Code,
                Name,
                ObjectType,
                DocEntry,
                Gateway,
                CreditCardTransactionReference,
                AuthCode,
                AuthorizationDate,
                Timestamp,
                Live,
                CurrentTransactionReference,
                Currency,
                AuthorizedAmount,
                AuthorizedMarkupAmount,
                ResponseCode,
                ResponseMessage,
                ResponseReasonCode,
                ParentTransactionReference,
                AuthorizeTransactionReference,
                SettleDueDate,
                GatewayStatus,
                CardType,
                CardNumber,
                SettledAmount,
                OwnTransactionReferenceForAuth,
                OnTimeCreditCard,
                AVSCheckError,
                AVSCheckCode,
                AVSCheckMessage,
                CAVVCheckError,
                CAVVCheckCode,
                CAVVCheckMessage,
                CCVCheckError,
                CCVCheckCode,
                CCVCheckMessage,
                GeneratedOrderReference)
            {
                EncryptionVersion = this.EncryptionVersion,
                RefundedDate = this.RefundedDate,
                RefundedAmount = this.RefundedAmount
            };
        }
    }
}
