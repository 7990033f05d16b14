/*
 * Declares incoming-payment actions: an existence check for a document, creation from a
 * CreateIncomingPaymentObject, handling an added payment by entry, and cancellation with remarks,
 * either per document or per payment entry.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IIncomingPaymentsController
    {
        bool DoesIncomingPaymentExistFor(int docEntry, string objectType);
        void CancelIncomingPaymentForDocument(int docEntry, string objectType, string remarks);
        void CreateIncomingPayment(CreateIncomingPaymentObject param);
        void HandleIncomingPaymentAdd(int docEntry);
        void CancelIncomingPayment(int docEntry, string remarks);
    }
}
