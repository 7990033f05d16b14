/*
 * Declares storage for incoming-payment one-time cards: adding a line, reading one by transaction
 * reference, and generating a payment identifier.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardIncomingPaymentRepositoryController
    {
        void AddOneTimeCard(OneTimeCreditCardIncomingPaymentLine line);
        OneTimeCreditCardIncomingPaymentLine GetOneTimeCreditCardsLine(string transactionRef);
        string GenerateUniqueIdentifierForPayment();
    }
}
