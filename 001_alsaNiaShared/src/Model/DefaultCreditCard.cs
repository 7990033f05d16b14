/*
 * Pairs a default card's display name with its transaction reference; both are fixed at
 * construction.
 */
namespace alsaNia.Shared.Model
{
    public class DefaultCreditCard
    {
        public string Name { get; }
        public string TransactionReference { get; }

        public DefaultCreditCard(string name, string transactionReference)
        {
            this.Name = name;
            this.TransactionReference = transactionReference;
        }
    }
}
