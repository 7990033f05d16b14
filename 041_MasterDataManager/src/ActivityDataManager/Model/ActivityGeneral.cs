/*
 * Holds the general activity options as a read-only snapshot: every value is set once in the
 * constructor and exposed through private setters. Dates and the reminder value come with bool
 * flags that travel beside them, and the int members carry option codes as the caller passes them.
 */
using System;

namespace MasterDataManager.ActivityDataManager.Model
{
    public class ActivityGeneral
    {
        /// <summary>
        /// Each date/time has separate date and time change flags, so the date part and the time
        /// part can be flagged independently.
        /// </summary>
        public DateTime StartDateAndTime { get; private set; }
        public bool StartDateChange { get; private set; }
        public bool StartTimeChange { get; private set; }
        public bool EndDateChange { get; private set; }
        public bool EndTimeChange { get; private set; }

        public int Priority { get; private set; }
        public int MeetingLocation { get; private set; }
        public int Inactive { get; private set; }
        public int Closed { get; private set; }
        public int Reminder { get; private set; }
        public DateTime EndDateAndTime { get; private set; }
        /// <summary>
        /// ReminderValue is paired with ReminderValueChange and the ReminderValueType code.
        /// </summary>
        public decimal ReminderValue { get; private set; }
        public bool ReminderValueChange { get; private set; }
        public int ReminderValueType { get; private set; }

        /// <summary>
        /// Parameters are in alphabetical order, not declaration order, so positional callers must
        /// follow this list.
        /// </summary>
        public ActivityGeneral(int closed, DateTime endDateAndTime, bool endDateChange, bool endTimeChange, int inactive, int meetingLocation, int priority, int reminder, decimal reminderValue, bool reminderValueChange, int reminderValueType, DateTime startDateAndTime, bool startDateChange, bool startTimeChange)
        {
            Closed = closed;
            EndDateAndTime = endDateAndTime;
            EndDateChange = endDateChange;
            EndTimeChange = endTimeChange;
            Inactive = inactive;
            MeetingLocation = meetingLocation;
            Priority = priority;
            Reminder = reminder;
            ReminderValue = reminderValue;
            ReminderValueChange = reminderValueChange;
            ReminderValueType = reminderValueType;
            StartDateAndTime = startDateAndTime;
            StartDateChange = startDateChange;
            StartTimeChange = startTimeChange;
        }
    }
}
