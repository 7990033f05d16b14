/*
 * Declares one lookup that maps an integer document entry to a PaymentRefundObject.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface AlsaNiaRefundRepositoryController
    {
        PaymentRefundObject GetRefundData(int docEntry);
    }
}
