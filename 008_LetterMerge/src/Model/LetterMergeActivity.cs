/*
 * Carries the settings of one activity to be saved for a merged business partner. The constructor
 * copies its arguments into properties, and afterwards only BpCode and AttachmentEntry can still
 * be set from outside.
 */
using SAPbobsCOM;

namespace LetterMerge.Model
{
    /// <summary>
    /// The activity saved for each merged business partner: activity kind (Type: C, M, T, E or N),
    /// activity type, subject, remarks (Details) and content (Notes), flags and reminder. An
    /// AttachmentEntry of -999 means no attachment.
    /// </summary>
    public class LetterMergeActivity
    {
        public LetterMergeActivity(string bpCode, int handleBy, string details, string notes, string type, int activityType, string subject,
                                   bool closed, bool inactive, bool isPrivate, int contactPersonToUse, bool reminder, double reminderPeriod, BoDurations durationType)
        {
            BpCode = bpCode;
            HandleBy = handleBy;
            Details = details;
            Notes = notes;
            Type = type;
            ActivityType = activityType;
            Subject = subject;
            Closed = closed;
            Inactive = inactive;
            IsPrivate = isPrivate;
            ContactPersonToUse = contactPersonToUse;
            Reminder = reminder;
            // The cast drops the fraction toward zero, so a period of 2.9 is stored as 2 and -1.5
            // as -1.
            ReminderPeriod = (int)reminderPeriod;
            DurationType = durationType;
            // Each new instance starts with the no-attachment marker until a caller sets
            // AttachmentEntry through its public setter.
            AttachmentEntry = -999;
        }

        public string BpCode { get; set; }
        public int HandleBy { get; private set; }
        public string Details { get; private set; }
        public string Notes { get; private set; }
        public string Type { get; private set; }
        public int ActivityType { get; private set; }
        public string Subject { get; private set; }
        public bool Closed { get; private set; }
        public bool Inactive { get; private set; }
        public bool IsPrivate { get; private set; }
        public int ContactPersonToUse { get; private set; }
        public bool Reminder { get; private set; }
        public int ReminderPeriod { get; private set; }
        public BoDurations DurationType { get; private set; }
        public int AttachmentEntry { get; set; }
    }
}
