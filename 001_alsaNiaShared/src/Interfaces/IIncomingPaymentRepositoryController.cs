/*
 * Declares incoming-payment reads: an existence check for a document, a
 * SettlementForIncomingPayment by entry, and the payment's doc entry for a document.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IIncomingPaymentRepositoryController
    {
        bool DoesIncomingPaymentExistFor(int docEntry, string objectType);
        SettlementForIncomingPayment GetSettlmentObjectForIncomingPayment(int docEntry);
        int GetDocEntryForPayment(int docEntry, string objectType);
    }
}
