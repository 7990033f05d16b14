/*
 * Declares creating an outgoing payment from a CreateOutgoingPaymentObject and handling an added
 * payment by doc entry.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOutgoingPaymentController
    {
        void CreateOutgoingPayment(CreateOutgoingPaymentObject paymentObject);
        void HandleOutgoingPaymentAdd(int docEntry);
    }
}
