/*
 * Billing format choice; Undefined is 0 and the default value.
 */
using SBO.DI;

namespace B1TimeTask.Model
{
    public enum BillingFormatType
    {
        Undefined,
        Specification,
        Summarized,
    }
}
