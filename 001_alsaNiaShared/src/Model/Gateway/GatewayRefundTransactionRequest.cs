/*
 * Describes a refund: the customer profile and card, the settled transaction it refers to, the
 * amount and currency, order references and two flags. The references and amount are fixed once
 * built. GeneratedOrderReference, CurrencyCode, Cft and OneTimeCreditCard have public setters and
 * can be changed after construction. Amount is a decimal with no sign or range check here.
 */
namespace alsaNia.Shared.Model.Gateway
{
    public class GatewayRefundTransactionRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string CreditCardTransactionReference { get; }
        public string SettlementTransactionReference { get; }
        public decimal Amount { get; }
        public string OrderReference { get; }
        public string GeneratedOrderReference { get; set; }
        public string CurrencyCode { get; set; }
        public bool Cft { get; set; }
        public bool OneTimeCreditCard { get; set; }

        /// <summary>
        /// generatedOrderReference is the last parameter even though its property is declared
        /// before CurrencyCode. Every argument is stored as given.
        /// </summary>
        public GatewayRefundTransactionRequest(string customerProfileTransactionReference,
                                               string creditCardTransactionReference,
                                               string settlementTransactionReference,
                                               decimal amount,
                                               string orderReference,
                                               string currencyCode,
                                               bool cft,
                                               bool oneTimeCreditCard,
                                               string generatedOrderReference)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            CreditCardTransactionReference = creditCardTransactionReference;
            SettlementTransactionReference = settlementTransactionReference;
            Amount = amount;
            OrderReference = orderReference;
            CurrencyCode = currencyCode;
            Cft = cft;
            OneTimeCreditCard = oneTimeCreditCard;
            GeneratedOrderReference = generatedOrderReference;
        }
    }
}
