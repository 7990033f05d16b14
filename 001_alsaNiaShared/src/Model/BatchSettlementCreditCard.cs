/*
 * Names a credit card and carries its transaction reference, as a pair with public setters and no
 * validation.
 */
namespace alsaNia.Shared.Model
{
    public class BatchSettlementCreditCard
    {
        public string CreditCardName { get; set; }
        public string CreditCardTransactionReference { get; set; }

        public BatchSettlementCreditCard(string creditCardName, string creditCardTransactionReference)
        {
            CreditCardName = creditCardName;
            CreditCardTransactionReference = creditCardTransactionReference;
        }
    }
}
