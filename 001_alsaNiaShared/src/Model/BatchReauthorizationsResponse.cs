/*
 * Describes one document whose card authorization may need renewing, with the gateway interaction
 * code, card transaction reference, authorization expiry date, document identity, business
 * partner, amounts, currency, and card type and number. All properties are get-only and set in the
 * constructor, so an instance never changes after creation.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class BatchReauthorizationsResponse
    {
        public string GatewayInteractionCode { get; }
        public string CreditCardTransactionReference { get; }
        public DateTime AuthorizationExpiryDate { get; }
        public int DocEntry { get; }
        public int DocNum { get; }
        public string CardCode { get; }
        public string CardName { get; }
        /// <summary>
        /// AmountRequiringAuthorization and AlreadyAuthorized are stored as given; no relation
        /// between them is computed or checked here.
        /// </summary>
        public decimal AmountRequiringAuthorization { get; }
        public decimal AlreadyAuthorized { get; }
        public string DocumentCurrency { get; }
        public string CreditCardType { get; }
        public string CreditCardNumber { get; }

        public BatchReauthorizationsResponse(string gatewayInteractionCode, string creditCardTransactionReference, DateTime authorizationExpiryDate, int docEntry, int docNum, string cardCode, string cardName, decimal amountRequiringAuthorization, decimal alreadyAuthorized, string documentCurrency, string creditCardType, string creditCardNumber)
        {
            GatewayInteractionCode = gatewayInteractionCode;
            CreditCardTransactionReference = creditCardTransactionReference;
            AuthorizationExpiryDate = authorizationExpiryDate;
            DocEntry = docEntry;
            DocNum = docNum;
            CardCode = cardCode;
            CardName = cardName;
            AmountRequiringAuthorization = amountRequiringAuthorization;
            AlreadyAuthorized = alreadyAuthorized;
            DocumentCurrency = documentCurrency;
            CreditCardType = creditCardType;
            CreditCardNumber = creditCardNumber;
        }
    }
}
