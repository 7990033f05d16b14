/*
 * Months where NotSet is 0, so January is 1 through December 12, matching DateTime.Month.
 */
using System.Linq;
using SBO.DI;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Enumerable with months
    /// </summary>
    public enum Month
    {
        NotSet = 0,
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
