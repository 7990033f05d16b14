/*
 * Billing kinds; default(BillingType) is Undefined, numeric 0.
 */
using SBO.DI;

namespace B1TimeTask.Model
{
    public enum BillingType
    {
        Undefined,
        HourlyRate,
        FixedPrice,
        NotBillable,
    }
}
