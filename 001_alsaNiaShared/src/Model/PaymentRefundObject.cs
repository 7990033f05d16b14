/*
 * An immutable pair of a customer code and a card transaction reference, each set once by the
 * constructor.
 */
namespace alsaNia.Shared.Model
{
    public class PaymentRefundObject
    {
        public string CardCode { get; }

        public string CreditCardTransactionReference { get; }

        public PaymentRefundObject(string cardCode, string creditCardTransactionReference)
        {
            this.CardCode = cardCode;
            this.CreditCardTransactionReference = creditCardTransactionReference;
        }
    }
}
