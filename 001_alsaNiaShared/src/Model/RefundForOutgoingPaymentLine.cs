/*
 * One card line of an outgoing-payment refund: the card and profile references, the amount to
 * refund and a one-time-customer flag.
 */
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Model
{
    public class RefundForOutgoingPaymentLine
    {
        public string CreditCardTransactionReference { get; }
        public string CustomerProfileTransactionReference { get; }
        public decimal AmountToRefund { get; }
        public bool OneTimeCustomer { get; }
        /// <summary>
        /// The only settable property; it stays null until a gateway refund response is assigned
        /// for this line.
        /// </summary>
        public GatewayRefundTransactionResponse GatewayRefundResponse { get; set; }

        public RefundForOutgoingPaymentLine(string creditCardTransactionReference,
            string customerProfileTransactionReference, decimal amountToRefund, bool oneTimeCustomer)
        {
            CreditCardTransactionReference = creditCardTransactionReference;
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            AmountToRefund = amountToRefund;
            OneTimeCustomer = oneTimeCustomer;
        }
    }
}
