/*
 * Requests settlement of a payment for a customer profile and card, with amount, currency, order
 * references, due date and document data. Unlike the authorization-settle request, it names the
 * customer profile instead of an authorization transaction, adds DocNum, and calls the generated
 * order reference GeneratedOrderRef. DocEntry, DocNum and ObjectType have public setters; the rest
 * are fixed after construction.
 */
namespace alsaNia.Shared.Model.Gateway
{
    using System;

    public class GatewaySettleRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string CreditCardTransactionReference { get; }
        public decimal Amount { get; }
        public string CurrencyCode { get; }
        public string OrderReference { get; }
        public string GeneratedOrderRef { get; }
        public DateTime SettleDueDate { get; private set; }
        public int DocEntry { get; set; }
        public int DocNum { get; set; }
        public string ObjectType { get; set; }

        /// <summary>
        /// generatedOrderRef is the final parameter, after objectType. The two int parameters
        /// docEntry and docNum are adjacent, so swapping them still compiles.
        /// </summary>
        public GatewaySettleRequest(string customerProfileTransactionReference,
                                    string creditCardTransactionReference,
                                    decimal amount,
                                    string currencyCode,
                                    string orderReference,
                                    DateTime settleDueDate,
                                    int docEntry,
                                    int docNum,
                                    string objectType,
                                    string generatedOrderRef)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
            Amount = amount;
            CurrencyCode = currencyCode;
            OrderReference = orderReference;
            SettleDueDate = settleDueDate;
            DocEntry = docEntry;
            DocNum = docNum;
            ObjectType = objectType;
            GeneratedOrderRef = generatedOrderRef;
        }
    }
}
