using SAPbobsCOM;
using SBO.Businesslogic;

namespace B1Print.Model
{
    /// <summary>
    /// ReportActionCreateActivity
    /// </summary>
    public class ReportActionCreateActivity
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of the ReportActionCreateActivity
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="activityType"></param>
        /// <param name="assignedTo"></param>
        /// <param name="attachReport"></param>
        /// <param name="attachReportTemplate"></param>
        /// <param name="attachReportType"></param>
        /// <param name="closed"></param>
        /// <param name="contactPersonType"></param>
        /// <param name="content"></param>
        /// <param name="inactive"></param>
        /// <param name="linkDocument"></param>
        /// <param name="personal"></param>
        /// <param name="remarks"></param>
        /// <param name="reminder"></param>
        /// <param name="reminderPeriod"></param>
        /// <param name="reminderType"></param>
        /// <param name="subject"></param>
        /// <param name="userType"></param>
        /// <param name="durationType"></param>
        /// <param name="daysFromNow"></param>
        /// <param name="duration"></param>
        /// <param name="time"></param>
        public ReportActionCreateActivity(BoActivities activity,
            int activityType, int assignedTo, bool attachReport, string attachReportTemplate, ReportExportType attachReportType,
            bool closed, CreateActivityContactPersonType contactPersonType, string content,
            bool inactive, bool linkDocument, bool personal, string remarks, bool reminder, double reminderPeriod,
            BoDurations reminderType, string subject, CreateActivityUserType userType, BoDurations durationType,
            int daysFromNow, double duration, B1Time time
            )
        {
            // All values are stored as given without validation; ranges and combinations are left
            // to the code that creates the activity.
            Activity = activity;
            ActivityType = activityType;
            AssignedTo = assignedTo;
            AttachReport = attachReport;
            AttachReportTemplate = attachReportTemplate;
            AttachReportType = attachReportType;
            Closed = closed;
            ContactPersonType = contactPersonType;
            Content = content;
            Inactive = inactive;
            LinkDocument = linkDocument;
            Personal = personal;
            Remarks = remarks;
            Reminder = reminder;
            // Used together with ReminderType as its unit, so a period of 15 means different spans
            // for minutes or days.
            ReminderPeriod = reminderPeriod;
            ReminderType = reminderType;
            Subject = subject;
            UserType = userType;
            // Duration is measured in DurationType units, for example a duration of 2 with an
            // hours type gives a two hour activity.
            DurationType = durationType;
            // Counted from the day the activity is created; zero places the activity on that day.
            DaysFromNow = daysFromNow;
            Duration = duration;
            Time = time;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The remarks of the activity
        /// </summary>
        public string Remarks { get; private set;  }

        /// <summary>
        /// Content will be inserted into the Details field on the created activity
        /// </summary>
        public string Content { get; private set; }

        /// <summary>
        /// Link the activity to the document
        /// </summary>
        public bool LinkDocument { get; private set; }

        /// <summary>
        /// Attach report
        /// </summary>
        public bool AttachReport { get; private set; }

        /// <summary>
        /// The type the report will be converted to
        /// </summary>
        public ReportExportType AttachReportType { get; private set; }

        /// <summary>
        /// Contact person type
        /// </summary>
        public CreateActivityContactPersonType ContactPersonType { get; private set; }

        /// <summary>
        /// Subject
        /// </summary>
        public string Subject { get; private set; }

        /// <summary>
        /// Activity type
        /// </summary>
        public int ActivityType { get; private set; }

        /// <summary>
        /// Activity
        /// </summary>
        public BoActivities Activity { get; private set; }

        /// <summary>
        /// Partial path for attached report
        /// </summary>
        public string AttachReportTemplate { get; private set; }

        /// <summary>
        /// Assigned to
        /// </summary>
        public int AssignedTo { get; private set; }

        /// <summary>
        /// Reminder - True or false
        /// </summary>
        public bool Reminder { get; private set; }

        /// <summary>
        /// Reminder period
        /// </summary>
        public double ReminderPeriod { get; private set; }

        /// <summary>
        /// Reminder type
        /// </summary>
        public BoDurations ReminderType { get; private set; }

        /// <summary>
        /// Duration type
        /// </summary>
        public BoDurations DurationType { get; private set; }

        /// <summary>
        /// Days from now
        /// </summary>
        public int DaysFromNow { get; private set; }

        /// <summary>
        /// Duration
        /// </summary>
        public double Duration { get; private set; }

        /// <summary>
        /// Time
        /// </summary>
        public B1Time Time { get; private set; }

        /// <summary>
        /// Mark activity as closed - True or false
        /// </summary>
        public bool Closed { get; private set; }

        /// <summary>
        /// Mark activity as inactive 
        /// </summary>
        public bool Inactive { get; private set; }

        /// <summary>
        /// Personal - True or false
        /// </summary>
        public bool Personal { get; private set; }

        /// <summary>
        /// User type
        /// </summary>
        public CreateActivityUserType UserType { get; private set; }

        #endregion
    }
}
