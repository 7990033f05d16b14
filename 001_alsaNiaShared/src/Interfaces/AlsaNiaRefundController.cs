/*
 * Declares one operation that takes an integer document entry and returns nothing.
 */
namespace alsaNia.Shared.Interfaces
{
    public interface AlsaNiaRefundController
    {
        void DoPaymentRefund(int docEntry);
    }
}
