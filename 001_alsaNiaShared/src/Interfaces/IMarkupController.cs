/*
 * Declares one call that returns a decimal markup total for a MarkupTotalRequest.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IMarkupController
    {
        decimal GetMarkupTotal(MarkupTotalRequest request);
    }
}
