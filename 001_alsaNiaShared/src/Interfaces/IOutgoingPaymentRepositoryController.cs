/*
 * Declares reading a RefundForOutgoingPayment by doc entry.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IOutgoingPaymentRepositoryController
    {
        RefundForOutgoingPayment GetRefundObjectForOutgoingPayment(int docEntry);
    }
}
