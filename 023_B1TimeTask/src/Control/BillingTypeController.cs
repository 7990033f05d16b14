/*
 * Builds the fixed map of billing types used as selectable values, keyed by the strings "1", "2"
 * and "3" with translated labels.
 */
using System.Collections.Generic;
using B1TimeTask.LRF;

namespace B1TimeTask.Control
{
    public static class BillingTypeController
    {
        public static Dictionary<string, string> GetBilligTypesAsValidValues()
        {
            // The numbers 1, 2 and 3 are the same BOY_BILLT values that the registration report
            // queries branch on.
            return new Dictionary<string, string>
                       {
                           {1.ToString(), Translation.HourlyRate},
                           {2.ToString(), Translation.FixedPrice},
                           {3.ToString(), Translation.NotBillable}
                       };
        }
    }
}
