/*
 * One card line of an incoming-payment settlement: the card and profile references, the amount to
 * settle and a one-time-customer flag.
 */
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Model
{
    public class SettlementForIncomingPaymentLine
    {
        public string CreditCardTransactionReference { get; }
        public string CustomerProfileTransactionReference { get; }
        public decimal AmountToSettle { get; }
        public bool OneTimeCustomer { get; }
        /// <summary>
        /// The only settable property; it stays null until a gateway settle response is assigned to
        /// record the outcome for this line.
        /// </summary>
        public GatewaySettleResponse GatewaySettleResponse { get; set; }

        public SettlementForIncomingPaymentLine(string creditCardTransactionReference,
            string customerProfileTransactionReference, decimal amountToSettle, bool oneTimeCustomer)
        {
            CreditCardTransactionReference = creditCardTransactionReference;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            AmountToSettle = amountToSettle;
            OneTimeCustomer = oneTimeCustomer;
        }
    }
}
