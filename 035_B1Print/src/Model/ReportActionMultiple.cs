/*
 * Groups a list of sub-actions; the list itself can be replaced after construction.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class ReportActionMultiple
    {
        public ReportActionMultiple(List<ReportAction> subActions)
        {
            SubActions = subActions;
        }

        public List<ReportAction> SubActions { get; set; }
    }
}
