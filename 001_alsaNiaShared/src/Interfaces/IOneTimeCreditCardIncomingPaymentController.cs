/*
 * Declares one-time cards for incoming payments, keyed by transaction reference. It covers
 * creating a line from an add model, reading it back as a line or as an add model, storing a
 * web-entered card, and generating a payment identifier.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOneTimeCreditCardIncomingPaymentController
    {
        OneTimeCreditCardIncomingPaymentLine CreateOnTimeCreditCardForIncomingPayment(OneTimeCreditCardIncomingPaymentAddModel add);
        OneTimeCreditCardIncomingPaymentLine GetOneTimeCreditCardsLine(string transactionRef);
        OneTimeCreditCardIncomingPaymentAddModel GetExistingCreditCardDataForIncomingPayment(string existingTransactionReference);
        void AddWebOneTimeCreditCard(OneTimeCreditCardIncomingPaymentLine add);
        string GenerateUniqueIdentifierForPayment();
    }
}
