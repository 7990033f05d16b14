/*
 * Read-only snapshot of the header tab's activity options, filled once by the constructor;
 * HeaderTabUserControl.GetOptions builds it from the tab's data sources.
 */
namespace MasterDataManager.ActivityDataManager.Model
{
    public class ActivityHeader
    {
        public string Activity { get; private set; }
        public int Type { get; private set; }
        public int Subject { get; private set; }
        public string AssignTo { get; private set; }
        public int AssignToSelection { get; private set; }
        public int Personal { get; private set; }

        /// <summary>
        /// The constructor order (activity, assignTo, assignToSelection, personal, subject, type)
        /// differs from the property order.
        /// </summary>
        public ActivityHeader(string activity, string assignTo, int assignToSelection, int personal, int subject, int type)
        {
            Activity = activity;
            AssignTo = assignTo;
            AssignToSelection = assignToSelection;
            Personal = personal;
            Subject = subject;
            Type = type;
        }
    }
}
